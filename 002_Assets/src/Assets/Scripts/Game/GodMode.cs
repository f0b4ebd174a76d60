using UnityEngine;

/// <summary>
/// Debug switch: while on, the player's ball cannot be killed.
/// </summary>
public class GodMode : MonoBehaviour
{
	public bool godMode;

	void Update()
	{
		if (GameController.Instance != null && GameController.Instance.ballController != null)
		{
			GameController.Instance.ballController.DebugInvincible = godMode;
		}
	}
}
