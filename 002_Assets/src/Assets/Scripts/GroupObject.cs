using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of accessories that sit alike on one character: the hats, faces and hands of the group and the local placement of
/// their spot (for hands: the left hand's in transform, the right hand's in transformHand).
/// </summary>
[System.Serializable]
public class GroupObject
{
	[System.Serializable]
	public class Placement
	{
		public Vector3 pos;
		public Vector3 scale = Vector3.one;
		public Vector3 rot;
	}

	public List<HatId> hatList = new List<HatId>();
	public List<FaceId> faceList = new List<FaceId>();
	public List<HandId> handList = new List<HandId>();
	public Placement transform = new Placement();
	public Placement transformHand = new Placement();
}
