/*
 * Tracks achievement progress and rewards on the client. SynchronizeData takes the server's list
 * of completed achievements and claimed point rewards. Initialiaze then loads the achievement
 * table into one pending list per GameCondition, drops the completed entries, and seeds mProcess
 * with current counters from the save data. Gameplay code reports new counter values through
 * CheckAchievements, which marks reached achievements in the achievements save, raises the
 * callbacks and removes those achievements from their pending list. ReceieveReward handles a
 * claimed reward: type 1 completes one achievement through CompleteAchievement, and any other type
 * grants the next point reward tier.
 */
using System;
using System.Collections.Generic;
using Game;
using Elvizo;
using UnityEngine;
using Client.GameMain;
using Client.UI.UICommon;
public class AchievementsDataManager {

	/// <summary>
	/// Created on the first read of singleton and then reused.
	/// </summary>
	private static AchievementsDataManager mSingleton;

	/// <summary>
	/// Returns 0 until the first SynchronizeData has run.
	/// </summary>
	public int completedAchievementsCount{
		get{
			if (mAchievementsCompleted == null)
				return 0;
			return mAchievementsCompleted.Count;
		}
	}

	/// <summary>
	/// Completed achievement ids reported by the server, plus ids completed this session;
	/// CompleteAchievement adds an id only if it is absent.
	/// </summary>
	List<uint> mAchievementsCompleted;
	/// <summary>
	/// Server list of claimed point rewards; only its Count is used, as the starting rewardLevel.
	/// </summary>
	List<uint> mPoints;

	PVESave mPVESave;
	PVPSave mPVPSave;
	AchievementsSave mAchievementsSave;

	/// <summary>
	/// Pending achievements for each GameCondition. Initialiaze fills them from the table with
	/// completed ids removed, and they shrink as CheckAchievements reaches entries or
	/// CompleteAchievement completes them.
	/// </summary>
	List<DataAchievement>
		mStageClear, // 关卡
		mReachRank,
		mArenaGamesCount,
		mLeagueGamesCount,
		mArenaGamesWinCount,
		mObtainLeagueGameChest, 
		mCompleteEasyChallengesCount,
		mCompleteNormalChallengesCount,
		mCompleteHardChallengesCount,
		mCharactersCount, 
		mEquipmentsCount,
		mJumpsCount,
		mPassCheckPointCount, 
		mGainCoins, 
		mGainGems,
		mSpendCoins,
		mSpendGems,
		mOpenChestsCount, 
		mScoreInSingleGame, // 单局关卡积分
		mReviveCount,
		mRelayCount,
		mDeathBySpineCount, 
		mDeathByStrikeCount,
		mPassSpine,
		mPassMovingPlat,
		mStageTry; // 同关卡尝试次数
	/// <summary>
	/// Point reward tiers from the reward table, indexed by rewardLevel.
	/// </summary>
	List<DataAchievement_reward> mPointRewards;

	/// <summary>
	/// Latest progress value per GameCondition (as int), read back through GetAchievementProcess.
	/// </summary>
	Dictionary<int,int> mProcess = new Dictionary<int, int>();

	/// <summary>
	/// Index of the next point reward tier to grant; starts at the number of point rewards the
	/// server reports as claimed.
	/// </summary>
	public int rewardLevel;
	/// <summary>
	/// Set at the end of Initialiaze; DlgAchievements.Show does nothing until it is true.
	/// </summary>
	public bool initialiazed;

	/// <summary>
	/// After CompleteAchievement it receives whether the save still has achievements in alert;
	/// after CheckAchievements it receives whether that check reached any new ones.
	/// </summary>
	public Action<bool> alert;
	/// <summary>
	/// Receives each newly reached achievement id when CheckAchievements runs with showTip true.
	/// </summary>
	public Action<int> achievementReach;
	public Action receieveAchienementReward;
	public Action receievePointReward;
	public bool inChallenge;

	/// <summary>
	/// Difficulty of the current daily challenge; UpdateChallengeAchievementsProcess uses it to
	/// pick a counter and then resets it to Unselected.
	/// </summary>
	public DailyChallengeDifficulty challengeDifficulty = DailyChallengeDifficulty.Unselected;

	public static AchievementsDataManager singleton{
		get{
			if(mSingleton == null)
			{
				mSingleton = new AchievementsDataManager();
			}
			return mSingleton;
		}
	}

