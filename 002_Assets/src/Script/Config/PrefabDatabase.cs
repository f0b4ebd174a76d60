using UnityEngine;
using System;
using System.Collections.Generic;
using FullSerializer;

/// <summary>
/// The game's content: level packs with their themes and level files, the balls with their rarity and unlock rules,
/// the music unlocks, the themes and the level item prefabs. The entries come from the data file "PrefabDatabase"
/// in the game's Resources; the prefabs are loaded from Resources by name (Balls/&lt;id&gt;, Tiles/&lt;type&gt;, LevelItems/&lt;name&gt;, Themes/Game Camera).
/// </summary>
public class PrefabDatabase : MonoBehaviour
{
	public enum MusicUnlock
	{
		Default,
		LevelPackCompleteion
	}

	[Serializable]
	public class BallUnlokcedBy
	{
		public UnlockType type;
		public AchievementId achi;
		public int coinValue;
		public int diamondValue;
	}

	[Serializable]
	public class BallPrefabEntry
	{
		public CharacterId id;
		[fsIgnore] public Ball prefab;
		public Rarity rarity;
		public List<BallUnlokcedBy> unlockedBy = new List<BallUnlokcedBy>();
	}

	[Serializable]
	public class MusicPrefabEntry
	{
		public MusicType musicType;
		public MusicUnlock unlock;
		public int unlockedByPack;
	}

	private static PrefabDatabase instance;

	public static PrefabDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("PrefabDatabase");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<PrefabDatabase>();
			}
			return instance;
		}
	}

	public LevelPackData[] levelPacks = new LevelPackData[0];
	public List<BallPrefabEntry> ballPrefabEntries = new List<BallPrefabEntry>();
	public List<MusicPrefabEntry> musicList = new List<MusicPrefabEntry>();
	public List<ThemeData> themes = new List<ThemeData>();

	[fsIgnore] public TilePrefabData tilePrefabData;
	[fsIgnore] public Tile emptyTile;
	[fsIgnore] public EndGlow endGlowPrefab;
	[fsIgnore] public Checkpoint checkpointPrefab;
	[fsIgnore] public SpikeGlow spikeGlowPrefab;
	[fsIgnore] public SpikeGlow ceilingSpikeGlowPrefab;
	[fsIgnore] public GameObject ballNamePrefab;

	void Awake()
	{
		instance = this;
		TextAsset file = Resources.Load<TextAsset>("PrefabDatabase");
		fsData data;
		if (file != null && fsJsonParser.Parse(file.text, out data).Succeeded)
		{
			object self = this;
			new fsSerializer().TryDeserialize(data, GetType(), ref self).AssertSuccess();
		}

		foreach (BallPrefabEntry entry in ballPrefabEntries)
		{
			entry.prefab = Resources.Load<Ball>("Balls/" + entry.id);
			// a prefab file holds no field values: the character id each ball prefab held (MovableAccessories.thisCharacter) comes from its entry
			foreach (MonoBehaviour behaviour in entry.prefab != null ? entry.prefab.GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
			{
				System.Reflection.FieldInfo field = behaviour.GetType().GetField("thisCharacter");
				if (field != null) field.SetValue(behaviour, entry.id);
			}
		}
		foreach (ThemeData theme in themes)
		{
			theme.platformGlow = Resources.Load<Material>("Themes/" + theme.theme + "/platformGlow");
			theme.glow = Resources.Load<Material>("Themes/" + theme.theme + "/glow");
			theme.belowPlatformMaterial = Resources.Load<Material>("Themes/" + theme.theme + "/belowPlatform");
			theme.gameCamera = Resources.Load<Camera>("Themes/Game Camera"); // one camera prefab for every theme
		}

		List<TilePrefabData.TileEntry> tileEntries = new List<TilePrefabData.TileEntry>();
		foreach (TileType type in Enum.GetValues(typeof(TileType)))
		{
			Tile tile = Resources.Load<Tile>("Tiles/" + type);
			if (tile != null)
			{
				tileEntries.Add(new TilePrefabData.TileEntry { type = type, lodPrefabs = new List<Tile> { tile } });
			}
		}
		tilePrefabData = new TilePrefabData { tilePrefabEntries = tileEntries.ToArray() };
		tilePrefabData.PopulateDictionaries();

		emptyTile = Resources.Load<Tile>("Tiles/" + TileType.Empty);
		endGlowPrefab = Resources.Load<EndGlow>("LevelItems/EndGlow");
		checkpointPrefab = Resources.Load<Checkpoint>("LevelItems/Checkpoint");
		spikeGlowPrefab = Resources.Load<SpikeGlow>("LevelItems/SpikeGlow");
		ceilingSpikeGlowPrefab = Resources.Load<SpikeGlow>("LevelItems/CeilingSpikeGlow");
		ballNamePrefab = Resources.Load<GameObject>("BallName");
	}

	public BallPrefabEntry GetBallPrefabEntry(CharacterId id)
	{
		return ballPrefabEntries.Find(entry => entry.id == id);
	}

	public Ball GetBallPrefab(CharacterId id)
	{
		BallPrefabEntry entry = GetBallPrefabEntry(id);
		return entry == null ? null : entry.prefab;
	}

	public Ball GetBallPrefab(int id)
	{
		return GetBallPrefab((CharacterId)id);
	}

	public List<Ball> GetAllBallPrefab()
	{
		List<Ball> balls = new List<Ball>();
		foreach (BallPrefabEntry entry in ballPrefabEntries)
		{
			if (entry.prefab != null)
			{
				balls.Add(entry.prefab);
			}
		}
		return balls;
	}

	public GameObject GetBallName()
	{
		return ballNamePrefab;
	}

	public bool IsLastLevelOfPack(int levelPackNumber, int levelNumber)
	{
		return levelPackNumber >= 0 && levelPackNumber < levelPacks.Length && levelNumber == levelPacks[levelPackNumber].levelResources.Length - 1;
	}

	public ThemeData GetThemeForId(ThemeId id)
	{
		return themes.Find(theme => theme.theme == id);
	}

	public void SetLodLevel(int lod)
	{
		tilePrefabData.SetLodLevel(lod);
		tilePrefabData.PopulateDictionaries();
	}
}
