/*
 * Builds a Level for play, or reactivates one kept from an earlier run, and then drives it from
 * game events and beats. The coroutine overload creates the level and waits for its splines and
 * tiles before running Prepare, Beautify and MakeStatic in that order. The other overload reuses
 * an existing level and only reverts it. Both overloads then hook moving-tile moves, and on a
 * fresh build they also subscribe to controller events. Beat advances the level data, makes
 * growing tiles grow when the ball comes near, and makes the tile under the ball react.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelController : MonoBehaviour, IBeatListener {

    public Level levelPrefab;
    [HideInInspector]
    public Level level;
    private ConfigDatabase.LevelConfig levelConfig;

	public Action<Tile> onJumpedOnTile = (a) => {}; 
	/// <summary>
	/// Growing tiles that have already grown in this run; Beat checks it so each tile grows at most
	/// once until it is rebuilt or reverted.
	/// </summary>
	private HashSet<Tile> tilesThatDoneTheirAction = new HashSet<Tile>();

	public IEnumerator BuildLevel( LevelData levelData , ThemeId theme, bool isRestarted = false)
	{
		levelConfig = ConfigDatabase.Instance.levelConfig;
		
		//Get level constants
		float tileWidth = ConfigDatabase.Instance.levelConfig.tileWidth;
		float tileHeight = ConfigDatabase.Instance.levelConfig.tileHeight;
		float smallHeight = ConfigDatabase.Instance.levelConfig.smallHeight;
		
		level = Instantiate(levelPrefab, Vector3.zero, Quaternion.identity) as Level;
		level.Initialize(theme, new Tile3DPrefabProvider(theme), tileWidth, tileHeight, smallHeight, false);

		level.SetLevelData( levelData );

		level.transform.SetParent( transform, true );
		level.transform.localScale = Vector3.one;
		// Level.BuildLevel waits frame by frame until every spline is initialized and only then
		// places tiles, so Prepare and Beautify below see a filled tile set.
		yield return StartCoroutine( level.BuildLevel(-1) );

		// Tell the Level to prepare itself. It creates all the moving tile data stuff and other stuff for the
		// Level data
		level.Prepare();

		level.Beautify();
		level.MakeStatic();

		tilesThatDoneTheirAction = new HashSet<Tile>();
		// Plain assignment replaces any handler left from an earlier build, so each move is
		// handled only once.
		level.LevelData.onMovingTileMoved = OnMovingTileMoved;

		// On a restart the handlers are not added again, because += would register a second copy
		// and each event would fire its handler twice.
		if (!isRestarted )
		{
			GameController.Instance.onPickup += OnPickUp;
			GameController.Instance.onCheckpoint += OnCheckpoint;
			GameController.Instance.onBallKilled += OnBallKilled;
			GameController.Instance.onInitialized += OnGameInitialized;
            GameController.Instance.onGameEnded += OnGameEnded;
		}
	}
	
	/// <summary>
	/// No tiles or splines are rebuilt here; Level.Revert stops the level's coroutines, reverts its
	/// data and every tile, and recolors the end tile.
	/// </summary>
	public void BuildLevel( Level persistentLevel, bool isRestarted = false)
	{	
		levelConfig = ConfigDatabase.Instance.levelConfig;
		
		level = persistentLevel;
		
		level.gameObject.SetActive(true);
		level.transform.SetParent(transform);
		level.transform.localScale = Vector3.one;

		//Revert tiles
		level.Revert();

		tilesThatDoneTheirAction = new HashSet<Tile>();
		level.LevelData.onMovingTileMoved = OnMovingTileMoved;

		if ( !isRestarted )
		{
			GameController.Instance.onPickup += OnPickUp;
			GameController.Instance.onCheckpoint += OnCheckpoint;
			GameController.Instance.onBallKilled += OnBallKilled;
			GameController.Instance.onInitialized += OnGameInitialized;
		}
	}

	#region Restart, reset and pickup

	void OnGameInitialized() {
		Beat(0, 0);
	}

	void OnBallKilled() 
	{
	}

	IEnumerator DisableLevelAfter(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		level.gameObject.SetActive(false);
	}

	void OnGameEnded(bool success)
	{
	}

	#endregion

	/// <summary>
	/// The offset comes from the original and current states: Left to Right gives 1, Right to Left
	/// gives -1, and an unchanged state gives 0, which returns the tile to its start.
	/// </summary>
	void OnMovingTileMoved(Position position)
	{
		TileData moving = level.LevelData.GetTile(position);

		int moveDir = 0;
		
		if (moving.movingTileData.originalState == MovingTileState.Left && 
			moving.movingTileData.state == MovingTileState.Left)
		{
			moveDir = 0;
		}
		
		if (moving.movingTileData.originalState == MovingTileState.Left && 
			moving.movingTileData.state == MovingTileState.Right)
		{
			moveDir = 1;
		}
		
		if (moving.movingTileData.originalState == MovingTileState.Right && 
			moving.movingTileData.state == MovingTileState.Left)
		{
			moveDir = -1;
		}
		
		if (moving.movingTileData.originalState == MovingTileState.Right && 
			moving.movingTileData.state == MovingTileState.Right)
		{
			moveDir = 0;
		}
		
		level.MoveTile(moving.position, moveDir);
	}

	void OnPickUp(TileData tile)
	{
		StartCoroutine(OnPickupCoroutine(tile));

	}

	/// <summary>
	/// The pickup visuals run one frame after the event, not inside the event call.
	/// </summary>
	IEnumerator OnPickupCoroutine(TileData tile)
	{
		yield return null;
		level.PickUp(tile);
	}
	
	void OnCheckpoint(TileData tile)
	{
		level.ActivateCheckpoint(tile);
	}

	public void Beat(int beatIndex, float beatTime)
	{
	    level.LevelData.Beat(beatIndex);

        var ballIndex = GameController.Instance.ballController.ball.GetPosition();
        foreach (Tile growingTile in level.growingTiles)
        {
			// Window of four indices: a growing tile at index 10 triggers when the ball index is
			// anywhere from 7 to 10.
			if (growingTile.data.position.index - 3 <= ballIndex.index && ballIndex.index <= growingTile.data.position.index)
			{
				if (!tilesThatDoneTheirAction.Contains(growingTile))
				{
					float change = growingTile.data.growingTileData.growHeight * levelConfig.tileHeight;
					// Example: growHeight -2 and tileHeight 1 give a change of -2; the flag is
					// true when the beautified column height is 2 or less.
					growingTile.Grow(change, growingTile.beautifyColoumnHeight <= -growingTile.data.growingTileData.growHeight);
					tilesThatDoneTheirAction.Add(growingTile);
				}
			}
        }

		// Tile reactions are skipped on the lane-changing beat; otherwise both the tile at the
		// ball and the tile at the growing-adjusted position react.
		if (beatIndex != GameController.Instance.ballController.LaneChangingIndex)
		{
			Tile tile = level.GetTile(ballIndex);

			if (tile != null)
			{
				JumpedOnTile(tile);
			}

			var growingAdjustedBallPos = level.LevelData.GetTileGrowingAdjusted(ballIndex);
			tile = level.GetTile(growingAdjustedBallPos.position);

			if (tile != null)
			{
				JumpedOnTile(tile);
			}
		}
	}

	void JumpedOnTile(Tile tile)
	{
		tile.Colorize(true);
		tile.Boing();
		onJumpedOnTile( tile );
	}

	public void Play(float beatLength)
	{
	}

	public void Stop()
	{
	}

	public void EnteringBeat(int beatIndex, float beatTime)
	{
	}

	public void LeavingBeat(int beatIndex, float beatTime)
	{
	}
	
	/// <summary>
	/// Clearing the set lets growing tiles trigger again; Prepare runs after the level revert so
	/// moving-tile data is rebuilt from the reverted state.
	/// </summary>
	public void Revert()
	{
		tilesThatDoneTheirAction.Clear();
		//Restart level, in case it has been changed (growing, moving, ...)
		GameController.Instance.levelController.level.Revert();
		//Re-apply moving tiles
		GameController.Instance.levelController.level.LevelData.Prepare();
	}
}
