using System.Collections;
using UnityEngine;

/// <summary>
/// The lock on a world map platform: when its level is unlocked it breaks apart after a delay and goes away.
/// </summary>
public class LockDestruct : MonoBehaviour
{
	public GameObject destructEffect;

	public void Destruct(float delay)
	{
		StartCoroutine(DestructAfter(delay));
	}

	IEnumerator DestructAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (destructEffect != null)
		{
			Instantiate(destructEffect, transform.position, transform.rotation);
		}
		gameObject.SetActive(false);
	}
}
