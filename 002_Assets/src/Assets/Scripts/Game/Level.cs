using Client.GameMain;
using FluffyUnderware.Curvy;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean;
using UnityEngine.Profiling;
using Client.Data;
using Client.Common;
using UIFramework;

public class Level : MonoBehaviour {

	public struct WorldCoords {
		public Vector3 position;
		public Quaternion rotation;

		public WorldCoords(Vector3 position, Quaternion rotation) {
			this.position = position;
			this.rotation = rotation;
		}
	}

	[System.Serializable]
	public class RuntimeSegment {
		public Position start;
		public Position end;
		public CurvySpline spline;
		
		public List<EnvironmentItem> env;
		
		//add and merge; no need copy if load from config
		public void OnEnvLoadSuccess(List<EnvironmentItem> items)
		{
			env.AddRange(items);
		}
	}

	public Transform staticTileRoot;
	public Transform dynamicTileRoot;
	public TileType[] staticTileTypes;
	[HideInInspector]
	public HashSet<Tile> growingTiles = new HashSet<Tile>();

	private LevelData levelData;
	private  Dictionary<int, RuntimeSegment> segmentToSpline = new Dictionary<int, RuntimeSegment>();
	// The latest segment
	private int lastSegment;
	// Store tiles for later destruction
	private Dictionary<Position, Tile> tiles = new Dictionary<Position, Tile>();
	// The actual splines used for each layer
	private Dictionary<int, GameSpline> splinesForLayer = new Dictionary<int, GameSpline>();
	private float tileWidth = 1;
	private float tileHeight = 1;
	private float smallHeight = 0.2f;
	private ThemeId themeId;
	private bool isInEditor;
	private ITilePrefabProvider tilePrefabProvider;

	private Tile endTile;
	private GameObject endEffect;

	// ----- properties ------
	
	public LevelData LevelData {
		get { return levelData; }
	}

	public Dictionary<Position, Tile> Tiles {
		get { return tiles; }
	}

	public int TileCount {
		get { return tiles.Count; }
	}

	public void AddNewSegmentSpline(RuntimeSegment s)
	{
		// Keys run 0, 1, 2... in add order, so lastSegment equals the number added and lastSegment
		// - 1 is the newest.
		segmentToSpline[lastSegment] = s;
		lastSegment++;
	}

	public RuntimeSegment GetLastSegment()
	{
		if (lastSegment == 0)
		{
			if (segmentToSpline.Count == 0)
			{
				return null;
			}
			return segmentToSpline[lastSegment];
		}
		return segmentToSpline[lastSegment - 1];
	}

	public Dictionary<int, GameSpline> SplinesForLayer {
		get { return splinesForLayer; }
	}

	public GameSpline GetSpline(int layer = 0)
	{
		GameSpline result = null;
		if (splinesForLayer != null)
		{
			splinesForLayer.TryGetValue(layer, out result);
		}
		return result;
	}

	public ThemeId Theme {
		get { return themeId; }
	}

	public bool IsInEditor {
		get { return isInEditor; }
	}

	public ITilePrefabProvider TilePrefabProvider {
		get { return tilePrefabProvider; }
	}

	public GameSpline Spline
    {
        get
        {
            if (splinesForLayer.ContainsKey(0))
            {
                return splinesForLayer[0];
            }
            return null;
        }
    }
	// --------

	public void Initialize( ThemeId themeId, ITilePrefabProvider tilePrefabProvider, float tileWidth,
	                        float tileHeight, float smallHeight,bool isInEditor ) {
		this.themeId = themeId;
		this.tilePrefabProvider = tilePrefabProvider;
		this.tileWidth = tileWidth;
		this.tileHeight = tileHeight;
		this.smallHeight = smallHeight;
		this.isInEditor = isInEditor;

		tiles = new Dictionary<Position, Tile>();
		splinesForLayer = new Dictionary<int, GameSpline>();
	}