	/// <summary>
	/// Entry point for the server's achievement list; a null response is treated as no completed
	/// achievements and no claimed point rewards.
	/// </summary>
	public void SynchronizeData(Elvizo.AchievementListResponse res)
	{
		if(res == null) {
			res = new AchievementListResponse();
			res.Achievements = new List<uint> ();
			res.Points = new List<uint> ();
		}
		mAchievementsCompleted = res.Achievements;
		if (mAchievementsCompleted == null) {
			mAchievementsCompleted = new List<uint> ();
		}
		mPoints = res.Points;
		// Called before Initialiaze, so on the first sync initialiazed is still false and the
		// pending lists are not built yet at this point.
		DataCoverManager.singleton.OnAchievementsDataInitialiazed ();
		Initialiaze ();
	}

	public void ReceieveReward(Elvizo.AchievementReward res)
	{
		// Type 1 means Value carries an achievement id; every other type is treated as claiming
		// the next point reward tier.
		if (res.Type == 1) { // achievement
			CompleteAchievement ((uint)res.Value);
		} else { // points
			// rewardLevel advances before the null check, so a null tier still moves on to the
			// next index. Example: with 2 rewards reported by the server, this grants
			// mPointRewards[2], rewardLevel becomes 3 and the logged PointLevel is "3".
			DataAchievement_reward list = mPointRewards [rewardLevel];
			rewardLevel++;
			if (list == null)
				return;
			PublicMethods.singleton.GetReward(list.Rewards);

            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict["PointLevel"] = rewardLevel.ToString();
            GameManager.singleton.ToggleUMengEvent("acchive_getPointReward", dict);
            if (receievePointReward != null)
				receievePointReward ();
		}
	}

	/// <summary>
	/// Grants an achievement's rewards and marks it completed. The event is logged even for an id
	/// with no table data, and in that case nothing else happens.
	/// </summary>
	void CompleteAchievement(uint id)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["AchievementId"] = id.ToString();
        GameManager.singleton.ToggleUMengEvent("acchive_getReward", dict);

        DataAchievement dataById = DataAchievementManager.Instance.GetDataById((int)id);
	
		if (dataById == null)
			return;
		PublicMethods.singleton.GetReward(dataById.Rewards);
		// Clears this id's alert in the achievements save before alert is raised with the save's
		// remaining alert state.
		mAchievementsSave.RemoveAlert (dataById.Id);
		if (!mAchievementsCompleted.Contains (id))
			mAchievementsCompleted.Add (id);
		if (receieveAchienementReward != null)
			receieveAchienementReward ();
		if (alert != null)
			alert (mAchievementsSave.hasAchievementsInAlert);
		
