/*
 * Records, for a placed environment prefab, its resource path, SphereCollider radius, starting
 * rotation and scale in a PrefabData. In editor mode, Initialize also moves the object to a given
 * layer, gives each child MeshRenderer a convex trigger MeshCollider, and adds a kinematic
 * Rigidbody so trigger events fire between items. While another item's collider overlaps it, all
 * its meshes show the config's error material. The remembered materials return once no overlap is
 * left.
 */
using Config;
using System;
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(SphereCollider))]
public class EnvironmentItem : MonoBehaviour
{
	[HideInInspector]
    public PrefabData data;
	public bool isStatic = true;

	/// <summary>
	/// Holds the overlapping GameObjects. It is created in Awake, so triggers must not arrive
	/// before Awake runs.
	/// </summary>
	private List<GameObject> collisionEnterList;
	private MeshRenderer[] meshRenderers;
	private Material[]     defaultMaterials;
	private bool		   isEditor = false;
	private bool		   initialized = false;

	[Serializable]
	public class PrefabData
	{
		public string    resourcePath;
		public float     radius = 1;
		/// <summary>
		/// Kezdeti rotáció
		/// </summary>
		public Quaternion defaultRotation = Quaternion.identity;
		public Vector3    defaultScale;
	}

	public void Initialize(string prefabTypeName, string layerName, bool isEditor)
	{
		this.isEditor = isEditor;
		
		// The editor-only physics setup is done before data is filled in.
		if (isEditor)
		{
			transform.ChangeLayersRecursively(layerName);
			AddMeshColliderAllMeshRendererComponenets();
			AddRigidbody();
		}

		data = new PrefabData();
        data.resourcePath   = prefabTypeName;
        data.radius         = GetRadius();
        // The current transform becomes the recorded default rotation and scale.
        data.defaultRotation= transform.rotation;
        data.defaultScale   = transform.localScale;
		initialized = true;
	}

	public void SetParent(Transform parent)
	{
		transform.SetParent(parent);
	}

	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}

	public void SetLoacalScale(Vector3 scale)
	{
		transform.localScale = scale;
	}

	public void SetRotation(Quaternion rotation)
	{
		transform.rotation = rotation;
	}

	private void OnTriggerEnter(Collider collider)
	{
		// Collisions are ignored outside editor mode, and so are the item's own child colliders.
		if (!isEditor || collider.gameObject.GetComponentInParent<EnvironmentItem>() == this)
			return;

		// Each object is stored once, and the trigger exit removes it again.
		if (!collisionEnterList.Contains(collider.gameObject))
			collisionEnterList.Add(collider.gameObject);

		if (IsCollision() && meshRenderers != null && LevelEditorEnvironmentConfig.Instance.errorMaterial != null)
		{
			foreach (MeshRenderer mesh in meshRenderers)
			{
				mesh.material = LevelEditorEnvironmentConfig.Instance.errorMaterial;
			}
		}
    }

	private void OnTriggerExit(Collider collider)
	{
		if (!isEditor || collider.gameObject.GetComponentInParent<EnvironmentItem>() == this)
			return;

		// The loop repeats until no copy of the object remains in the list.
		while (collisionEnterList.Remove(collider.gameObject)) { }

		if (!IsCollision() && meshRenderers != null)
		{
			for (int i = 0; i < meshRenderers.Length; ++i)
			{
				// defaultMaterials is filled in the same order as meshRenderers, so the index
				// restores each renderer's own material.
				meshRenderers[i].material = defaultMaterials[i];
			}
		}
	}

	private bool IsCollision()
	{
		return collisionEnterList.Count > 0;
	}

	private void AddMeshColliderAllMeshRendererComponenets(bool convex = true, bool isTrigger = true)
	{
		meshRenderers = GetComponentsInChildren<MeshRenderer>();
		defaultMaterials = new Material[meshRenderers.Length];
		for (int i = 0; i < meshRenderers.Length; ++i)
		{
			// The material is remembered before any error material can replace it.
			defaultMaterials[i] = meshRenderers[i].material;

			if(meshRenderers[i].gameObject.GetComponent<MeshCollider>() == null)
			{
				MeshCollider col = meshRenderers[i].gameObject.AddComponent<MeshCollider>();
				col.convex = convex;
				col.isTrigger = isTrigger;
			}
		}
	}

	private void AddRigidbody()
	{
		if(GetComponent<Rigidbody>() == null)
		{
			Rigidbody rigidBody = gameObject.AddComponent<Rigidbody>();
			// Kinematic and gravity-free, so the item does not move under physics while its
			// triggers still report overlaps.
			rigidBody.useGravity = false;
			rigidBody.isKinematic = true;
		}
	}

	private float GetRadius()
	{
		SphereCollider sphereCollider = GetComponent<SphereCollider>();
		if (sphereCollider != null)
		{
			return sphereCollider.radius;
		}
		else
		{
			Logger.LogError("SphereCollider komponens hiányzik: " + data.resourcePath);
			// A missing SphereCollider is logged, and the radius becomes 0.
			return 0;
		}
	}

	private void Awake()
	{
		collisionEnterList = new List<GameObject>();
	}
}