	public void SetLevelData(LevelData levelData) {
		// The old data's callbacks are overwritten with no-ops rather than unsubscribed. This
		// stops it driving this Level, and any other handlers on it are dropped too.
		if (this.levelData != null) {
			this.levelData.onTileCreated = (a) => {};
			this.levelData.onTileRemoved = (a) => {};
		}

		this.levelData = levelData;

		if (this.levelData != null) {
			this.levelData.onTileCreated += OnTileCreated;
			this.levelData.onTileRemoved += OnTileRemoved;
		}
	}

	public IEnumerator BuildLevel(int layerToBuild = -1, bool useSplines = true ) {
		if ( levelData == null ) {
			Logger.LogError( "BuildLevel called before Initialize" );
			yield break;
		}

		Logger.Log("Build level started, using splines: " + useSplines);
		
		// Create Splines
		if ( useSplines ) {

			foreach ( int key in levelData.splinesForLayer.Keys ) {

				// Skip layers whose spline has already been created
				if ( splinesForLayer.ContainsKey(key))
				{
					continue;
				}

				// Load the spline and instantiate it
				Logger.Log("Spline prefab path: " + FileManager.curvyFilesFolderPath  + "/" + levelData.splinesForLayer[key].prefabName);
				GameSpline splinePrefab = Resources.Load<GameSpline>( FileManager.curvyFilesFolderPath  + "/" + levelData.splinesForLayer[key].prefabName );
				Logger.Log("Spline prefab: " + splinePrefab);

				// A missing prefab leaves the layer without a spline, so its tiles use the flat
				// layout.
				if ( splinePrefab == null ) {
					continue;
				}


				GameSpline gameSpline = Instantiate( splinePrefab );    
				
				gameSpline.Initialize();
				if ( gameSpline == null ) {
					continue;
				}

				// Look after the hierarchy.
				BetterSetParent.SetParentAndZero( gameSpline.transform ,this.transform );
				
				splinesForLayer.Add( key, gameSpline );
			}
		}

		// Wait until all splines are initialized, if there are any present
		bool allInitializded = true;
		// Tiles are placed by sampling the splines, so they are created only once every spline
		// reports IsInitialized. The loop yields before each check, so even with no splines it
		// costs one frame.
		while ( useSplines ) {
			yield return null;

			allInitializded = true;
			foreach ( int key in splinesForLayer.Keys ) {
				if ( !splinesForLayer[key].CurvySpline.IsInitialized ) {
					allInitializded = false;
				}
			}

			if ( allInitializded ) {
				Logger.Log("All splines initialized");
				break;
			}
		}

		// Create tiles
		foreach (TileData t in levelData.tiles)
		{
			// A negative layerToBuild builds every layer.
			if (t.position.layer == layerToBuild || layerToBuild < 0)
			{
				CreateTile(t);
			}
		}
	}

	public void Prepare() {
		Logger.Log( "Prepare level gameObjects" );

		// Tell the LevelData to prepare itself, it creates all the moving tile data stuff and all
		// the other stuff for the Level data
		levelData.Prepare();

		// Rebuilt from the current tiles, so Prepare must run after BuildLevel. Beat in
		// LevelController reads this set.
		growingTiles = new HashSet<Tile>();

		foreach (Tile tile in tiles.Values)
		{
			// Put growing tiles in HashSet to speed up processing in Beat()
			if (tile.data.type == TileType.VerticalGrowing)
				growingTiles.Add(tile);

			// Colorize and save the end tile
			if (tile.data.type == TileType.End)
			{
				tile.Colorize(true);
				endTile = tile;
			}
		}
	}

	public void Beautify() {
		// Process all tiles before updating
		Logger.Log("Beautify tiles" );
		foreach ( KeyValuePair<Position,Tile> pair in tiles ) {
			Beautify( pair.Key , pair.Value );
		}
	}

	public void MakeStatic()
	{
	}

