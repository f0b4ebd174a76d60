using UnityEngine;

/// <summary>
/// The in-game pause control; isZanTing (paused) holds the game input while set.
/// </summary>
public class DlgJoystickBehaviour : MonoBehaviour
{
	public static bool isZanTing;
}
