using UnityEngine;

/// <summary>
/// A part of an accessory that springs on its own when the accessory moves: its rest position and the position it moves to.
/// </summary>
[System.Serializable]
public class MovableChilds
{
	public GameObject obj;
	public Vector3 origPos;
	public Vector3 newPos;
}
