using UnityEngine;
using System;
using System.Collections.Generic;
using FullSerializer;

/// <summary>
/// The 2D level editor's tiles: their size and the palette of tile kinds it offers. The entries come from the
/// data file "Prefab2DDatabase" in the game's Resources; the 2D tile prefabs are loaded from Resources (Tiles2D/&lt;type&gt;).
/// </summary>
public class Prefab2DDatabase : MonoBehaviour
{
	[Serializable]
	public class TileDataEntry
	{
		public TileType type;
		public string editorOnlyText;
		public GrowingTileData growingTileData;
		public MovingTileData movingTileData;
		public PickupData pickupData;
		public CheckpointData checkpointData;
	}

	private static Prefab2DDatabase instance;

	public static Prefab2DDatabase Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("Prefab2DDatabase");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<Prefab2DDatabase>();
			}
			return instance;
		}
	}

	public float tileWidth;
	public float tileHeight;
	public float smallHeight;
	public List<TileDataEntry> entriesForEditor = new List<TileDataEntry>();

	private Dictionary<TileType, Tile> tilePrefabs = new Dictionary<TileType, Tile>();

	void Awake()
	{
		instance = this;
		TextAsset file = Resources.Load<TextAsset>("Prefab2DDatabase");
		fsData data;
		if (file != null && fsJsonParser.Parse(file.text, out data).Succeeded)
		{
			object self = this;
			new fsSerializer().TryDeserialize(data, GetType(), ref self).AssertSuccess();
		}
	}

	public Tile GetTilePrefab(TileType type)
	{
		Tile prefab;
		if (!tilePrefabs.TryGetValue(type, out prefab))
		{
			prefab = Resources.Load<Tile>("Tiles2D/" + type);
			tilePrefabs[type] = prefab;
		}
		return prefab;
	}
}