		// Also drops the achievement from its condition's pending list, if it is still there, so
		// later checks no longer consider it; only the first matching entry is removed.
		List<DataAchievement> list = GetList (dataById.GameCondition);
		if (list == null || list.Count <= 0)
			return;
		for(int i = 0; i < list.Count;i++)
		{
			if(list[i].Id != id)
				continue;
			list.RemoveAt (i);
			break;
		}
	}

	/// <summary>
	/// Rebuilds every pending list and progress value. Clearing mProcess first lets a repeated sync
	/// use Add without duplicate-key exceptions.
	/// </summary>
	void Initialiaze()
	{
		mProcess.Clear ();
		mPVESave = SaveDataManager.singleton.PVESave;
		mPVPSave = SaveDataManager.singleton.PVPSave;
		mAchievementsSave = SaveDataManager.singleton.achievementsSave;
		rewardLevel = mPoints.Count;

		mStageClear = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.stageClear);
		HandleList (mStageClear);
		if (mStageClear.Count > 0)
			mProcess.Add ((int)GameCondition.stageClear, Math.Max(0,mPVESave.recordedStageIndex));

		mReachRank = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.reachRank);
		HandleList (mReachRank);
		if (mReachRank.Count > 0)
		{
			// Rank progress is the rank's level, not its id. An unknown rank id leaves no entry,
			// and the immediate check can mark reached rank achievements right after sync if the
			// tutorial check passes.
			int rankId = mPVPSave.recordedRankId;
			DataPvp_rank rank = DataPvp_rankManager.Instance.GetDataByRankId(rankId);
			if (rank != null)
			{
				mProcess.Add ((int)GameCondition.reachRank, rank.RankLevel);
				singleton.CheckAchievements ((int)GameCondition.reachRank, rank.RankLevel,true);
			}
		}

        mArenaGamesCount = DataAchievementManager.Instance.GetDataListByGameCondition((int)GameCondition.arenaGameStart);
        HandleList(mArenaGamesCount);
        if (mArenaGamesCount.Count > 0)
            mProcess.Add((int)GameCondition.arenaGameStart, mPVPSave.arenaGamesCount);

        mLeagueGamesCount = DataAchievementManager.Instance.GetDataListByGameCondition((int)GameCondition.leagueGameStart);
		HandleList (mLeagueGamesCount);
		if (mLeagueGamesCount.Count > 0)
			mProcess.Add ((int)GameCondition.leagueGameStart, mPVPSave.leagueGamesCount);

		mArenaGamesWinCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.arenaGameWin);
		HandleList (mArenaGamesWinCount);
		if (mArenaGamesWinCount.Count > 0)
			mProcess.Add ((int)GameCondition.arenaGameWin, mPVPSave.victoriousArenaGamesCount);

		mObtainLeagueGameChest = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.gainLeagueGameChest);
		HandleList (mObtainLeagueGameChest);
		if (mObtainLeagueGameChest.Count > 0)
			mProcess.Add ((int)GameCondition.gainLeagueGameChest, mPVPSave.leagueChestsCount);

		mCompleteEasyChallengesCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.CompleteEasyChallenge);
		HandleList (mCompleteEasyChallengesCount);
		if (mCompleteEasyChallengesCount.Count > 0)
			mProcess.Add ((int)GameCondition.CompleteEasyChallenge, mPVESave.completedEasyChallengesCount);

		mCompleteNormalChallengesCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.CompleteNormalChallenge);
		HandleList (mCompleteNormalChallengesCount);
		if (mCompleteNormalChallengesCount.Count > 0)
			mProcess.Add ((int)GameCondition.CompleteNormalChallenge, mPVESave.completedNormalChallengesCount);

		mCompleteHardChallengesCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.CompleteHardChallenge);
		HandleList (mCompleteHardChallengesCount);
		if (mCompleteHardChallengesCount.Count > 0)
			mProcess.Add ((int)GameCondition.CompleteHardChallenge, mPVESave.completedHardChallengesCount);

		mCharactersCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.obtainCharacter);
		HandleList (mCharactersCount);
		if (mCharactersCount.Count > 0)
			mProcess.Add ((int)GameCondition.obtainCharacter, SaveManager.Instance.OwnedCharactersCount);

		mEquipmentsCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.obtainEquipment);
		HandleList (mEquipmentsCount);
		if (mEquipmentsCount.Count > 0)
			mProcess.Add ((int)GameCondition.obtainEquipment, SaveManager.Instance.OwnedAccessoriesCount);

		mJumpsCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.jump);
		HandleList (mJumpsCount);
		if (mJumpsCount.Count > 0)
			mProcess.Add ((int)GameCondition.jump, mPVESave.jumpsCount);

		mPassCheckPointCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.passCheckPoint);
		HandleList (mPassCheckPointCount);
		if (mPassCheckPointCount.Count > 0)
			mProcess.Add ((int)GameCondition.passCheckPoint, mPVESave.passCheckPointsCount);

        mGainCoins = DataAchievementManager.Instance.GetDataListByGameCondition((int)GameCondition.gainCoins);
        Debuger.Log(LOGID.Old, "当前拥有的金币" + mGainCoins.Count);
        HandleList (mGainCoins);
		if (mGainCoins.Count > 0)
        {
			// Coin and gem progress use the current balances from SaveManager, cast to int.
			mProcess.Add ((int)GameCondition.gainCoins, (int)SaveManager.Instance.SettingCoin);
        }

        mGainGems = DataAchievementManager.Instance.GetDataListByGameCondition((int)GameCondition.gainGems);
        Debuger.Log(LOGID.Old, "当前拥有的钻石" + mGainGems.Count);
		HandleList (mGainGems);
		if (mGainGems.Count > 0)
			mProcess.Add ((int)GameCondition.gainGems, (int)SaveManager.Instance.SettingDiamonds);

		mSpendCoins = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.spendCoins);
		HandleList (mSpendCoins);
		if (mSpendCoins.Count > 0)
			mProcess.Add ((int)GameCondition.spendCoins, mPVESave.coinsSpended);

		mSpendGems = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.spendGems);
		HandleList (mSpendGems);
		if (mSpendGems.Count > 0)
			mProcess.Add ((int)GameCondition.spendGems, mPVESave.gemsSpended);

		mOpenChestsCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.openChest);
		HandleList (mOpenChestsCount);
		if (mOpenChestsCount.Count > 0)
			mProcess.Add ((int)GameCondition.openChest, mPVESave.openChestCount);

		mScoreInSingleGame = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.gainPoints);
		HandleList (mScoreInSingleGame);
		if (mScoreInSingleGame.Count > 0)
			mProcess.Add ((int)GameCondition.gainPoints, mPVPSave.bestScoreInOneGame);

		mReviveCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.revive);
		HandleList (mReviveCount);
		if (mReviveCount.Count > 0)
			mProcess.Add ((int)GameCondition.revive, SaveDataManager.singleton.reviveCount);

		mRelayCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.relay);
		HandleList (mRelayCount);
		if (mRelayCount.Count > 0)
			mProcess.Add ((int)GameCondition.relay, mPVPSave.relayCount);

		mDeathBySpineCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.deathBySpine);
		HandleList (mDeathBySpineCount);
		if (mDeathBySpineCount.Count > 0)
			mProcess.Add ((int)GameCondition.deathBySpine , mPVESave.deathBySpineCount);

		mDeathByStrikeCount = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.deathByStrike);
		HandleList (mDeathByStrikeCount);
		if (mDeathByStrikeCount.Count > 0)
			mProcess.Add ((int)GameCondition.deathByStrike, mPVESave.deathByStrikeCount);

		mPassSpine = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.passSpine);
		HandleList (mPassSpine);
		if (mPassSpine.Count > 0)
			mProcess.Add ((int)GameCondition.passSpine, mPVESave.passSpinesCount);

		mPassMovingPlat = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.passMovingPlat);
		HandleList (mPassMovingPlat);
		if (mPassMovingPlat.Count > 0)
			mProcess.Add ((int)GameCondition.passMovingPlat, mPVESave.passSpinesCount);

		mStageTry = DataAchievementManager.Instance.GetDataListByGameCondition ((int)GameCondition.stageTry);
		HandleList (mStageTry);
		if (mStageTry.Count > 0)
			mProcess.Add ((int)GameCondition.stageTry, mPVESave.recordTriesInOneStage);

		mPointRewards = Game.DataAchievement_rewardManager.Instance.DataList;
		initialiazed = true;
		// Clears the alert of every completed id, so no completed achievement stays in the alert
		// state after a sync.
		if (mAchievementsCompleted == null || mAchievementsCompleted.Count <= 0)
			return;
		for (int i = 0; i < mAchievementsCompleted.Count; i++) {
			mAchievementsSave.RemoveAlert ((int)mAchievementsCompleted [i]);
		}
	}

	/// <summary>
	/// Removes completed achievements from a pending list in place. The loop runs backwards so that
	/// RemoveAt does not shift entries that have not been visited yet.
	/// </summary>
	void HandleList(List<DataAchievement> list)
	{
		if (list == null) {
			list = new List<DataAchievement> ();
			return;
		}
		for (int i = list.Count - 1; i >= 0; i--) {
			if (!HasAchievementCompleted (list [i].Id))
				continue;
			list.RemoveAt (i);
		}
	}

	/// <summary>
	/// Maps a GameCondition value to its pending list; unlisted conditions give null, which callers
	/// treat as nothing to check.
	/// </summary>
	List<DataAchievement> GetList(int condition)
	{
		switch ((GameCondition)condition) {
		case GameCondition.stageClear: 
			return mStageClear;
		case GameCondition.reachRank: 
			return mReachRank;
		case GameCondition.arenaGameStart: 
			return mArenaGamesCount;
		case GameCondition.leagueGameStart: 
			return mLeagueGamesCount;
		case GameCondition.arenaGameWin: 
			return mArenaGamesWinCount;
		case GameCondition.gainLeagueGameChest: 
			return mObtainLeagueGameChest;
		case GameCondition.CompleteEasyChallenge: 
			return mCompleteEasyChallengesCount;
		case GameCondition.CompleteNormalChallenge: 
			return mCompleteNormalChallengesCount;
		case GameCondition.CompleteHardChallenge: 
			return mCompleteHardChallengesCount;
		case GameCondition.obtainCharacter: 
			return mCharactersCount;
		case GameCondition.obtainEquipment: 
			return mEquipmentsCount;
		case GameCondition.jump: 
			return mJumpsCount;
		case GameCondition.passCheckPoint: 
			return mPassCheckPointCount;
		case GameCondition.gainCoins:
			return mGainCoins;
		case GameCondition.gainGems:
			return mGainGems;
		case GameCondition.spendCoins:
			return mSpendCoins;
		case GameCondition.spendGems:
			return mSpendGems;
		case GameCondition.openChest: 
			return mOpenChestsCount;
		case GameCondition.gainPoints: 
			return mScoreInSingleGame;
		case GameCondition.revive: 
			return mReviveCount;
		case GameCondition.relay: 
			return mRelayCount;
		case GameCondition.deathBySpine: 
			return mDeathBySpineCount;
		case GameCondition.deathByStrike: 
			return mDeathByStrikeCount;
		case GameCondition.passSpine:
			return mPassSpine;
		case GameCondition.passMovingPlat:
			return mPassMovingPlat;
		case GameCondition.stageTry:
			return mStageTry;
		default:
			return null;
		}
	}

	/// <summary>
	/// Records conditionCount as the condition's absolute progress, not as an increment, and
	/// reaches every pending achievement whose ConditionCount is at or below it. Nothing happens
	/// before tutorial 0 is completed, and when the condition has no pending achievements mProcess
	/// is not updated either.
	/// </summary>
	public void CheckAchievements(int condition, int conditionCount,bool showTip = true)
	{
		if (!SaveManager.Instance.IsTutorialCompleted (0))
			return;
		List<DataAchievement> list = GetList (condition);
		if (list == null || list.Count <= 0)
			return;
		mProcess[condition] = conditionCount;
		int proceess = mProcess[condition];
		bool alerted = false;
		// Runs backwards so that RemoveAt skips no entries. Example: pending ConditionCounts 10,
		// 50 and 100 with progress 60 reach the 10 and 50 entries and leave 100 pending. Entries
		// already in alert are skipped.
		for(int i = list.Count - 1; i >= 0; i--)
		{
			if (mAchievementsSave.IsAchievementInAlert (list[i].Id))
				continue;
			if (list [i].ConditionCount > proceess)
				continue;
            
			mAchievementsSave.ReachAchievement (list [i].Id);
			if (showTip && achievementReach != null)
				achievementReach (list[i].Id);
			list.RemoveAt (i);
			alerted = true;
		}
		
		// Raised even when nothing new was reached, with false in that case.
		if (alert != null) 
		{
            alert (alerted);
        }
    }

    /// <summary>
    /// Returns 0 for a condition that never received a progress value.
    /// </summary>
    public int GetAchievementProcess(int condition)
	{
		if (mProcess.ContainsKey (condition))
			return mProcess [condition];
		return 0;
	}

	/// <summary>
	/// Linear scan of the completed ids, compared as int.
	/// </summary>
	public bool HasAchievementCompleted(int id)
	{
		for (int i = 0; i < mAchievementsCompleted.Count; i++) 
		{
			if ((int)mAchievementsCompleted [i] != id)
				continue;
			return true;
		}
		return false;
	}

	public int GetCompletedAchievementCount()
	{
		if (mAchievementsCompleted != null)
			return mAchievementsCompleted.Count;
		return 0;
	}

	/// <summary>
	/// Sum of the Point values of completed achievements, recomputed on every read; ids without
	/// table data add nothing.
	/// </summary>
	public int points
	{
		get
		{
			if (mAchievementsCompleted == null)
				return 0;
			int result = 0;
			for(int i = 0; i < mAchievementsCompleted.Count;i++)
			{
				int achievementId = (int)mAchievementsCompleted [i];
                Game.DataAchievement possesingAchievement = Game.DataAchievementManager.Instance.GetDataById(achievementId);
				if (possesingAchievement == null)
					continue;
				result += possesingAchievement.Point;
			}
			return result;
		}
	}

	/// <summary>
	/// Runs when a daily challenge finishes. It bumps the saved counter for challengeDifficulty,
	/// checks that condition, then resets the difficulty; with Unselected no counter changes.
	/// </summary>
	public void UpdateChallengeAchievementsProcess()
	{
		inChallenge = false;
		switch (challengeDifficulty) {
		case DailyChallengeDifficulty.Easy:
			mPVESave.completedEasyChallengesCount++;
			CheckAchievements ((int)GameCondition.CompleteEasyChallenge, mPVESave.completedEasyChallengesCount);
			break;
		case DailyChallengeDifficulty.Medium:
			mPVESave.completedNormalChallengesCount++;
			CheckAchievements ((int)GameCondition.CompleteNormalChallenge, mPVESave.completedNormalChallengesCount);
			break;
		case DailyChallengeDifficulty.Hard:
			mPVESave.completedHardChallengesCount++;
			CheckAchievements ((int)GameCondition.CompleteHardChallenge, mPVESave.completedHardChallengesCount);
			break;
		}
		challengeDifficulty = DailyChallengeDifficulty.Unselected;
	}
}
