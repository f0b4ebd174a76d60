/*
 * Maps tile types to prefabs for the current level of detail. Entries are edited in the inspector
 * as an array. PopulateDictionaries rebuilds the lookup that GetTilePrefab reads, so it must run
 * again after SetLodLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.UI;

[System.Serializable]
public class TilePrefabData
{
	private int lod = 0;
	private Dictionary<TileType, Tile> tilePrefabs = new Dictionary<TileType, Tile>();
	public TileEntry[] tilePrefabEntries; //Hack - can not show generic dictionary on inspector.

	public TilePrefabData() { }

	public Tile GetTilePrefab(TileType type)
	{
		Tile tilePrefab = null;

		if (type == TileType.Empty)
			return PrefabDatabase.Instance.emptyTile;
		
		tilePrefabs.TryGetValue(type, out tilePrefab);

		// Unmapped types fall back to the first entry; an lod past the end of a prefab list uses
		// its last prefab, e.g. three prefabs and lod 5 pick index 2.
		if (tilePrefab == null)
		{			
			tilePrefab = tilePrefabEntries [0].lodPrefabs [tilePrefabEntries [0].lodPrefabs.Count <= lod ? tilePrefabEntries [0].lodPrefabs.Count - 1 : lod];
		}

		return tilePrefab;
	}

	public void SetLodLevel(int lod)
	{
		this.lod = lod;
	}

	public void PopulateDictionaries()
	{
		tilePrefabs.Clear ();

		for (var i = 0; i < tilePrefabEntries.Length; i++)
		{
			// When the array lists a type more than once, the first entry for that type is the one
			// kept.
			if (tilePrefabs.ContainsKey(tilePrefabEntries[i].type) == false)
				tilePrefabs.Add(tilePrefabEntries[i].type, tilePrefabEntries[i].lodPrefabs[tilePrefabEntries [i].lodPrefabs.Count <= lod ? tilePrefabEntries [i].lodPrefabs.Count - 1 : lod]);
		}
	}

	[System.Serializable]
	public struct TileEntry
	{
		public TileType type;
		public List<Tile> lodPrefabs;
	}
}
