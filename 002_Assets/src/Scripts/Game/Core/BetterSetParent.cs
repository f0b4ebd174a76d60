using UnityEngine;

public static class BetterSetParent
{
	// Puts child under parent with a zero local position and rotation and a unit scale.
	public static void SetParentAndZero(this Transform child, Transform parent)
	{
		child.SetParent(parent, false);
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
		child.localScale = Vector3.one;
	}
}
