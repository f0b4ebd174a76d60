using UnityEngine;

/// <summary>
/// Shows where a tutorial jump was made and whether it was on the beat: a "perfect" or a "miss" indicator
/// (Resources "Effects/JumpIndicatorPerfect" / "Effects/JumpIndicatorMiss") that goes away after a while.
/// </summary>
public class JumpIndicatorController : MonoBehaviour
{
	private static JumpIndicatorController instance;

	public float lifeTime = 1f;

	public static JumpIndicatorController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<JumpIndicatorController>();
				if (instance == null)
				{
					instance = new GameObject("JumpIndicatorController").AddComponent<JumpIndicatorController>();
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void SpawnJumpIndicator(Vector3 position, bool perfect)
	{
		GameObject prefab = Resources.Load<GameObject>(perfect ? "Effects/JumpIndicatorPerfect" : "Effects/JumpIndicatorMiss");
		GameObject indicator = prefab != null ? Instantiate(prefab, transform) : new GameObject(perfect ? "Perfect" : "Miss");
		indicator.transform.SetParent(transform, true);
		indicator.transform.position = position + Vector3.up;
		Destroy(indicator, lifeTime);
	}
}
