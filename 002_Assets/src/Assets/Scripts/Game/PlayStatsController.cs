using System;
using Client.GameMain;
using UnityEngine;

/// <summary>
/// Keeps the <see cref="PlayStats"/> of the current run up to date from the game's events (beats, ball actions,
/// pickups, checkpoints) and writes the run into the save when the game ends: tries, coins, progress and records.
/// </summary>
public class PlayStatsController : MonoBehaviour
{
	[HideInInspector] public PlayStats playStats = new PlayStats();
	[HideInInspector] public PlayStats lastCheckpoint;

	public Action onPlayStatsChanged = delegate { };

	private bool subscribed;

	void Awake()
	{
		Subscribe();
	}

	void Start()
	{
		Subscribe();
	}

	void Subscribe()
	{
		GameController game = GameController.Instance;
		if (subscribed || game == null)
		{
			return;
		}
		subscribed = true;
		game.onPickup += OnPickup;
		game.onBallFinished += OnBallFinished;
		if (game.ballController != null)
		{
			game.ballController.onBallAction += OnBallAction;
		}
	}

	public void Init(PlayStats checkpoint, bool isRestarted)
	{
		Subscribe();
		// the run is saved after the GUI has handled its end (the tutorial's section moves on there first)
		GameController.Instance.onGameEnded -= OnGameEnded;
		GameController.Instance.onGameEnded += OnGameEnded;
		playStats = checkpoint != null ? new PlayStats(checkpoint) : new PlayStats();
		lastCheckpoint = checkpoint != null ? new PlayStats(checkpoint) : null;
		onPlayStatsChanged();
	}

	public void SaveCheckpoint(TileData tileData)
	{
		playStats.lastCheckpointPosition = tileData.position;
		lastCheckpoint = new PlayStats(playStats);
		onPlayStatsChanged();
	}

	public bool IsCheckpointAvaible()
	{
		return lastCheckpoint != null && lastCheckpoint.lastCheckpointPosition.HasValue;
	}

	void OnBallAction(BallAction action)
	{
		Ball ball = GameController.Instance.ballController.ball;
		if (ball == null)
		{
			return;
		}
		float progress = GetProgress(ball.GetPosition());
		if (progress > playStats.progress)
		{
			playStats.progress = progress;
			onPlayStatsChanged();
		}
	}

	float GetProgress(Position position)
	{
		LevelData levelData = GameController.Instance.levelController.level.LevelData;
		int start = levelData.StartPosition.index;
		int end = levelData.EndPosition.index;
		if (end <= start)
		{
			return 0f;
		}
		return Mathf.Clamp01((float)(position.index - start) / (end - start));
	}

	void OnPickup(TileData tileData)
	{
		GameController game = GameController.Instance;
		if (tileData.pickupData.type == PickupType.Coin)
		{
			playStats.coinsCollected.Add(tileData.position);
			if (game.IsNormalStage && !GameManager.singleton.IsPVPMode())
			{
				SaveManager.Instance.CoinCollected(game.stageData.levelPackNumber, game.stageData.levelNumber, tileData.position);
			}
			else if (game.IsDailyChallenge)
			{
				SaveManager.Instance.DailyCoinCollected(tileData.position);
			}
		}
		else if (tileData.pickupData.type == PickupType.Point)
		{
			playStats.pointsCollected.Add(tileData.position);
		}
		onPlayStatsChanged();
	}

	void OnBallFinished()
	{
		playStats.progress = 1f;
		onPlayStatsChanged();
	}

	void OnGameEnded(bool success)
	{
		GameController game = GameController.Instance;
		if (GameManager.singleton.IsPVPMode())
		{
			return;
		}
		if (success)
		{
			playStats.progress = 1f;
		}

		Position ballPosition = game.ballController.ball != null ? game.ballController.ball.GetPosition() : new Position();
		if (game.IsNormalStage)
		{
			int pack = game.stageData.levelPackNumber;
			int level = game.stageData.levelNumber;
			SaveManager.Instance.IncrementNumberOfTries(pack, level);
			if (!success)
			{
				SaveManager.Instance.BallKilled(pack, level, ballPosition);
			}
			SaveManager.Instance.GameEnded(pack, level, playStats, success);
		}
		else if (game.IsDailyChallenge)
		{
			int percent = Mathf.RoundToInt(playStats.progress * 100f);
			playStats.wasRecord = percent > SaveManager.Instance.GetDailyChallengePercentage();
			SaveManager.Instance.IncrementDailyTries();
			SaveManager.Instance.BallKilledOnDaily(SaveManager.Instance.GetDailyChallengeDifficulty(),
				success ? game.levelController.level.LevelData.tiles.GetRightMost() : ballPosition, percent);
			SaveManager.Instance.DailyChallengeEnded(playStats, success);
		}
		else if (game.IsTutorial)
		{
			SaveManager.Instance.IncrementTutorialTries(game.tutorialController.tutorialSection);
			SaveManager.Instance.GameEnded(0, 0, playStats, success); // the tutorial is the first stage of the first pack
		}
		else
		{
			return;
		}
		SaveManager.Instance.Save(SaveDataType.InGameSaveData);
		onPlayStatsChanged();
	}
}