	// This is commonly used when there are moving tiles, it resets their position and timer and state
	public void Revert()
	{
		// Stops coroutines started on this component before the data and tiles are reset.
		StopAllCoroutines();
		
		levelData.Revert();
		
		foreach (Tile tile in tiles.Values)
		{
			tile.Revert(this);
			
			// The End tile is recolored after each tile reverts, as in Prepare.
			if (tile.data.type == TileType.End)
				tile.Colorize(true);
		}
	}

	public void DestroyGameObjects() {
		foreach ( KeyValuePair<Position,Tile> pair in tiles ) {
			Destroy(pair.Value.gameObject);
		}

		foreach ( GameSpline spline in splinesForLayer.Values ) {
			if ( spline != null && spline.gameObject != null ) {
				Destroy( spline.gameObject );
			}
		}

		tiles.Clear();
		splinesForLayer.Clear();
	}

	private RuntimeSegment GetSegmentForPosition( Position p )
	{
		//get spline loaded from config. Try get from Level which are editor levels only.
		foreach (var curSegment in segmentToSpline)
		{
			// Ranges are inclusive at both ends. If ranges overlap, which segment matches depends
			// on dictionary enumeration order.
			if (curSegment.Value.start.index <= p.index &&
			    curSegment.Value.end.index >= p.index)
			{
				return curSegment.Value;	
			}
		}
		return null;
	}
	
