using UnityEngine;
using System.Collections.Generic;
using FullSerializer;

/// <summary>
/// Where each character wears its accessories: per character, groups of accessories with the placement of their spot.
/// The entries come from the data file "AlignmentDatabase" in the game's Resources.
/// </summary>
public class AlignmentDatabase : MonoBehaviour
{
	[System.Serializable]
	public class Entry
	{
		public CharacterId id;
		public List<GroupObject> groupList = new List<GroupObject>();
	}

	private static AlignmentDatabase instance;

	public static AlignmentDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AlignmentDatabase");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AlignmentDatabase>();
			}
			return instance;
		}
	}

	public List<Entry> entryList = new List<Entry>();

	void Awake()
	{
		instance = this;
		TextAsset file = Resources.Load<TextAsset>("AlignmentDatabase");
		fsData data;
		if (file != null && fsJsonParser.Parse(file.text, out data).Succeeded)
		{
			object self = this;
			new fsSerializer().TryDeserialize(data, GetType(), ref self).AssertSuccess();
		}
	}
}
