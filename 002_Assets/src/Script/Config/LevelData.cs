/*
 * Holds one level's tiles in a sparse grid addressed by index, height and layer, plus a spline per
 * layer, a theme, an environment name and a minimum height. A level is built either from the
 * binary config form or from JSON through SerializedLevelDataManager. Prepare must run after
 * loading: it records the start, end and moving tiles, fills or empties cells for vertical growing
 * tiles, and builds the height map that GetTileGrowingAdjusted reads. During play, Beat toggles
 * the moving tiles near the ball and writes changed tiles back. Three callbacks let observers
 * follow tile creation, removal and movement.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FullSerializer;

[fsObject]
public class LevelData
{
	/// <summary>
	/// Parameterless constructor used by FullSerializer; the field initializers already supply
	/// no-op callbacks, and tiles stays null until deserialization or CreateTile fills it.
	/// </summary>
	public LevelData()
	{
		this.splinesForLayer = new Dictionary<int, SplineData>();
		this.movingTiles = new HashSet<Position>();
		this.growingTilesAdjustedPositions = new Dictionary<Position, int>();
		this.result = new List<TileData>(5);
		this.affectedTiles = new HashSet<TileData> ();
	}

	/// <summary>
	/// Layers and Splines are parallel lists, so Layers[i] keys Splines[i]; a repeated layer makes
	/// Dictionary.Add throw.
	/// </summary>
	public LevelData (Config.XLevelData xdata)
	{
		this.onMovingTileMoved = delegate (Position seg){};
		this.onTileCreated = delegate(TileData a){};
		this.onTileRemoved = delegate(Position a){};
		this.splinesForLayer = new Dictionary<int, SplineData>();
		this.movingTiles = new HashSet<Position>();
		this.growingTilesAdjustedPositions = new Dictionary<Position, int>();
		this.result = new List<TileData>(5);
		this.affectedTiles = new HashSet<TileData> ();

		this.themeId = (ThemeId)(int)xdata.ThemeId;
		this.tiles = new SparseMatrixTileData (xdata.Tiles);
		this.environmentName = xdata.EnvironmentName;
		this.minHeight = xdata.MinHeight;
		for (int i = 0; i < xdata.Layers.Count; i++) {
			this.splinesForLayer.Add (xdata.Layers [i], new SplineData (xdata.Splines [i]));
		}
	}

	/// <summary>
	/// No-op defaults let the code invoke these callbacks without null checks.
	/// </summary>
	public Action<Position> onMovingTileMoved = delegate (Position seg) {};
	public Action<TileData> onTileCreated = delegate(TileData a) {};
	public Action<Position> onTileRemoved = delegate(Position a) {};

	[fsProperty] public SparseMatrixTileData tiles;
	[fsProperty] public string environmentName;
	[fsProperty] public int minHeight;
	[fsProperty] public ThemeId themeId;

	[fsIgnore] public Position StartPosition { get { return startPosition; } }
	[fsIgnore] public Position EndPosition { get { return endPosition; } }

	[fsProperty] public Dictionary<int, SplineData> splinesForLayer;

	private Position startPosition;
	private Position endPosition;

	private HashSet<Position> movingTiles;

	/// <summary>
	/// Maps the cell a growing tile reaches to the negative of its grow height, so a lookup at that
	/// cell leads back to the tile's own cell.
	/// </summary>
	private Dictionary<Position, int> growingTilesAdjustedPositions = new Dictionary<Position, int>();

	/// <summary>
	/// Reused buffers for GetTileDatas and Beat, which avoids allocating on each call.
	/// </summary>
	List<TileData> result;
	HashSet<TileData> affectedTiles;

	public static LevelData CreateFromSave(string saveName) 
	{
		// Names containing "endless" load from the binary config format; all other names load from
		// JSON.
		if (saveName.Contains ("endless")) {
			Config.XLevelData data = Config.XLevelData.Deserialize(FileManager.LoadBytes(saveName, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave));
			return new LevelData(data);
		}
		else
			return SerializedLevelDataManager.LoadLevelData(saveName, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave);
	}

	public bool IsTileEmpty(int index, int height, int layer)
	{
		// A level with no tile matrix treats every cell as empty.
		if (tiles == null)
		{
			return true;
		}
		return tiles.IsEmpty(index, height, layer);
	}

	public bool IsTileEmpty(Position position)
	{
		return IsTileEmpty(position.index, position.height, position.layer);
	}

	public TileData GetTile(Position position)
	{
		return GetTile(position.index, position.height, position.layer);
	}

	public TileData GetTile(int index, int height, int layer)
	{
		if (tiles == null)
		{
			// Without a matrix, returns a fresh Empty tile instead of null.
			return new TileData(index, height, layer, TileType.Empty);
		}
		return tiles [index, height, layer];
	}

	/// <summary>
	/// Finds the surface of the column at layer 0, starting at height 50; e.g. if the column is
	/// filled from 0 to 4 and 50 is empty, CalculateTargetHeight scans down and returns 4.
	/// </summary>
	public TileData GetTile(int index)
	{
		Position pos = new Position (index, 50, 0);
		int h = GetTargetHeightForTile(pos);
		pos.height = h;
		return GetTile (pos);
	}

	public TileData GetTileGrowingAdjusted(int index, int height, int layer)
	{
		return GetTileGrowingAdjusted (new Position (index, height, layer));
	}

	public TileData GetTileGrowingAdjusted(Position position)
	{
		int heightDifference;
		// TryGetValue leaves heightDifference at 0 for unmapped positions, so those positions read
		// their own cell.
		growingTilesAdjustedPositions.TryGetValue (position, out heightDifference);
		return GetTile (new Position (position.index, position.height + heightDifference, position.layer));
	}

	public bool IsEndTile(Position position)
	{
		return endPosition == position;
	}

	public int GetTargetHeightForTile(int index, int height, int layer)
	{
		return CalculateTargetHeight (index, height, layer);
	}

	public int GetTargetHeightForTile(Position position)
	{
		return CalculateTargetHeight (position.index, position.height, position.layer);
	}
		
	/// <summary>
	/// With isDaily, every Basic tile is listed whatever its pickup type; otherwise only Basic
	/// tiles whose pickup type matches are listed.
	/// </summary>
	public LinkedList<TileData> ListPickups(PickupType pickupType, bool isDaily = false)
	{
		LinkedList<TileData> list = new LinkedList<TileData>();

		foreach(var tile in tiles)
		{
			if (tile.type == TileType.Basic)
			{
				if (isDaily)
				{
					list.AddLast(tile);
				}
				else
				{
					if (tile.pickupData.type == pickupType)
					{
						list.AddLast(tile);
					}
				}
			}
		}

		return list;
	}

	public void AddSpline(int layer, SplineData splineData)
	{
		if (splinesForLayer.ContainsKey(layer)) {
			splinesForLayer [layer] = splineData;
		} else {
			splinesForLayer.Add (layer, splineData);
		}
	}

	/// <summary>
	/// Overwrites whatever occupies the cell, then notifies observers; null input is ignored and
	/// nobody is notified.
	/// </summary>
	public void CreateTile(TileData tileData)
	{
		if(tileData == null)
			return;
		
		if (tiles == null)
		{
			tiles = new SparseMatrixTileData(); 
		}

		this.tiles [tileData.position.index, tileData.position.height, tileData.position.layer] = tileData;

		onTileCreated(tileData);
	}

	/// <summary>
	/// recalculate is passed through to the matrix; Insert uses the default of true.
	/// </summary>
	public void RemoveTileAtPosition(Position position, bool recalculate = true)
	{
		if (tiles == null)
		{
			tiles = new SparseMatrixTileData ();
		}
		
		this.tiles.RemoveAt(position.index, position.height, position.layer, recalculate);

		onTileRemoved (position);
	}

	/// <summary>
	/// Rebuilds all derived state from the current tiles, so it must run again after edits.
	/// </summary>
	public void Prepare()
	{
		Logger.Log("Prepare levelData");
		movingTiles = new HashSet<Position>();
		startPosition =new Position ();
		endPosition = new Position ();

		LinkedList<TileData> newTiles = new LinkedList<TileData>();

		TileData toInsertTile = null;

		growingTilesAdjustedPositions = new Dictionary<Position, int> ();

		foreach (var tile in tiles)
		{
			if (tile.type == TileType.VerticalGrowing)
			{
				// E.g. a tile at height 3 with grow height 2 maps (index, 5) to -2, so
				// GetTileGrowingAdjusted at height 5 reads height 3.
				growingTilesAdjustedPositions.Add (new Position (tile.position.index, tile.position.height + tile.growingTileData.growHeight, tile.position.layer), -tile.growingTileData.growHeight);
				// Negative growth empties the tile's own cell and the cells below it, and marks
				// the cell |grow| below as filled; e.g. height 5 with grow -2 empties heights 5
				// and 4 and fills 3.
				if (tile.growingTileData.growHeight < 0)
				{
					for (int i = 0; i < Mathf.Abs(tile.growingTileData.growHeight); i++)
					{
						toInsertTile = tiles [tile.position.index, tile.position.height - i, tile.position.layer];
						toInsertTile.IsEmpty = true;
						newTiles.AddLast (toInsertTile);
					}
					toInsertTile = tiles [tile.position.index, tile.position.height - Mathf.Abs(tile.growingTileData.growHeight), tile.position.layer];
					toInsertTile.IsEmpty = false;
					newTiles.AddLast (toInsertTile);
				}
				// Positive growth fills the cells above; e.g. height 3 with grow 2 fills heights 4
				// and 5.
				if (tile.growingTileData.growHeight > 0)
				{
					for (int i = 1; i <= Mathf.Abs(tile.growingTileData.growHeight); i++)
					{
						toInsertTile = tiles [tile.position.index, tile.position.height + i, tile.position.layer];
						toInsertTile.IsEmpty = false;
						newTiles.AddLast (toInsertTile);
                        
					}
				}
			}
			if (tile.type == TileType.HorizontalMoving)
			{
				movingTiles.Add(tile.position);
			}
			if (tile.type == TileType.Start)
			{
				startPosition = tile.position;
			}
			if (tile.type == TileType.End)
			{
				endPosition = tile.position;
			}
		}

		// Cells are written back only after enumeration finishes, so the matrix is not changed
		// while it is being iterated.
		foreach(var toInsert in newTiles)
		{
			this.tiles[toInsert.position] = toInsert;
		}

		Logger.Log("Prepare finished");
		tiles.RecalculateBoundsOnDelete();
	}

	public void Revert()
	{
		Logger.Log("Revert levelData");
		foreach (var tileData in tiles)
		{
			tileData.Revert();
		}
	}

	/// <summary>
	/// Shifts every tile on the layer from fromIndex onward by insertValue. A negative value starts
	/// one index later; e.g. fromIndex 10 and insertValue -2 move the tiles at 11 and beyond to 9
	/// and beyond, overwriting cells 9 and 10.
	/// </summary>
	public void Insert(int fromIndex, int selectedLayer, int insertValue)
	{
		fromIndex = insertValue < 0 ? (fromIndex + 1) : fromIndex;
		LinkedList<TileData> tilesToRemoveAndInsert = new LinkedList<TileData>();
		foreach (var tileData in tiles)
		{
			if (tileData.position.index >= fromIndex && tileData.position.layer == selectedLayer)
			{
				tilesToRemoveAndInsert.AddLast(tileData.CreateClone());
			}
		}
		// Every source cell is removed before any tile is created, so a shifted tile cannot land
		// on a cell that is removed afterwards.
		foreach (var tileData in tilesToRemoveAndInsert)
		{
			RemoveTileAtPosition(tileData.position);
		}
		foreach (var tileData in tilesToRemoveAndInsert)
		{
			tileData.position.index += insertValue;
			CreateTile(tileData);
		}
	}

	/// <summary>
	/// Both bounds are inclusive; the returned list is the shared buffer, which the next call
	/// clears.
	/// </summary>
	public List<TileData> GetTileDatas(int from, int to)
	{
		result.Clear();

		foreach (var tileData in tiles)
		{
			if (tileData.position.index >= from && tileData.position.index <= to)
			{
				result.Add(tileData);
			}
		}

		return result;
	}

	/// <summary>
	/// Only moving tiles from 7 indices below to 15 above the ball's index are updated. The self
	/// pass finishes for all of them before the neighbour pass starts, so each neighbour sees final
	/// states. Changed tiles are collected in a set and written back once.
	/// </summary>
	public void Beat(int beatIndex)
	{
		Position playerPos = GameController.Instance.ballController.ball.GetPosition();
		int rightOffset = 7;
		int leftOffset = 15;

		affectedTiles.Clear ();

		//MovingTile selfstate
		foreach (var movingTilePosition in movingTiles)
		{
			if (movingTilePosition.index >= (playerPos.index - rightOffset) && movingTilePosition.index <= (playerPos.index + leftOffset))
			{
				DoMovingTileSelfState(movingTilePosition, beatIndex, affectedTiles);
			}
		}
		//MovingTile neighbour state
		foreach (var movingTilePosition in movingTiles)
		{
			if (movingTilePosition.index >= (playerPos.index - rightOffset) && movingTilePosition.index <= (playerPos.index + leftOffset))
			{
				DoMovingTileNeighbourState(movingTilePosition, beatIndex, affectedTiles);
				onMovingTileMoved (movingTilePosition);
			}
		}

		foreach (var item in affectedTiles)
		{
			this.tiles [item.position] = item;
		}
	}

	private void DoMovingTileSelfState(Position movingTilePosition, int beatIndex, HashSet<TileData> affectedTiles)
	{
		TileData movingTile = GetTile(movingTilePosition);
		TileData neighbourTile = null;
		// A tile whose original state is Right turns Left on beats where beatIndex % 4 == 0 and
		// back Right where it is 2; other beats keep its state. The tile is empty while Left, and
		// its neighbour is at index - 1. A Left tile mirrors this.
		if (movingTile.movingTileData.originalState == MovingTileState.Right)
		{
			if (beatIndex % 4 == 0)
			{
				movingTile.movingTileData.state = MovingTileState.Left;
			}
			if (beatIndex % 4 == 2)
			{
				movingTile.movingTileData.state = MovingTileState.Right;
			}

			movingTile.IsEmpty = movingTile.movingTileData.state == MovingTileState.Left;
			neighbourTile = GetTile(movingTile.position.index - 1, movingTile.position.height, movingTile.position.layer);
		}
		if (movingTile.movingTileData.originalState == MovingTileState.Left)
		{
			if (beatIndex % 4 == 0)
			{
				movingTile.movingTileData.state = MovingTileState.Right;
			}
			if (beatIndex % 4 == 2)
			{
				movingTile.movingTileData.state = MovingTileState.Left;
			}

			movingTile.IsEmpty = movingTile.movingTileData.state == MovingTileState.Right;
			neighbourTile = GetTile(movingTile.position.index + 1, movingTile.position.height, movingTile.position.layer);
		}

		affectedTiles.Add(movingTile);
		// The neighbour is reset through ClearIsEmpty before the neighbour pass decides its state.
		neighbourTile.ClearIsEmpty ();

		if (!affectedTiles.Contains (neighbourTile))
			affectedTiles.Add (neighbourTile);
	}

	private void DoMovingTileNeighbourState(Position movingTilePosition, int beatIndex, HashSet<TileData> affectedTiles)
	{
		TileData movingTile = GetTile(movingTilePosition);

		TileData neighbourTile = null;
		// An empty neighbour stays empty while the moving tile is in its original state, and
		// becomes filled once the tile has moved toward it; a filled neighbour is left as is.
		bool requiredState = true;
		if (movingTile.movingTileData.originalState == MovingTileState.Right)
		{
			neighbourTile = GetTile(movingTile.position.index - 1, movingTile.position.height, movingTile.position.layer);
			requiredState = movingTile.movingTileData.state == MovingTileState.Right;
		}
		if (movingTile.movingTileData.originalState == MovingTileState.Left)
		{
			neighbourTile = GetTile(movingTile.position.index + 1, movingTile.position.height, movingTile.position.layer);
			requiredState = movingTile.movingTileData.state == MovingTileState.Left;
		}

		if (neighbourTile.IsEmpty)
		{
			neighbourTile.IsEmpty = requiredState;
		}

		if (!affectedTiles.Contains (neighbourTile))
			affectedTiles.Add (neighbourTile);
	}

	/// <summary>
	/// Returns the highest filled cell above height, checking up to 29 and allowing gaps; returns
	/// height itself if none above is filled.
	/// </summary>
	public int CalculateTargetTopestHeight(int index, int height, int layer)
	{
		var targetHeight = height;
		for (int h = height + 1; h < 30; h++)
		{
			if (IsTileEmpty (index, h, layer) == false)
			{
				targetHeight = h;
			}
		}

		return targetHeight;
	}

	/// <summary>
	/// If the cell is empty, scans down to the first filled cell and returns -1 if there is none.
	/// If the cell is filled, scans up to the top of that contiguous run, stopping at 29. E.g. with
	/// heights 0 to 4 filled, starting from 2 or from 8 both return 4.
	/// </summary>
	private int CalculateTargetHeight(int index, int height, int layer)
	{
		int targetHeight = 0;
		if (IsTileEmpty (index, height, layer))
		{
			int h = height;
			for (; h >= 0; h--)
			{
				if (IsTileEmpty (index, h, layer) == false)
				{
					break;
				}
			}
			targetHeight = h;
		}
		else
		{
			int h = height + 1;
			for (; h < 30; h++)
			{
				if (IsTileEmpty (index, h, layer))
				{
					break;
				}
			}
			targetHeight = h - 1;
		}

		return targetHeight;
	}

	/// <summary>
	/// Height step from this level's rightmost tile to the other level's leftmost tile; e.g.
	/// heights 6 and 4 give 2.
	/// </summary>
	public int CalculateShiftOnY(LevelData other)
	{
		Position rightMost = tiles.GetRightMost ();
		Position leftMost = other.tiles.GetLeftMost ();

		return rightMost.height - leftMost.height;
	}
}