	public WorldCoords GetWorldCoordsForPosition( Position position ) {
		// calculate world coordinates for tile based on spline pos
		Vector3 worldPos;
		// Flat fallback when the layer has no spline: index 3 and height 2 with tile size 1 give
		// (3, 2, 0) and no rotation.
		worldPos.x = position.index * tileWidth;
		worldPos.y = position.height*tileHeight;
		worldPos.z = 0;
		Quaternion worldRot = Quaternion.identity;

		GameSpline currentSpline = null;
		if (splinesForLayer != null)
		{
			splinesForLayer.TryGetValue(position.layer, out currentSpline);
		}

		if ( currentSpline != null ) {
			// Get the spline for the current segment
			var curSegment = GetSegmentForPosition(position);
			if (curSegment != null && curSegment.spline)
			{
				var localPos = (position.index - curSegment.start.index) * tileWidth;
				var tangent = curSegment.spline.GetTangentByDistance(localPos);
				Vector3 local;
				// Past the segment spline's end the position does not wrap. It starts from the
				// last whole-tile point and runs straight along the tangent sampled at localPos.
				// Example: Length 10.5, tileWidth 1, offset 13 gives loopCount 10, the point at
				// distance 10, plus tangent * 3.
				if (localPos > curSegment.spline.Length)
				{
					// Let's make the spline be like a loop. When the index reaches to the end of the spline, it starts
					// from the beginning.
					int loopCount = Mathf.FloorToInt(curSegment.spline.Length / tileWidth);
					local = curSegment.spline.InterpolateByDistance(loopCount * tileWidth);
					local += tangent * tileWidth * (position.index - curSegment.start.index - loopCount);
				}
				else
				{
					local = curSegment.spline.InterpolateByDistance(localPos);	
				}
				
				worldPos.x = local.x;
				worldPos.z = local.z;
				// LookRotation points +Z along the tangent. The extra -90 degrees about Y turns
				// the tile so its local +X follows the spline, matching the flat layout where
				// index grows along X. Only x and z come from the spline; y keeps height *
				// tileHeight.
				worldRot =  Quaternion.LookRotation(tangent) * Quaternion.Euler(0,-90,0);
			}
			
			else
			{
				// Default behaviour if spline where not loaded from the config
				//if not load from config, just use last segment spec for now;
				
				// Get the position on the spline based on index
				var localPos = position.index * tileWidth;

				// Get the tangent on the spline
				var tangent = currentSpline.CurvySpline.GetTangentByDistance( localPos );
				
				// find last segment
				curSegment = GetLastSegment();
					
				// This branch runs when no segment covers the index. In daily challenge, arena and
				// real fight modes the distance is measured from the last added segment's start
				// and always extrapolated from its last whole tile. Otherwise the layer's spline
				// is sampled from index 0.
				Vector3 local;
				
				//if it's dailychallenge or levelarena,use first segment
				// cause last segment will be several hundred meter;
				if (GameController.Instance != null && (GameController.Instance.IsDailyChallenge
				                                        || GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) 
				                                        || GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)))
				{
					if (curSegment != null)
					{
						localPos = (position.index - curSegment.start.index) * tileWidth;
						tangent = curSegment.spline.GetTangentByDistance( localPos );
						
						// Let's make the spline be like a loop. When the index reaches to the end of the spline, it starts
						// from the beginning.
						int loopCount = Mathf.FloorToInt(curSegment.spline.Length / tileWidth);
						local = curSegment.spline.InterpolateByDistance(loopCount * tileWidth);
						local += tangent * tileWidth * (position.index - curSegment.start.index - loopCount);
					}
					else
					{
						if (localPos > currentSpline.CurvySpline.Length) {
							// Let's make the spline be like a loop. When the index reaches to the end of the spline, it starts
							// from the beginning.
							int loopCount = Mathf.FloorToInt(currentSpline.CurvySpline.Length / tileWidth);
							local = currentSpline.CurvySpline.InterpolateByDistance( loopCount * tileWidth );
							local += tangent * tileWidth * ( position.index - loopCount );
				
						} else {
							local = currentSpline.CurvySpline.InterpolateByDistance( localPos );
						}
					}
				
				}
				else
				{
					// If the index is greater than the length of the spline, loop back to the beginning.
					if (localPos > currentSpline.CurvySpline.Length) {
					
						// Let's make the spline be like a loop. When the index reaches to the end of the spline, it starts
						// from the beginning.
						int loopCount = Mathf.FloorToInt( currentSpline.CurvySpline.Length / tileWidth );
						local = currentSpline.CurvySpline.InterpolateByDistance( loopCount * tileWidth );
						local += tangent * tileWidth * ( position.index - loopCount );
			
					} else {
						local = currentSpline.CurvySpline.InterpolateByDistance( localPos );
					}
				}

				worldPos.x = local.x;
				worldPos.z = local.z;
				worldRot = Quaternion.LookRotation( tangent ) * Quaternion.Euler( 0, -90, 0 );
			}
		}
		return new WorldCoords( worldPos, worldRot );
	}

	public WorldCoords GetWorldCoordsForPosition(int index, int height, int layer)
	{
		return GetWorldCoordsForPosition(new Position(index, height, layer));
	}

	public Tile GetTile( Position position ) {
		Tile tile = null;
		
		if (tile == null)
		{
			tiles.TryGetValue(position, out tile);
		}
		
		return tile;
	}

	public Tile GetTile(int index, int height, int layer)
	{
		return GetTile(new Position(index, height, layer));
	}
	
	//Get Lowest Hight of All Level
	public int GetLevelMinHeight(int index)
	{
		// Returns int.MaxValue when no tile has this index.
		int minHeight = int.MaxValue;
		foreach ( KeyValuePair<Position,Tile> pair in Tiles ) {
		
			if (pair.Value.data.position.height < minHeight && pair.Value.data.position.index == index)
			{
				minHeight = pair.Value.data.position.height;
			}
		}
		return minHeight;
	}
	
	public int GetLevelMinHeight()
	{
		int minHeight = int.MaxValue;
		foreach ( KeyValuePair<Position,Tile> pair in Tiles ) {
		
			if (pair.Value.data.position.height < minHeight)
			{
				minHeight = pair.Value.data.position.height;
			}
		}
		return minHeight;
	}

	public int GetLevelMaxIndex()
	{
		// Returns 0 for an empty level; negative indexes are never reported.
		int maxIndex = 0;
		foreach ( KeyValuePair<Position,Tile> pair in Tiles ) {
		
			if (pair.Value.data.position.index > maxIndex)
			{
				maxIndex = pair.Value.data.position.index;
			}
		}
		return maxIndex;
	}
	
	public void PickUp(TileData tileData)
	{
		Tile tempTile = null;
		if(tiles.TryGetValue(tileData.position, out tempTile))
		{
			tempTile.DoPickup();
		}
	}
	
	public void ActivateCheckpoint(TileData tileData)
	{
		Tile tempTile = null;
		if(tiles.TryGetValue(tileData.position, out tempTile))
		{
			tempTile.ActivateCheckpoint();
		}
	}
	
	public void MoveTile(Position from, int offset)
	{
		Tile tempTile = GetTile(from);
		if(tempTile != null)
			tempTile.MoveTo(offset);
	}
	
	public void FallDown()
	{
		
		foreach (Tile tile in tiles.Values)
		{
			// Tiles hidden by Beautify or otherwise inactive are skipped.
			if (tile != null && tile.gameObject.activeInHierarchy )
			{
				tile.FallDown(0.2f);
			}
		}
	}
	
	void OnTileCreated(TileData tileData)
	{
		CreateTile(tileData);
	}
	
	void CreateTile(TileData tileData)
	{
		Tile prefab = null;
		
		// This changes the shared TileData itself, so the Checkpoint type is gone for anything
		// else reading it.
		if (GameController.Instance != null && GameController.Instance.IsDailyChallenge && tileData.type == TileType.Checkpoint)
			tileData.type = TileType.Basic;
		
		prefab = tilePrefabProvider.GetTilePrefab(tileData.type);

		// Skip empty
		if ( prefab == null || tileData == null || tileData.type == TileType.Empty ) {
			return;
		}

		// Clears any tile already at this position, so Dictionary.Add cannot throw on a duplicate
		// key and the old instance goes back to the pool.
		RemoveTileAtPosition(tileData.position);

		WorldCoords worldCoords = GetWorldCoordsForPosition(tileData.position);
		Tile tile = LeanPool.Spawn(prefab, worldCoords.position, worldCoords.rotation);
		tiles.Add(tileData.position, tile);

		tile.data = tileData;

		if (System.Array.IndexOf(staticTileTypes, tile.data.type) >= 0)
		{
			// SetParent with false keeps local values, so the spawn position and rotation end up
			// relative to the root.
			tile.transform.SetParent( staticTileRoot ,false);
		}
		else
		{
			tile.transform.SetParent( dynamicTileRoot ,false);
		}

		// Pooled instances are reused, so the scale is set explicitly each time.
		tile.transform.localScale = Vector3.one;
		tile.Initialize( this, isInEditor );
	}
	
	void OnTileRemoved(Position position)
	{
		RemoveTileAtPosition(position);
	}
	
	void RemoveTileAtPosition(Position position)
	{
		Tile tile = null;
		if (tiles.TryGetValue(position, out tile))
		{
			// Deactivated before despawn. The entry is removed so GetTile no longer returns it.
			tile.gameObject.SetActive(false);
			tile.DestroyWaitEffect();
			LeanPool.Despawn(tile.gameObject);
			tiles.Remove(position);
		}
	}

	private void Beautify(Position position, Tile currentTile) {
		currentTile.single = true;
		// The above check always uses layer 0. Lower tiles of a stack return here, which keeps
		// them from undoing the merge done by the top tile.
		bool isSurroundedFromAbove = tiles.ContainsKey(new Position(position.index ,position.height + 1, 0));
		if (!currentTile.beautifySeparator && isSurroundedFromAbove)
		{
			// Tile is surrounded from above, so we don't need any beautification
			return;
		}
		
		Position currentPos = position;
		LinkedList<Tile> affectedTiles = new LinkedList<Tile>();
		affectedTiles.AddLast(currentTile);
		var belowSpike = false;
		// Walk down from the top tile while tiles are contiguous. A separator ends the column
		// unless it is a ceiling spike, which joins it.
		while (true)
		{
			Tile aboveTile = null;
			currentPos.height--;
			
			// Break if there are no more "Level Tiles" below
			if (!tiles.TryGetValue(currentPos, out aboveTile))
			{
				break;
			}

			// Set for every tile looked at, so after the loop it is true only when the lowest tile
			// of the column is a ceiling spike.
			belowSpike = aboveTile.data.type == TileType.CeilingSpike;
			if (aboveTile.beautifySeparator && aboveTile.data.type != TileType.CeilingSpike)
			{
				//Tile should not be beautified with tile above, so we break
				break;
			}

			affectedTiles.AddLast(aboveTile);
		}
		
		if (affectedTiles.Count > 1)
		{
			Tile first = affectedTiles.First.Value;
			first.beautifyColoumnHeight = affectedTiles.Count;

			
			//Adjust the cylinder so it merges with tiles below
			float newHeight = (affectedTiles.Count-1) * tileHeight + smallHeight;
			if (belowSpike)
			{
				first.belowPlatformGlow.gameObject.SetActive(false);
				newHeight -= smallHeight;
			}

			first.SetCylinderSize(new Vector2(tileWidth,newHeight));
			
			// Only the top tile and ceiling spikes stay visible; the others are hidden and flagged
			// hiddenByBeautify.
			foreach (Tile merged in affectedTiles)
			{
				if (merged != first && merged.data.type != TileType.CeilingSpike)
				{
					merged.gameObject.SetActive(false);
					merged.hiddenByBeautify = true;
				}
				else if (merged != first && merged.data.type == TileType.CeilingSpike)
				{
					merged.gameObject.SetActive(true);
					merged.hiddenByBeautify = false;
				}
				else
				{
					merged.gameObject.SetActive(true);
					merged.hiddenByBeautify = false;
				}
			}
			
			first.single = false;
			// A growing tile whose growHeight equals 1 minus the column size, e.g. -2 for 3 tiles,
			// stays single.
			if (first.data.type == TileType.VerticalGrowing && first.data.growingTileData.growHeight == -1 * affectedTiles.Count + 1)
			{
				first.single = true;
			}
		}
		else
		{
			// Status
			Tile tile = affectedTiles.First.Value;
			tile.gameObject.SetActive(true);
			tile.hiddenByBeautify = false;
			// A lone tile gets the thin cylinder. A growing tile with positive growHeight is still
			// treated as not single.
			tile.SetCylinderSize(new Vector2(tileWidth, smallHeight));
			if (tile.data.type == TileType.VerticalGrowing)
			{
				if (tile.data.growingTileData.growHeight > 0)
				{
					tile.single = false;					
				}
			}		
		}
	}

	public void OnEnd()
	{
		if (endTile == null)
			return;
		// Created once and reused. Each call shows it again, and a timer hides it after 1.5 s.
		if (endEffect == null)
		endEffect = Instantiate<GameObject>(EffectManager.singleton.EffectGameEnd, endTile.transform);
		endEffect.SetActive(true);
		TimerManager.Instance.AddDelayTimer("HideEndEffect", 1.5f, delegate ()
		{

			if (endEffect == null)
				return;
			endEffect.SetActive(false);
		});
	}

	void OnDestroy()
	{
		if (endEffect != null)
		{
			Destroy(endEffect);
			endEffect = null;
		}

		if (endTile != null)
		{
			Destroy(endTile);
			endTile = null;
		}
	}

	//get relative level length percentage; based on level only,with out progress
	public uint GetLevelLength()
	{
		// Outside the Playing state this returns 1.
		if ( GameStateManager.singleton.IsCurrentGameState(Client.Common.EnumGameState.Playing))
		{
			return (uint)LevelData.EndPosition.index;
		}
		return 1;
	}
}
