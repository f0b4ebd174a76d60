/*
 * Collects this renderer's materials that use the Arany/Blob_Matrix shader and gives each the
 * mesh's vertical bounds once. Every frame it then pushes a translate/scale matrix and a
 * distortion value built from the serialized fields, so edits made in the Inspector show up live.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The developer's BlobMatrialController component.
/// 开发者的历史版本BlobMatrialController组件
/// </summary>
public class BlobMatrialController : MonoBehaviour {

	public SkinnedMeshRenderer mesh;
	[SerializeField]
	private Vector3 translate = Vector3.zero;
	[SerializeField]
	private Vector3 scale = Vector3.one;
	[SerializeField]
	private float disort;
	private List<Material> blobMaterials = new List<Material>();
	private int trsID;
	private int bottomID;
	private int disortID;

	private Shader blobMatrix;
	private Renderer blobRender;

	void Awake()
	{
		blobMatrix = Shader.Find("Arany/Blob_Matrix");
		trsID = Shader.PropertyToID ("_trs");
		bottomID = Shader.PropertyToID ("_Bottom");
		disortID = Shader.PropertyToID ("_disort");

		Bounds bounds;
		bounds = mesh.GetComponent<SkinnedMeshRenderer> ().localBounds;

		// Packs the bottom y and the total height, leaving z and w at 0; local bounds from y -0.5
		// to 1.5 give (-0.5, 2, 0, 0).
		Vector4 bottom = new Vector2(bounds.min.y,bounds.max.y - bounds.min.y);

		blobRender = mesh.GetComponent<Renderer> ();
		if(blobRender == null)
			return;
		// Renderer.materials returns per-renderer material instances, so the values set here reach
		// only this renderer.
		foreach(Material mat in blobRender.materials)
		{
			if(mat.shader == blobMatrix)
			{
				mat.SetVector (bottomID, bottom);
				blobMaterials.Add (mat);
			}	
		}

		// When no material matches, the list stays empty and UpdateMaterials does nothing.
		if(blobMaterials.Count == 0)
		{
			Debuger.Log(LOGID.Old, "Nincs olyan material amin a megfelelő shader van!");
		}
	}

	void Update()
	{
		UpdateMaterials ();
	}

	void UpdateMaterials()
	{
		if (blobMaterials.Count > 0) {
			Matrix4x4 t = Matrix4x4.TRS (translate, Quaternion.identity, scale);
			for (int i = 0; i < blobMaterials.Count; i++) {
				blobMaterials [i].SetMatrix (trsID, t);
				blobMaterials [i].SetFloat (disortID, disort);
			}
		}
	}
}
