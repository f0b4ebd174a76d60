using UnityEngine;
using System;
using System.Collections.Generic;
using FullSerializer;

/// <summary>
/// The hats, hands and faces a character can wear, with their rarity and unlock rules. The entries come from the data file
/// "AccesoriesDatabase" in the game's Resources; the prefabs are loaded from Resources by id (Accessories/Hats/&lt;id&gt;,
/// Accessories/Hands/&lt;id&gt; for both hands, Accessories/Faces/&lt;id&gt;). The "None" entries carry no prefab.
/// </summary>
public class AccesoriesDatabase : MonoBehaviour
{
	[Serializable]
	public class AccesoryUnlockedBy
	{
		public UnlockType type;
		public AchievementId achi;
		public int coinValue;
		public int diamondValue;
	}

	[Serializable]
	public class HatAccesoryPrefabEntry
	{
		public HatId id;
		[fsIgnore] public GameObject Prefab;
		public bool hideCharaterParts;
		public Rarity rarity;
		public List<AccesoryUnlockedBy> unlockedBy = new List<AccesoryUnlockedBy>();
	}

	[Serializable]
	public class HandAccesoryPrefabEntry
	{
		public HandId id;
		[fsIgnore] public GameObject PrefabLeftHand;
		[fsIgnore] public GameObject PrefabRightHand;
		public Rarity rarity;
		public List<AccesoryUnlockedBy> unlockedBy = new List<AccesoryUnlockedBy>();
	}

	[Serializable]
	public class FaceAccesoryPrefabEntry
	{
		public FaceId id;
		[fsIgnore] public GameObject Prefab;
		public Rarity rarity;
		public List<AccesoryUnlockedBy> unlockedBy = new List<AccesoryUnlockedBy>();
	}

	private static AccesoriesDatabase instance;

	public static AccesoriesDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AccesoriesDatabase");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AccesoriesDatabase>();
			}
			return instance;
		}
	}

	public List<HatAccesoryPrefabEntry> hatAccesoryEntries = new List<HatAccesoryPrefabEntry>();
	public List<HandAccesoryPrefabEntry> handAccesoryEntries = new List<HandAccesoryPrefabEntry>();
	public List<FaceAccesoryPrefabEntry> faceAccesoryEntries = new List<FaceAccesoryPrefabEntry>();

	void Awake()
	{
		instance = this;
		TextAsset file = Resources.Load<TextAsset>("AccesoriesDatabase");
		fsData data;
		if (file != null && fsJsonParser.Parse(file.text, out data).Succeeded)
		{
			object self = this;
			new fsSerializer().TryDeserialize(data, GetType(), ref self).AssertSuccess();
		}

		foreach (HatAccesoryPrefabEntry entry in hatAccesoryEntries)
		{
			entry.Prefab = entry.id == HatId.None ? null : Resources.Load<GameObject>("Accessories/Hats/" + entry.id);
		}
		foreach (HandAccesoryPrefabEntry entry in handAccesoryEntries)
		{
			entry.PrefabLeftHand = entry.PrefabRightHand = entry.id == HandId.None ? null : Resources.Load<GameObject>("Accessories/Hands/" + entry.id);
		}
		foreach (FaceAccesoryPrefabEntry entry in faceAccesoryEntries)
		{
			entry.Prefab = entry.id == FaceId.None ? null : Resources.Load<GameObject>("Accessories/Faces/" + entry.id);
		}
	}

	public HatAccesoryPrefabEntry GetHat(HatId id)
	{
		return hatAccesoryEntries.Find(entry => entry.id == id);
	}

	public HandAccesoryPrefabEntry GetHand(HandId id)
	{
		return handAccesoryEntries.Find(entry => entry.id == id);
	}

	public FaceAccesoryPrefabEntry GetFace(FaceId id)
	{
		return faceAccesoryEntries.Find(entry => entry.id == id);
	}
}
