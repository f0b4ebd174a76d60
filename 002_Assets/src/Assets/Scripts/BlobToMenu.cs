/*
 * Awake replaces the prefab reference in blob with a spawned instance parented to this object,
 * with its Ball component disabled and its local position and rotation zeroed; from then on the
 * field points at the instance.
 */
using UnityEngine;
/// <summary>
/// The developer's BlobToMenu component.
/// </summary>
public class BlobToMenu : MonoBehaviour 
{
	public GameObject blob;

	void Awake () 
	{
		
		blob = GameObject.Instantiate(blob,Vector3.zero,Quaternion.Euler(Vector3.zero),transform);
		blob.GetComponent<Ball> ().enabled = false;
		blob.transform.localPosition = Vector3.zero;
		blob.transform.localRotation = Quaternion.Euler(Vector3.zero);
	}

	void Update () 
	{
		
	}
}
