using UnityEngine;

/// <summary>
/// In an accessory preview container: scales and centres the accessory under it so that its meshes fit the container,
/// a hat in a unit box, a pair of hands (shown side by side) each in half of it.
/// </summary>
public class BoundingCalculator : MonoBehaviour
{
	public AccesoryType accType;

	void Start()
	{
		Vector3 min = Vector3.one * float.MaxValue;
		Vector3 max = Vector3.one * float.MinValue;
		foreach (MeshFilter filter in GetComponentsInChildren<MeshFilter>())
		{
			if (filter.sharedMesh == null)
			{
				continue;
			}
			foreach (Vector3 vertex in filter.sharedMesh.vertices)
			{
				Vector3 point = transform.InverseTransformPoint(filter.transform.TransformPoint(vertex));
				min = new Vector3(Mathf.Min(min.x, point.x), Mathf.Min(min.y, point.y), Mathf.Min(min.z, point.z));
				max = new Vector3(Mathf.Max(max.x, point.x), Mathf.Max(max.y, point.y), Mathf.Max(max.z, point.z));
			}
		}
		Vector3 size = max - min;
		float largest = Mathf.Max(size.x, Mathf.Max(size.y, size.z));
		if (largest <= 0f)
		{
			return;
		}
		float fit = (accType == AccesoryType.Hand ? 0.5f : 1f) / largest;
		transform.localScale *= fit;
		transform.localPosition -= transform.localRotation * Vector3.Scale((min + max) * 0.5f, transform.localScale);
	}
}
