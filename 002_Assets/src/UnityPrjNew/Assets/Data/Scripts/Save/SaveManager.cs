/*
 * Central access point for the player's saved state: level progress, daily-challenge counters and
 * unlocks, currencies, owned characters, hats, hands and music, tutorial flags, gift timestamps
 * and option settings. Every member reads or writes fields of the SaveDatabase clone created in
 * Init, so Init must have run before any other member is used; the Instance getter calls Init only
 * on the copy it loads and clones itself. Most setters only assign fields, and Save, SaveAll,
 * SaveAllBackup and SaveToServer forward to the database's own saving methods, which several
 * methods call themselves. Currency changes raise the static onCurrencyChanged callback, volume
 * changes raise onChangeVolumeEvent, and several methods also report to achievement, mission,
 * analytics and network singletons.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.GameMain;

public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Prefab that Init clones as a child of this object; that clone backs every read and write in
    /// this class.
    /// </summary>
    public SaveDatabase saveDatabasePrefab;

    /// <summary>
    /// Raised by the three volume setters with the channel whose value changed; the empty lambda
    /// default lets them invoke it without a null check.
    /// </summary>
    public System.Action<NativeAudioType> onChangeVolumeEvent = (NativeAudioType) => { };
    /// <summary>
    /// Static, so listeners subscribe without holding a manager reference; raised after coin or
    /// diamond balances change, and it starts as a no-op so callers need no null check.
    /// </summary>
    public static System.Action onCurrencyChanged = () => { };

    /// <summary>
    /// Cached singleton, set by Awake or filled lazily by the Instance getter.
    /// </summary>
    private static SaveManager instance = null;

    /// <summary>
    /// Clone of saveDatabasePrefab made by Init; it stays null until then, so any member that
    /// dereferences it throws if called first.
    /// </summary>
    private SaveDatabase saveDatabase;

    private bool syncronizing = false;

    public bool isNeedShowRelayEnd = true;

    public static SaveManager Instance
    {
        get
        {
            // ReferenceEquals tests for a real null reference and bypasses Unity's overloaded ==
            // operator, which also reports destroyed objects as null.
            if (object.ReferenceEquals(instance, null))
            {
                // First fallback: reuse a SaveManager that already exists in a loaded scene.
                instance = GameObject.FindObjectOfType<SaveManager>();
            }

            if (object.ReferenceEquals(instance, null))
            {
                // Second fallback: load the named prefab from a Resources folder and clone it,
                // because the loaded asset is not a scene object. The clone is kept across scene
                // loads, and this is the only path in the getter that calls Init.
                instance = Resources.Load<SaveManager>("Save Manager");
                instance = Instantiate(instance);
                DontDestroyOnLoad(instance);
                instance.Init();
            }

            return instance;
        }
    }

    public bool Syncronizing
    {
        get
        {
            return syncronizing;
        }
    }

    void Awake()
    {
        // Awake runs for scene copies and for the Instantiate call above, so the newest
        // SaveManager becomes the cached singleton; Awake does not call Init.
        instance = this;
    }

    public void Init()
    {
		// The guard makes Init safe to repeat: later calls keep the existing database clone and do
		// not create another child.
		if (saveDatabase == null)
		{
			saveDatabase = Instantiate(saveDatabasePrefab, transform);
		}
    }

    /// <summary>
    /// The player flags and IDs below read and write the in-game save's Player record directly;
    /// none of these setters saves by itself.
    /// </summary>
    public bool IsCreatedRole
    {
        get
        {
            return saveDatabase.InGameSave.Player.isCreatedRole;
        }
        set
        {
            saveDatabase.InGameSave.Player.isCreatedRole = value;
        }
    }

    public string GameCenterId
    {
        get
        {
            return saveDatabase.InGameSave.Player.gameCenterId;
        }
        set
        {
            saveDatabase.InGameSave.Player.gameCenterId = value;
        }
    }

    public string LocalPlayerId
    {
        get
        {
            return saveDatabase.InGameSave.Player.localPlayerId;
        }
        set
        {
            saveDatabase.InGameSave.Player.localPlayerId = value;
        }
    }

    public bool IsUnlockBlockerConditionCompleted(int packNumber, int levelNumber)
    {
        // Reads the world-map progress record, which is separate from the in-game level progress
        // that GetLevelProgress returns.
        return saveDatabase.WorldMapSave.GetProgressForLevel(packNumber, levelNumber).isUnlockedExtraConditionMet;
    }

    public void SetUnlockBlockerConditionCompleted(int packNumber, int levelNumber)
    {
        // Can only set the flag to true; this class has no call that clears it.
        saveDatabase.WorldMapSave.GetProgressForLevel(packNumber, levelNumber).isUnlockedExtraConditionMet = true;
    }

    public GameSaveData.LevelProgressSave GetLevelProgress(int levelPack, int levelNumber)
    {
        return saveDatabase.InGameSave.GetProgressForLevel(levelPack, levelNumber);
    }

    public GameSaveData.LevelProgressSave GetDailyChallengeProgress()
    {
        return saveDatabase.InGameSave.DailyChallenge.progress;
    }

    public DailyChallengeDifficulty GetDailyChallengeDifficulty()
    {
        return saveDatabase.InGameSave.DailyChallenge.difficulty;
    }

    public int GetDailyChallengeRecordForDifficutly(DailyChallengeDifficulty difficulty)
    {
        // Returns the running total that BallKilledOnDaily builds up for this difficulty.
        int totalScore = saveDatabase.InGameSave.GetDailyChallangeRecordForDifficulty(difficulty).totalScore;

        return totalScore;
    }

    public void IncrementDailyChallengeCompletions(DailyChallengeDifficulty difficulty)
    {
        // itsANewDay is a once-per-day latch. ClearDailyChallengeProgress sets it and the end of
        // this block clears it, so only the first completion after a daily reset is counted,
        // reported and allowed to unlock a difficulty.
        if (saveDatabase.InGameSave.dailyChallenge.itsANewDay)
        {
            Logger.Log("INCREMENT DAILY " + difficulty.ToString(), Color.yellow);

            Dictionary<string, string> parameter = new Dictionary<string, string>();
            {
                // Days since install: the account-creation timestamp kept through StatsSave is
                // compared with the current timestamp by GameManager.GetDays. If the key was never
                // stored, GetStatsCount returns 0.
                int install = SaveManager.Instance.GetStatsCount("Create_Account_Timestamp");

                int now = GameManager.singleton.GetTimestamp();

                var playDates = GameManager.singleton.GetDays(now, install);
                parameter["Days"] = playDates.ToString();
            }
            switch (difficulty)
            {
                //每日挑战完成次数统计
                case DailyChallengeDifficulty.Easy:
                    // Sends an analytics event carrying the days-since-install parameter, then
                    // raises the easy completion count.
                    GameManager.singleton.ToggleUMengEventAppendCount("chlng_easyPass", parameter);
                    
                    saveDatabase.InGameSave.dailyChallenge.numberOfEasyCompleted++;

                    // Medium unlocks once the easy count reaches the configured threshold. For
                    // example, with a threshold of 3, the third counted easy day unlocks it. The
                    // already-unlocked check stops UnlockDailyChallengeDifficulty and its
                    // notification flags from firing again on later days.
                    if (!saveDatabase.InGameSave.dailyChallenge.isMediumDifficultyUnlocked &&
                        saveDatabase.InGameSave.dailyChallenge.numberOfEasyCompleted >= ConfigDatabase.Instance.dailyNumberOfCompletionNeededToUnlockNextDifficulty.noOfEasy)
                    {
                        UnlockDailyChallengeDifficulty(DailyChallengeDifficulty.Medium);
                    }

                    break;
                case DailyChallengeDifficulty.Medium:
                    GameManager.singleton.ToggleUMengEventAppendCount("chlng_normalPass", parameter);

                    saveDatabase.InGameSave.dailyChallenge.numberOfMediumCompleted++;
                    // The same rule one step up: enough medium completions unlock hard.
                    if (!saveDatabase.InGameSave.dailyChallenge.isHardDifficultyUnlocked &&
                        saveDatabase.InGameSave.dailyChallenge.numberOfMediumCompleted >= ConfigDatabase.Instance.dailyNumberOfCompletionNeededToUnlockNextDifficulty.noOfMedium)
                    {
                        UnlockDailyChallengeDifficulty(DailyChallengeDifficulty.Hard);
                    }

                    break;
                case DailyChallengeDifficulty.Hard:
                    GameManager.singleton.ToggleUMengEventAppendCount("chlng_hardPass", parameter);

                    // Hard has no further difficulty to unlock, so only its counter grows.
                    saveDatabase.InGameSave.dailyChallenge.numberOfHardCompleted++;

                    break;
            }

            // Closes the latch. A difficulty outside the three cases still uses up the day without
            // raising any counter.
            saveDatabase.InGameSave.dailyChallenge.itsANewDay = false;
        }
    }

    public int GetDailyChallengeCompletions(DailyChallengeDifficulty difficulty)
    {
        switch (difficulty)
        {
            case DailyChallengeDifficulty.Easy:
                return saveDatabase.InGameSave.dailyChallenge.numberOfEasyCompleted;
            case DailyChallengeDifficulty.Medium:
                return saveDatabase.InGameSave.dailyChallenge.numberOfMediumCompleted;
            case DailyChallengeDifficulty.Hard:
                return saveDatabase.InGameSave.dailyChallenge.numberOfHardCompleted;
        }

        // -1 signals a difficulty that has no counter, such as Unselected.
        return -1;
    }

    public void SetDailyChallengeDifficulty(DailyChallengeDifficulty difficulty)
    {
        saveDatabase.InGameSave.DailyChallenge.difficulty = difficulty;
    }

    public int GetDailyChallengePercentage()
    {
        return saveDatabase.InGameSave.DailyChallenge.percent;
    }

    public int GetDailyChallengeWinStreak()
    {
        return saveDatabase.InGameSave.DailyChallenge.winStreak;
    }
    
    public void UnlockDailyChallengeDifficulty(DailyChallengeDifficulty diff)
    {
        // Sets the unlocked flag plus two UI flags, a pending notification and a freshly-unlocked
        // marker. Easy needs no flag (see IsDailyChallengeDifficultyUnlocked) and changes nothing
        // here, but the log line still runs for it.
        switch (diff)
        {
            case DailyChallengeDifficulty.Medium:
                saveDatabase.InGameSave.DailyChallenge.isMediumDifficultyUnlocked = true;
                saveDatabase.InGameSave.DailyChallenge.needToShowMediumUnlockedNotification = true;
                saveDatabase.InGameSave.DailyChallenge.isMediumDifficultyFreshlyUnlocked = true;
                break;
            case DailyChallengeDifficulty.Hard:
                saveDatabase.InGameSave.DailyChallenge.isHardDifficultyUnlocked = true;
                saveDatabase.InGameSave.DailyChallenge.needToShowHardUnlockedNotification = true;
                saveDatabase.InGameSave.DailyChallenge.isHardDifficultyFreshlyUnlocked = true;
                break;
        }

        Logger.Log(diff.ToString() + " DAILY UNLOCKED!", Color.magenta);
    }

    public bool IsDailyChallengeDifficultyUnlocked(DailyChallengeDifficulty diff)
    {
        switch (diff)
        {
            case DailyChallengeDifficulty.Easy:
                // Easy is open from the start and has no stored flag.
                return true;
            case DailyChallengeDifficulty.Medium:
                return saveDatabase.InGameSave.DailyChallenge.isMediumDifficultyUnlocked;
            case DailyChallengeDifficulty.Hard:
                return saveDatabase.InGameSave.DailyChallenge.isHardDifficultyUnlocked;
        }

        return false;
    }

    public void SetDailyChallengeUnlockedNotification(DailyChallengeDifficulty diff, bool needToShow)
    {
        // Only medium and hard carry a notification flag; other values are ignored.
        switch (diff)
        {
            case DailyChallengeDifficulty.Medium:
                saveDatabase.InGameSave.DailyChallenge.needToShowMediumUnlockedNotification = needToShow;
                break;
            case DailyChallengeDifficulty.Hard:
                saveDatabase.InGameSave.DailyChallenge.needToShowHardUnlockedNotification = needToShow;
                break;
        }
    }

    public bool GetDailyChallengeIsFreshlyUnlocked(DailyChallengeDifficulty diff)
    {
        // Reports the marker set by UnlockDailyChallengeDifficulty; Easy and Unselected always
        // give false.
        switch (diff)
        {
            case DailyChallengeDifficulty.Medium:
                return saveDatabase.InGameSave.DailyChallenge.isMediumDifficultyFreshlyUnlocked;
            case DailyChallengeDifficulty.Hard:
                return saveDatabase.InGameSave.DailyChallenge.isHardDifficultyFreshlyUnlocked;
        }

        return false;
    }

    public bool GetDailyChallengeUnlockedNotificationIsNeededToShow(DailyChallengeDifficulty diff)
    {
        switch (diff)
        {
            case DailyChallengeDifficulty.Medium:
                return saveDatabase.InGameSave.DailyChallenge.needToShowMediumUnlockedNotification;
            case DailyChallengeDifficulty.Hard:
                return saveDatabase.InGameSave.DailyChallenge.needToShowHardUnlockedNotification;
        }

        return false;
    }

    public void AddMileStone(RelayMileStoneDataManager.MileStoneData data)
    {
        // List.Sort uses MileStoneData's default comparer, so that type's comparison decides which
        // entry sits at index 0 and is returned by GetMileStone.
        saveDatabase.InGameSave.MilestoneRecord.datas.Add(data);
        saveDatabase.InGameSave.MilestoneRecord.datas.Sort();
    }

    public RelayMileStoneDataManager.MileStoneData GetMileStone()
    {
        // Peeks at the head of the sorted list without removing it; returns null when the list is
        // empty.
        if (0 < saveDatabase.InGameSave.MilestoneRecord.datas.Count)
        {
            return saveDatabase.InGameSave.MilestoneRecord.datas[0];
        }

        return null;
    }
    
    public void NextMileStone()
    {
        // Drops the head so the next milestone becomes current; does nothing on an empty list.
        if (0 < saveDatabase.InGameSave.MilestoneRecord.datas.Count)
        {
            saveDatabase.InGameSave.MilestoneRecord.datas.RemoveAt(0);
        }
    }

    public void ClearMileStone()
    {
        saveDatabase.InGameSave.MilestoneRecord.datas.Clear();
    }

    public uint NationalFlag
    {
        get { return saveDatabase.InGameSave.Player.flag; }
        set { saveDatabase.InGameSave.Player.flag = value;  }
    }

    public  bool FirstPVPArena
    {
        get { return saveDatabase.InGameSave.Player.firstPvpArena; }
        set { saveDatabase.InGameSave.Player.firstPvpArena = value; }
    }

    public void SetCoins(int amount)
    {
        saveDatabase.InGameSave.Player.coins = amount;
        // Overwrites the balance and notifies listeners. Unlike AddCoins, it does not save, push
        // to the server or touch achievement totals.
        onCurrencyChanged();
    }

    public void SetDiamonds(int amount)
    {
        saveDatabase.InGameSave.Player.diamonds = amount;
        onCurrencyChanged();
    }

    public bool HasBroughtNoAds()
    {
        return saveDatabase.InGameSave.Player.hasBroughtNoAds;
    }

    public void SetBroughtNoAds(bool noAds)
    {
        saveDatabase.InGameSave.Player.hasBroughtNoAds = noAds;
    }

    /// <summary>
    /// Read-only balances; change them through the Set, Add or Reduce methods so listeners are
    /// notified.
    /// </summary>
    public int coins { get { return saveDatabase.InGameSave.Player.coins; } }
    public int diamonds {get {return saveDatabase.InGameSave.Player.diamonds; } }
    

    public void AddCoins(int amount)
    {
        // SettingCoin is a running total kept in the gift-bag save. It grows by amount and is then
        // raised to the balance if it is lower. For example, SettingCoin 100, coins 250 and amount
        // 20 give 120, which is raised to 270. The resulting value, cast to int, feeds the
        // achievement check below.
        SettingCoin += amount;
        saveDatabase.InGameSave.Player.coins += amount;
        Debuger.Log(LOGID.Old, SettingCoin + "累计的金币");

        if (SettingCoin < saveDatabase.InGameSave.Player.coins)
        {
            SettingCoin = saveDatabase.InGameSave.Player.coins;
        }

        // Saves the main-menu data and sends to the server on every call, then notifies listeners.
        Instance.Save(SaveDataType.MainMenuSaveData);
        Instance.SaveToServer();
        onCurrencyChanged();
        Debuger.Log(LOGID.Old, saveDatabase.InGameSave.Player.coins + "累计的金币");
        AchievementsDataManager.singleton.CheckAchievements(14, (int)SettingCoin);

        // The mission coin tally grows only while the current mission's game condition is 14.
        // Otherwise it resets to 0, so a tally does not carry over from an unrelated mission.
        if (MissionsDataManager.singleton.currentMission != null 
            && MissionsDataManager.singleton.currentMission.GameCondition == 14)
        {
            MissionsDataManager.singleton.coinsObtainedOut += amount;
        }
        else
        {
            MissionsDataManager.singleton.coinsObtainedOut = 0;
        }
        GameConditionController.singleton.OnCoinsAdded();
    }

    public void AddDiamonds(int amount)
    {
        // Works like AddCoins, except that SettingDiamonds is only incremented and never raised to
        // match the balance, so it sums the amounts passed here.
        SettingDiamonds += amount;
        saveDatabase.InGameSave.Player.diamonds += amount;
        Instance.Save(SaveDataType.MainMenuSaveData);
        Instance.SaveToServer();
        Debuger.Log(LOGID.Old, SettingDiamonds + "累计的钻石");
        Debuger.Log(LOGID.Old, saveDatabase.InGameSave.Player.diamonds + "累计的钻石");
        onCurrencyChanged();
        AchievementsDataManager.singleton.CheckAchievements(41, (int)SettingDiamonds);
    }


    public void ReduceDiamonds(int amount)
    {
        // Subtracts the amount as given and notifies listeners. The same amount is added to the
        // spent total in the PVE save, which feeds the achievement check. Nothing is saved here.
        saveDatabase.InGameSave.Player.diamonds -= amount;
        onCurrencyChanged();
        SaveDataManager.singleton.PVESave.gemsSpended += amount;
        AchievementsDataManager.singleton.CheckAchievements(40, SaveDataManager.singleton.PVESave.gemsSpended);
    }

    public void ReduceCoins(int amount)
    {
        // Mirrors ReduceDiamonds for coins, with its own spent counter in the PVE save.
        saveDatabase.InGameSave.Player.coins -= amount;
        onCurrencyChanged();
        SaveDataManager.singleton.PVESave.coinsSpended += amount;
        AchievementsDataManager.singleton.CheckAchievements(39, SaveDataManager.singleton.PVESave.coinsSpended);
    }

    public void ChangeNotSavedCoin(int amount)
    {
        Logger.LogError("change not saved coin " + saveDatabase.InGameSave.Player.notSavedCoin + "  " + amount);
        // notSavedCoin also grows in CoinCollected and DailyCoinCollected, and it is cleared only
        // by ResetNotSavedCoin.
        saveDatabase.InGameSave.Player.notSavedCoin += amount;
    }

    public void ResetNotSavedCoin()
    {
        saveDatabase.InGameSave.Player.notSavedCoin = 0;
        // Zeroes the counter and writes the in-game save at once without a backup, so the reset
        // survives a restart.
        saveDatabase.Save(SaveDataType.InGameSaveData, false);
        Logger.LogError("reset not saved coin " + saveDatabase.InGameSave.Player.notSavedCoin);
    }

    public int GetNotSavedCoin()
    {
        Logger.LogError("get not saved coin " + saveDatabase.InGameSave.Player.notSavedCoin);
        return saveDatabase.InGameSave.Player.notSavedCoin;
    }

    public bool IsLevelUnlcokked(int levelPack, int levelNumber)
    {

        // A level counts as unlocked when the level before it is finished; see Is100Percent.
        bool result = Is100Percent(levelPack, levelNumber);

        return result;
    }

    public bool Is100Percent(int levelPack, int levelNumber)
    {
        // Level 0 of pack 0 has no predecessor and is always open.
        if (levelPack == 0 && levelNumber == 0)
        {
            return true;
        }

        // Inside a pack, level n needs level n-1 finished. Level 0 of pack p needs the last level
        // of pack p-1. For example, if pack 1 has 12 levels, pack 2 level 0 checks pack 1 level
        // 11.
        if (levelNumber > 0)
        {
            GameSaveData.LevelProgressSave prevLevel = GetLevelProgress(levelPack, levelNumber - 1);

            return prevLevel.finished;
        }
        else
        {
            //每关前一关都是上一个包的最后一关
            int prevPrevnumber = PrefabDatabase.Instance.levelPacks[levelPack - 1].levelResources.Length - 1;
            var prevLevel = GetLevelProgress(levelPack - 1, prevPrevnumber);

            return prevLevel.finished;
        }


    }

    public void GetLastPlayedStage(out int pack, out int level)
    {
        pack = saveDatabase.InGameSave.Player.lastPlayedPack;
        level = saveDatabase.InGameSave.Player.lastPlayedLevel;

        Logger.LogError("last played " + pack + "  " + level);
    }

    public void SetLastPlayedStage(int pack, int level)
    {
        saveDatabase.InGameSave.Player.lastPlayedPack = pack;
        saveDatabase.InGameSave.Player.lastPlayedLevel = level;
    }

    /// <summary>
    /// The index is encoded as pack * 10000 + level, the way GameEnded writes it; for example, pack
    /// 2 level 5 is 20005.
    /// </summary>
    public int GetUnlockedLevelIndex()
    {
        return saveDatabase.InGameSave.Player.unlockedLevelIndex;
    }

    public void SetUnlockedLevelIndex(int index)
    {
        saveDatabase.InGameSave.Player.unlockedLevelIndex = index;
    }

    public void IncrementNumberOfTries(int levelPackNumber, int levelNumber)
    {
        // Negative pack or level numbers are ignored and never looked up.
        if (levelPackNumber < 0 || levelNumber < 0)
        {
            return;
        }

        GameSaveData.LevelProgressSave levelProgress = saveDatabase.InGameSave.GetProgressForLevel(levelPackNumber, levelNumber);
        levelProgress.tries++;
    }

    public void IncrementDailyTries()
    {
        // Counts both the tries on the current daily run, which ClearDailyChallengeProgress resets
        // by replacing the progress record, and an all-time total that that method leaves alone.
        saveDatabase.InGameSave.DailyChallenge.progress.tries++;
        saveDatabase.InGameSave.DailyChallenge.totalTries++;
    }

    public GameSaveData.TutorialProgressSave GetTutorialProgress(int tutorialSection)
    {
        return saveDatabase.InGameSave.GetTutorialProgress(tutorialSection);
    }

    public void IncrementTutorialTries(int tutorialSeciton)
    {
        GameSaveData.TutorialProgressSave tutorialProgress = saveDatabase.InGameSave.GetTutorialProgress(tutorialSeciton);

        tutorialProgress.tries++;
    }

    public void SetTutorialSection(int section)
    {
        // Plain stored section number; separate from the per-section progress records that
        // GetCurrentTutorialSection scans.
        saveDatabase.InGameSave.Player.tutorialSection = section;
    }

    public int GetTutorialSection()
    {
        return saveDatabase.InGameSave.Player.tutorialSection;
    }

    public void GameEnded(int levelPackNumber, int levelNumber, PlayStats playStats, bool success)
    {
        // Negative indices skip all bookkeeping, including analytics, rewards and unlocks.
        if (levelPackNumber < 0 || levelNumber < 0)
        {
            return;
        }
        // In the tutorial, only a win in section 4 counts as success; wins in other sections are
        // treated as failures for the rest of this method. A counted win marks tutorial key 0
        // completed and pushes to the server.
        if (GameController.Instance.IsTutorial)
        {
            success = GameController.Instance.tutorialController.tutorialSection == 4 ? success : false;
            if (success)
            {
                Instance.RegisterTutorialCompleted(0, true);
            }
        }
        GameSaveData.LevelProgressSave levelProgress = saveDatabase.InGameSave.GetProgressForLevel(levelPackNumber, levelNumber);
        // Fewer beats is better. A successful run with fewer beats than the stored record replaces
        // it. The run is flagged as a record time only if the level was already finished, because
        // finished is set later in this method, so a first clear stores the beat count without the
        // flag.
        if (levelProgress.recordRunNumberOfBeats > playStats.numOfBeats)
        {
            if (success)
            {
                levelProgress.recordRunNumberOfBeats = playStats.numOfBeats;
                if (levelProgress.finished)
                {
                    playStats.wasRecordTime = true;
                }
            }
        }
        if (success)
        {
            // Reported on every successful clear, with the level encoded as pack * 10000 + level;
            // for example, pack 3 level 7 gives 30007.
            Dictionary<string, string> parameter = new Dictionary<string, string>();
            parameter["PVE_Level"] = (levelPackNumber*10000+levelNumber).ToString();
            GameManager.singleton.ToggleUMengEvent("regular_PVE_Pass", parameter);
        }
        // Counts coin pickups in the level that are not yet in this level's picked-up set.
        // allCoinsCollected is recomputed on every end, win or loss, so it follows the current
        // contents of the set.
        LinkedList<TileData> coinPickups = GameController.Instance.levelController.level.LevelData.ListPickups(PickupType.Coin);
        int numberOfCoinPickupsUnpickedUp = coinPickups.Count;

        foreach (TileData coinPickup in coinPickups)
        {
            if (levelProgress.pickedUpCoins.Contains(new GameSaveData.PositionForSave(coinPickup.position)))
            {
                numberOfCoinPickupsUnpickedUp--;
            }
        }

        if (numberOfCoinPickupsUnpickedUp <= 0)
        {
            levelProgress.allCoinsCollected = true;
        }
        else
        {
            levelProgress.allCoinsCollected = false;
        }

        if (success)
        {
            // Collected points only ever rise, and only on success.
            if (levelProgress.pointsCollected < playStats.NumberOfPointsCollected)
            {
                levelProgress.pointsCollected = playStats.NumberOfPointsCollected;
            }

            Debuger.Log(LOGID.Old, PrefabDatabase.Instance.musicList.Count + "Current Legth Awake KLP");
            // Clearing the last level of a pack grants every music entry whose unlock rule is
            // completing this pack and that is not yet owned. Only the first such entry becomes
            // the selected track.
            if (PrefabDatabase.Instance.IsLastLevelOfPack(levelPackNumber, levelNumber))
            {
                bool musicSelected = false;
                Debuger.Log(LOGID.Old, PrefabDatabase.Instance.musicList.Count + "Current Legth Awake KLP");
                foreach (PrefabDatabase.MusicPrefabEntry musicEntry in PrefabDatabase.Instance.musicList)
                {
                    if (musicEntry.unlock == PrefabDatabase.MusicUnlock.LevelPackCompleteion
                        && musicEntry.unlockedByPack == levelPackNumber
                        && !Instance.HasMusic(musicEntry.musicType))
                    {
                        Instance.AddOwnedMusic(musicEntry.musicType);
                        if (!musicSelected)
                        {
                            instance.SetSelectedMusic(musicEntry.musicType);
                            musicSelected = true;
                        }
                    }
                }
            }
        }


        // Best progress is kept even on failure; beating it sets wasRecord on the stats object
        // passed back to the caller.
        if (playStats.progress > levelProgress.percent)
        {
            levelProgress.percent = playStats.progress;
            playStats.wasRecord = true;
        }

        // Unlock and first-clear handling runs only while the level is unfinished, so it happens
        // at most once per level.
        if (!levelProgress.finished)
        {
            bool nextLevelWasAlreadyUnlocked = false;
            // Whether the next level was already open is read before finished changes. The last
            // level of a pack leads to level 0 of the next pack.
            if (levelNumber < PrefabDatabase.Instance.levelPacks[levelPackNumber].levelResources.Length - 1)
            {
                nextLevelWasAlreadyUnlocked = Instance.IsLevelUnlcokked(levelPackNumber, levelNumber + 1);
            }
            else
            {
                nextLevelWasAlreadyUnlocked = Instance.IsLevelUnlcokked(levelPackNumber + 1, 0);
            }

            // On failure this stores false again, so the level stays unfinished and this block
            // runs on the next attempt.
            levelProgress.finished = success;

            if (success)
            {
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter["PVE_Level"] = (levelPackNumber * 10000 + levelNumber).ToString();
                GameManager.singleton.ToggleUMengEvent("PVE_lvPass", parameter);

                var install = SaveManager.Instance.GetStatsCount("Create_Account_Timestamp");

                var now = GameManager.singleton.GetTimestamp();

                var days = GameManager.singleton.GetDays(now, install);

                // Days since install pick an extra first-clear event: one below 1 day, another
                // from 1 to under 2 days, none after that.
                if (days < 1)
                {
                    GameManager.singleton.ToggleUMengEvent("PVE_lvPass_firstday", parameter);
                }

                else if (days < 2)
                {
                    GameManager.singleton.ToggleUMengEvent("PVE_lvPass_scndtday", parameter);
                }
                GameSaveData.LevelProgressSave nextLevelProgress;
                int nextLevelPackNumber;
                int nextLevelNumber;
                // The same next-level choice as above: the next index in this pack, or level 0 of
                // the following pack.
                if (levelNumber < PrefabDatabase.Instance.levelPacks[levelPackNumber].levelResources.Length - 1)
                {
                    nextLevelProgress = GetLevelProgress(levelPackNumber, levelNumber + 1);
                    nextLevelPackNumber = levelPackNumber;
                    nextLevelNumber = levelNumber + 1;
                }
                else
                {
                    nextLevelProgress = GetLevelProgress(levelPackNumber + 1, 0);
                    nextLevelPackNumber = levelPackNumber + 1;
                    nextLevelNumber = 0;
                }
                // The next level becomes the last-played stage, so GetLastPlayedStage now returns
                // it.
                saveDatabase.InGameSave.Player.lastPlayedLevel = nextLevelNumber;
                saveDatabase.InGameSave.Player.lastPlayedPack = nextLevelPackNumber;

                nextLevelProgress.unlockedAndNotShown = true;
                // The furthest-unlocked index moves only when the next level was not already open,
                // so clearing an older unfinished level whose successor is open leaves it alone.
                // For example, finishing pack 1's last level sets it to 20000.
                if (!nextLevelWasAlreadyUnlocked)
                {
                    saveDatabase.InGameSave.Player.unlockedLevelIndex = nextLevelPackNumber * 10000 + nextLevelNumber;
                }
                // Saves locally, reports the unlocked index to the game server, then pushes the
                // save to the server.
                SaveManager.Instance.Save(SaveDataType.InGameSaveData);
                GameNetManager.singleton.SendPVEStage((uint)saveDatabase.InGameSave.Player.unlockedLevelIndex);
                saveDatabase.SaveToServer();
            }
        }
    }

    public void DailyChallengeEnded(PlayStats playStats, bool success)
    {
        if (success)
        {
            
            Debuger.Log(LOGID.Old, "DailyChallengeEnded");
            // The win streak grows at most once per day. Only when at least one day has passed
            // since the last recorded win are the win time refreshed, the streak incremented and
            // the server updated.
            if (DailyTimeController.Instance.DaysSincePreviousTime(saveDatabase.InGameSave.DailyChallenge.lastWinTime) > 0)
            {
                saveDatabase.InGameSave.DailyChallenge.lastWinTime = DailyTimeController.Instance.GetNowBinary();
                saveDatabase.InGameSave.DailyChallenge.winStreak++;
                saveDatabase.SaveToServer();
            }
        }

        // Runs after a win or a loss, so a day rollover noticed here resets the daily run.
        ClearOldDailyChallengeProgress();
    }

    public void ClearOldDailyChallengeProgress()
    {
        // Without a prepared time source the day difference cannot be computed, so nothing is
        // cleared.
        if (!DailyTimeController.Instance.prepared)
        {
            Debuger.Log(LOGID.Old, "ClearOldDailyChallengeProgress no prepared");
            return;
        }
        // Compares with the last launch time, so this must run before RegisterGameLaunch stores
        // the current time; the other order gives a difference of 0 and skips the reset.
        int diff = DailyTimeController.Instance.DaysSincePreviousTime(Instance.GetLastGameLaunchTime());
        Debuger.Log(LOGID.Old, "ClearOldDailyChallengeProgress Days Since Previous Launch: " + diff);
        Logger.Log("Days Since Previous Launch: " + diff);
        // A launch on any later day than the last recorded launch wipes the daily run.
        if (diff >= 1)
        {
            Instance.ClearDailyChallengeProgress();
        }
    }

    public void CoinCollected(int levelPackNumber, int levelNumber, Position position)
    {
        if (levelPackNumber < 0 || levelNumber < 0)
        {
            return;
        }

        // Records the coin's position so it stays collected for this level. The balance and
        // notSavedCoin grow by the current multiplier rather than by 1. No currency event is
        // raised and nothing is saved here, unlike DailyCoinCollected.
        GameSaveData.LevelProgressSave levelProgress = saveDatabase.InGameSave.GetProgressForLevel(levelPackNumber, levelNumber);
        levelProgress.pickedUpCoins.Add(new GameSaveData.PositionForSave(position));
        saveDatabase.InGameSave.Player.coins += SpellsAndEffectsManager.instance.coinTotalMultiply;
        saveDatabase.InGameSave.Player.notSavedCoin += SpellsAndEffectsManager.instance.coinTotalMultiply;
    }

    public bool IsCoinCollected(int levelPackNumber, int levelNumber, Position position)
    {
        GameSaveData.LevelProgressSave levelProgress = saveDatabase.InGameSave.GetProgressForLevel(levelPackNumber, levelNumber);
        return levelProgress.pickedUpCoins.Contains(new GameSaveData.PositionForSave(position));
    }

    public void DailyCoinCollected(Position position)
    {
        // Credits coins like CoinCollected, also adds to the per-day counter that
        // ClearDailyChallengeProgress resets, and then notifies currency listeners.
        GameSaveData.LevelProgressSave dailyProgress = saveDatabase.InGameSave.DailyChallenge.progress;

        dailyProgress.pickedUpCoins.Add(new GameSaveData.PositionForSave(position));
        saveDatabase.InGameSave.Player.coins += SpellsAndEffectsManager.instance.coinTotalMultiply;
        saveDatabase.InGameSave.Player.notSavedCoin += SpellsAndEffectsManager.instance.coinTotalMultiply;

        saveDatabase.InGameSave.DailyChallenge.collectedCoinsOnThisDay += SpellsAndEffectsManager.instance.coinTotalMultiply;

        onCurrencyChanged();
    }
    public int TutorialAddedCharacter { get { return saveDatabase.InGameSave.Player.tutorialAddedCharacter; }
        set  { saveDatabase.InGameSave.Player.tutorialAddedCharacter = value;}}
    public bool IsDailyCoinCollected(Position position)
    {
        GameSaveData.LevelProgressSave dailyProgress = saveDatabase.InGameSave.DailyChallenge.progress;

        return dailyProgress.pickedUpCoins.Contains(new GameSaveData.PositionForSave(position));
    }

    public int GetDailyChallengeCollectedCoinsThisDay()
    {
        return saveDatabase.InGameSave.DailyChallenge.collectedCoinsOnThisDay;
    }

    public int GetDailyChallengeCollectedCoinsCount()
    {
        // Counts recorded pickup positions rather than coins credited;
        // GetDailyChallengeCollectedCoinsThisDay holds the multiplied sum.
        return saveDatabase.InGameSave.DailyChallenge.progress.pickedUpCoins.Count;
    }

    public void RegisterGameLaunch(long time)
    {
        // Skipped while the time source is not prepared, so lastLaunchTime keeps its old value.
        if (!DailyTimeController.Instance.prepared)
        {
            Debuger.Log(LOGID.Old, "RegisterGameLaunch no prepared");
            return;
        }
        
        saveDatabase.InGameSave.DailyChallenge.lastLaunchTime = time;

        Instance.Save(SaveDataType.InGameSaveData);
    }

    public long GetLastGameLaunchTime()
    {
        return saveDatabase.InGameSave.DailyChallenge.lastLaunchTime;
    }

    public void ClearDailyChallengeProgress()
    {
        // Replaces the daily run with a fresh record, clears percent, difficulty and daily coins,
        // and reopens the once-per-day completion latch used by
        // IncrementDailyChallengeCompletions.
        saveDatabase.InGameSave.DailyChallenge.progress = new GameSaveData.LevelProgressSave();
        saveDatabase.InGameSave.DailyChallenge.percent = 0;
        saveDatabase.InGameSave.DailyChallenge.difficulty = DailyChallengeDifficulty.Unselected;
        saveDatabase.InGameSave.DailyChallenge.itsANewDay = true;
        saveDatabase.InGameSave.DailyChallenge.collectedCoinsOnThisDay = 0;
        Debuger.Log(LOGID.Old, "ClearDailyChallengeProgress");
        int diff = DailyTimeController.Instance.DaysSincePreviousTime(saveDatabase.InGameSave.DailyChallenge.lastWinTime);

        // The streak is zeroed only when more than one day has passed since the last win. For
        // example, a win one day ago (diff 1) keeps it, and a win two days ago (diff 2) clears it.
        if (diff > 1)
        {
            saveDatabase.InGameSave.DailyChallenge.winStreak = 0;
        }
    }



    public void BallKilledOnDaily(DailyChallengeDifficulty difficulty, Position position, int percent)
    {
        // Only a death further along than the previous furthest death counts, compared by position
        // index, so dying again at or before that point adds nothing to the score.
        if (saveDatabase.InGameSave.DailyChallenge.progress.lastDeathPosition.index < position.index)
        {
            //撞死或者被死死
            int delta = Mathf.Abs(percent - saveDatabase.InGameSave.DailyChallenge.percent);
            // The score grows by the change in percent since the last counted death. For example,
            // a previous 40 and a current 65 add 25 to this difficulty's total.
            saveDatabase.InGameSave.GetDailyChallangeRecordForDifficulty(difficulty).totalScore += delta;
            saveDatabase.InGameSave.DailyChallenge.percent = percent;
            saveDatabase.InGameSave.DailyChallenge.progress.lastDeathPosition = new GameSaveData.PositionForSave(position);
            //记录每个车道死亡位置
            int index = 0;
            // Updates the lane entry at key 0 only when that key exists and this death lies
            // further along; a missing key is not added.
            Dictionary<int, Position> recordsPerLane = GetDailyChallengeProgress().recordsPerLane;
            if (recordsPerLane!=null&&recordsPerLane.ContainsKey(index))
            {
                if (recordsPerLane[index].index < position.index)
                {
                    recordsPerLane[index] = position;
                }
            }
            // Reaching 100 percent counts a completion, still subject to the once-per-day latch.
            if (percent >= 100)
            {
                IncrementDailyChallengeCompletions(difficulty);
            }
            Logger.Log("Daily Challenge score increment: " + delta + " total: " + saveDatabase.InGameSave.GetDailyChallangeRecordForDifficulty(difficulty).totalScore, Color.yellow);
        }
    }

    public void BallKilled(int levelPackNumber, int levelNumber, Position position)
    {
        GameSaveData.LevelProgressSave levelProgress = saveDatabase.InGameSave.GetProgressForLevel(levelPackNumber, levelNumber);
        // Unlike the daily version, the last death position is overwritten on every death, even
        // one earlier than before.
        levelProgress.lastDeathPosition = new GameSaveData.PositionForSave(position);
        //记录每个车道死亡位置
        int index = 0;
        Dictionary<int, Position> recordsPerLane = GetLevelProgress(levelPackNumber, levelNumber).recordsPerLane;

        if (recordsPerLane!=null&&recordsPerLane.ContainsKey(index))
        {
            if (recordsPerLane[index].index < position.index)
            {
                recordsPerLane[index] = position;
            }
        }
    }

    public void ResetAllProgress()
    {
        // Delegates to the database's CreateEmptySaveOnDisk, the same call that ResetSave makes.
        saveDatabase.CreateEmptySaveOnDisk();
    }

    public void ChangeLanguage(string languageCode)
    {
        // Stores the code without saving.
        saveDatabase.OptionsSave.Settings.language = languageCode;
    }

    public string GetLanguageCode(string defaultLanguage = "en")
    {
        // An empty stored code falls back to defaultLanguage, which is "en" unless the caller
        // passes another.
        if (saveDatabase.OptionsSave.Settings.language == string.Empty)
        {
            return defaultLanguage;
        }

        return saveDatabase.OptionsSave.Settings.language;
    }

    public bool IsTutorialCompleted()
    {
        // Global tutorial flag, separate from the per-key flags kept in tutorialChecker.
        return saveDatabase.InGameSave.Player.tutorialCompleted;
    }

    public void RegisterTutorialCompleted()
    {
        saveDatabase.InGameSave.Player.tutorialCompleted = true;
    }

    public bool IsTutorialCompleted(int key)
    {
        bool isCompleted = false;

        // Keys that were never registered count as not completed.
        if (saveDatabase.InGameSave.Player.tutorialChecker.TryGetValue(key, out isCompleted))
        {
            return isCompleted;
        }

        return false;
    }

    /// <summary>
    /// The uint overload casts to int and shares the same dictionary.
    /// </summary>
    public void RegisterTutorialCompleted(uint key, bool completed = true) { RegisterTutorialCompleted((int)key, completed); }

    public void RegisterTutorialCompleted(int key, bool completed = true)
    {
        // Overwrites any earlier value for the key and pushes the save to the server.
        saveDatabase.InGameSave.Player.tutorialChecker[key] = completed;
        saveDatabase.SaveToServer();
    }

    public bool IsStatsSaved(string key)
    {
        int result = 0;
        // A stat counts as saved only when its stored value is above zero, so StatsSave(key, 0)
        // makes it read as unsaved.
        return saveDatabase.InGameSave.Player.umengStatChecker.TryGetValue(key, out result) && result > 0;
    }

    public int GetStatsCount(string key)
    {
        int result = 0;

        // Missing keys give 0. The account-creation timestamp used by the analytics code above is
        // read through this method, so it is kept as an int.
        if (saveDatabase.InGameSave.Player.umengStatChecker.TryGetValue(key, out result))
        {
            return result;
        }

        return 0;
    }

    public void StatsSave(string key, int value = 1)
    {
        // Overwrites the value and does not add to it, so repeated calls do not accumulate.
        saveDatabase.InGameSave.Player.umengStatChecker[key] = value;
    }

    public int GetCurrentTutorialSection(int firstSection, int lastSection)
    {
        int i = firstSection;
        
        // Returns the first section in the range whose tutorial is not finished, or lastSection +
        // 1 when all are finished. For example, range 1 to 4 with 1 and 2 finished gives 3. An
        // empty range (first greater than last) returns firstSection.
        for (; i <= lastSection; i++)
        {
            if (!saveDatabase.InGameSave.GetTutorialProgress(i).finished)
            {
                break;
            }
        }

        return i;
    }

    public CharacterId GetUsedCharacter()
    {
        return saveDatabase.InGameSave.Player.selectedCharacter;
    }

    public void SetUsedCharacter(CharacterId character)
    {
        saveDatabase.InGameSave.Player.selectedCharacter = character;
    }

    public void UnNewCharacter(CharacterId character)
    {
        // Clears the new badge on every matching entry and then saves the main-menu data; the hat
        // and hand versions below do not save.
        foreach (var ownedCharacter in saveDatabase.MainMenuSave.OwnedCharacters)
        {
            if (ownedCharacter.character == character)
            {
                ownedCharacter.isNew = false;
            }
        }

        instance.Save(SaveDataType.MainMenuSaveData);
    }

    public void UnNewHat(HatId hat)
    {
        foreach (var ownedhat in saveDatabase.MainMenuSave.OwnedHats)
        {
            if (ownedhat.hatId == hat)
            {
                ownedhat.isNew = false;
            }
        }
    }

    public void UnNewHand(HandId hand)
    {
        foreach (var ownedhand in saveDatabase.MainMenuSave.OwnedHands)
        {
            if (ownedhand.handId == hand)
            {
                ownedhand.isNew = false;
            }
        }
    }

    public bool HasOwnedCharacter(CharacterId character)
    {
        // Classic counts as owned even when the list has no entry for it.
        if (character == CharacterId.Classic)
        {
            return true;
        }

        foreach (var ownedCharacter in saveDatabase.MainMenuSave.OwnedCharacters)
        {
            if (ownedCharacter.character == character)
            {
                return true;
            }
        }

        return false;
    }

    public bool HasOwnedHat(HatId hat)
    {
        // None means no hat and always counts as owned; the hand check uses the same rule with
        // HandId.None.
        if (hat == HatId.None)
        {
            return true;
        }

        foreach (var oHat in saveDatabase.MainMenuSave.OwnedHats)
        {
            if (oHat.hatId == hat)
            {
                return true;
            }
        }

        return false;
    }

    public bool HasOwnedHand(HandId hand)
    {
        if (hand == HandId.None)
        {
            return true;
        }

        foreach (var oHand in saveDatabase.MainMenuSave.OwnedHands)
        {
            if (oHand.handId == hand)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsNewCharacter(CharacterId character)
    {
        // Default items never show as new.
        if (character == CharacterId.Classic)
        {
            return false;
        }

        foreach (var ownedCharacter in saveDatabase.MainMenuSave.OwnedCharacters)
        {
            if (ownedCharacter.character == character)
            {
                return ownedCharacter.isNew;
            }
        }

        return false;
    }

    public bool IsNewHat(HatId hat)
    {
        if (hat == HatId.None)
        {
            return false;
        }

        foreach (var oHat in saveDatabase.MainMenuSave.OwnedHats)
        {
            if (oHat.hatId == hat)
            {
                return oHat.isNew;
            }
        }

        return false;
    }

    public bool IsNewHand(HandId hand)
    {
        if (hand == HandId.None)
        {
            return false;
        }

        foreach (var oHand in saveDatabase.MainMenuSave.OwnedHands)
        {
            if (oHand.handId == hand)
            {
                return oHand.isNew;
            }
        }

        return false;
    }

    public void AddOwnedCharacter(CharacterId character)
    {
        // Owned characters, including Classic, are ignored. Otherwise the entry is appended,
        // saved, the achievement check re-run with the new count, and a character alert raised.
        if (!HasOwnedCharacter(character))
        {
            GameSaveData.CharacterSave ownedCharacter = new GameSaveData.CharacterSave(character);
            saveDatabase.MainMenuSave.OwnedCharacters.Add(ownedCharacter);
            SaveManager.Instance.Save(SaveDataType.MainMenuSaveData);
            AchievementsDataManager.singleton.CheckAchievements(21, OwnedCharactersCount);
            CharactersDataManager.singleton.AddCharacterAlert(true);
        }
    }

    public bool HasNewCharacter()
    {
        foreach (var ownedCharacter in saveDatabase.MainMenuSave.OwnedCharacters)
        {
            // Classic entries are skipped, which matches IsNewCharacter.
            if (ownedCharacter.character == CharacterId.Classic)
            {
                continue;
            }

            if (ownedCharacter.isNew)
            {
                Logger.LogError(" has new character : " + ownedCharacter.character);
                return true;
            }
        }

        return false;
    }

    public bool HasNewHat()
    {
        foreach (var oHat in saveDatabase.MainMenuSave.OwnedHats)
        {
            if (oHat.hatId == HatId.None)
            {
                continue;
            }

            if (oHat.isNew)
            {
                return true;
            }
        }

        return false;
    }

    public bool HasNewHand()
    {
        foreach (var oHand in saveDatabase.MainMenuSave.OwnedHands)
        {
            if (oHand.handId == HandId.None)
            {
                continue;
            }

            if (oHand.isNew)
            {
                return true;
            }
        }

        return false;
    }

    public bool HasNewHatOrHand()
    {
        return HasNewHat() || HasNewHand();
    }

    public bool HasNewCharacterOrHatOrHand()
    {
        // Each check runs twice, once for the log line and once for the result.
        Logger.LogError("has new character " + HasNewCharacter() +"  " +HasNewHand() + "   " + HasNewHat());
        return HasNewCharacter() || HasNewHatOrHand();
    }
    public List<CharacterId> GetAllOwnedCharacters()
    {
        List<CharacterId> ownedCharacters = new List<CharacterId>();

        foreach (var ownedCharacter in saveDatabase.MainMenuSave.OwnedCharacters)
        {
            ownedCharacters.Add(ownedCharacter.character);
        }

        return ownedCharacters;
    }

    public GameSaveData.CharacterSave GetCharacter(CharacterId characterId)
    {
        // Returns the stored entry for an owned character, so callers can change it in place.
        foreach (var ownedCharacter in saveDatabase.MainMenuSave.OwnedCharacters)
        {
            if (ownedCharacter.character == characterId)
            {
                return ownedCharacter;
            }
        }

        // For an id that is not owned, returns a new entry built from the selected character that
        // is not added to the list, so changes to it are not kept.
        GameSaveData.CharacterSave cSave = new GameSaveData.CharacterSave(SaveManager.Instance.GetUsedCharacter());
        SetUsedCharacter(SaveManager.Instance.GetUsedCharacter());

        return cSave;
    }

    /// <summary>
    /// The same check as HasOwnedHat; the HandId overload further down covers hands.
    /// </summary>
    public bool HasOwnedAccesory(HatId hat)
    {
        if (hat == HatId.None)
        {
            return true;
        }

        foreach (var oHat in saveDatabase.MainMenuSave.OwnedHats)
        {
            if (oHat.hatId == hat)
            {
                return true;
            }
        }

        return false;
    }

    public void AddOwnedAccesory(HatId hat)
    {
        // Ignored when already owned, which includes None. Otherwise the hat is appended, the
        // main-menu data saved and the achievement check re-run with OwnedAccessoriesCount.
        if (!HasOwnedAccesory(hat))
        {
            GameSaveData.Hat ownedHat = new GameSaveData.Hat(hat);
            saveDatabase.MainMenuSave.OwnedHats.Add(ownedHat);
            SaveManager.Instance.Save(SaveDataType.MainMenuSaveData);
            Logger.Log("Hat added to ownedHats: " + hat.ToString());
            AchievementsDataManager.singleton.CheckAchievements(22, OwnedAccessoriesCount);
        }
    }
    public void RemoveOwnedAccesory(HatId hat)
    {
        if (HasOwnedAccesory(hat))
        {
            Debuger.Log(LOGID.Old, saveDatabase.MainMenuSave.OwnedHats.Count+"添加的");
            GameSaveData.Hat ownedHat = new GameSaveData.Hat(hat);
            // List.Remove matches with the element's Equals, so whether a stored entry goes
            // depends on how Hat compares; at most the first match is removed.
            saveDatabase.MainMenuSave.ownedHats.Remove(ownedHat);
            SaveManager.Instance.Save(SaveDataType.MainMenuSaveData);
            Logger.Log("Hat added to ownedHats: " + hat.ToString());
            Debuger.Log(LOGID.Old, saveDatabase.MainMenuSave.OwnedHats.Count + "添加的");
            AchievementsDataManager.singleton.CheckAchievements(22, OwnedAccessoriesCount);
        }


    }

    public void AddAccesoryToCharacter(HatId hat, CharacterId character)
    {
        // Both the accessory and the character must be owned, otherwise it logs and returns. The
        // hat is set on the stored entry that GetCharacter returns, and nothing is saved here.
        if (!HasOwnedAccesory(hat))
        {
            Logger.Log("You don't own this accesory: " + hat);

            return;
        }

        if (!HasOwnedCharacter(character))
        {
            Logger.Log("You don't own this character: " + character);

            return;
        }

        Logger.Log("Hat: " + hat + " added to character: " + character);
        GetCharacter(character).hatAccesory = new GameSaveData.Hat(hat);
    }

    public List<HatId> GetAllOwnedHatAccesories()
    {
        List<HatId> ownedHats = new List<HatId>();

        foreach (var oHat in saveDatabase.MainMenuSave.OwnedHats)
        {
            ownedHats.Add(oHat.hatId);
        }

        return ownedHats;
    }

    public GameSaveData.Hat GetAccessory(HatId id)
    {
        foreach (var oHat in saveDatabase.MainMenuSave.OwnedHats)
        {
            if (oHat.hatId == id)
            {
                return oHat;
            }
        }

        // An id that is not owned yields a new Hat for None instead of null, so callers need no
        // null check.
        GameSaveData.Hat cSave = new GameSaveData.Hat(HatId.None);

        return cSave;
    }
    /// <summary>
    /// The hand members mirror the hat members above, with HandId.None always owned.
    /// </summary>
    public bool HasOwnedAccesory(HandId hand)
    {
        if (hand == HandId.None)
        {
            return true;
        }

        foreach (var oHand in saveDatabase.MainMenuSave.OwnedHands)
        {
            if (oHand.handId == hand)
            {
                return true;
            }
        }

        return false;
    }

    public void AddOwnedAccesory(HandId hand)
    {
        if (!HasOwnedAccesory(hand))
        {
            GameSaveData.Hand ownedHand = new GameSaveData.Hand(hand);
            saveDatabase.MainMenuSave.OwnedHands.Add(ownedHand);
            SaveManager.Instance.Save(SaveDataType.MainMenuSaveData);
            Logger.Log("Hand added to ownedHands: " + hand.ToString());
            AchievementsDataManager.singleton.CheckAchievements(22, OwnedAccessoriesCount);
        }
    }

    public void RemoveOwnedAccesory(HandId hand)
    {
        if (HasOwnedAccesory(hand))
        {
            GameSaveData.Hand ownedHand = new GameSaveData.Hand(hand);
            // The same Equals-based removal as for hats.
            saveDatabase.MainMenuSave.OwnedHands.Remove(ownedHand);
            SaveManager.Instance.Save(SaveDataType.MainMenuSaveData);
            Logger.Log("Hand added to ownedHands: " + hand.ToString());
            AchievementsDataManager.singleton.CheckAchievements(22, OwnedAccessoriesCount);
        }
    }

    public void AddAccesoryToCharacter(HandId hand, CharacterId character)
    {
        if (!HasOwnedAccesory(hand))
        {
            Logger.Log("You don't own this accesory: " + hand);

            return;
        }

        if (!HasOwnedCharacter(character))
        {
            Logger.Log("You don't own this character: " + character);

            return;
        }

        Logger.Log("Hand: " + hand + " added to character: " + character);
        GetCharacter(character).handAccesory = new GameSaveData.Hand(hand);
    }

    public List<HandId> GetAllOwnedHandAccesories()
    {
        List<HandId> ownedHands = new List<HandId>();

        foreach (var oHand in saveDatabase.MainMenuSave.OwnedHands)
        {
            ownedHands.Add(oHand.handId);
        }

        return ownedHands;
    }

    public GameSaveData.Hand GetAccessory(HandId id)
    {
        foreach (var oHand in saveDatabase.MainMenuSave.OwnedHands)
        {
            if (oHand.handId == id)
            {
                return oHand;
            }
        }

        // An id that is not owned yields a Hand for None instead of null.
        GameSaveData.Hand cSave = new GameSaveData.Hand(HandId.None);

        return cSave;
    }


    public List<MusicType> GetOwnedMusicList()
    {
        List<MusicType> ownedMusic = new List<MusicType>();

        foreach (var oMusicSave in saveDatabase.MainMenuSave.OwnedMusicList)
        {
            ownedMusic.Add(oMusicSave.type);
        }

        return ownedMusic;
    }

    public void AddOwnedMusic(MusicType type)
    {
        // Appends without a duplicate check (GameEnded checks HasMusic first) and raises the
        // new-music flag; nothing is saved here.
        saveDatabase.MainMenuSave.OwnedMusicList.Add(new GameSaveData.MusicSave(type));
        SetNewMusicAvailable(true);
    }

    public bool IsNewMusicAvailable()
    {
        return saveDatabase.MainMenuSave.newMusicAvailable;
    }

    public void SetNewMusicAvailable(bool value)
    {
        saveDatabase.MainMenuSave.newMusicAvailable = value;
    }

    public bool HasMusic(MusicType type)
    {
        foreach (var ownedMusic in saveDatabase.MainMenuSave.OwnedMusicList)
        {
            if (ownedMusic.type == type)
            {
                return true;
            }
        }
        return false;
    }

    //语音包
    public List<VoiceType> ExistsVoiceMakers
    {
        get
        {
            // A missing list is replaced by an empty one on first read, so callers always get a
            // list, and their additions go straight into the save object.
            if (saveDatabase.MainMenuSave.VoiceMakerSettingsSave.existsVoiceType == null)
            {
                saveDatabase.MainMenuSave.VoiceMakerSettingsSave.existsVoiceType = new List<VoiceType>();
            }

            return saveDatabase.MainMenuSave.VoiceMakerSettingsSave.existsVoiceType;
        }

        set
        {
            saveDatabase.MainMenuSave.VoiceMakerSettingsSave.existsVoiceType = value;
            // The setter writes the main-menu save at once with the backup flag set.
            saveDatabase.Save(SaveDataType.MainMenuSaveData, true);
        }
    }

    #region Save
    #region Setting
    /// <summary>
    /// The gift-state and timestamp properties below pass straight through to the gift-bag save;
    /// none of them saves by itself.
    /// </summary>
    public int NewPlayerGiftGetState
    {
        get
        {
            return saveDatabase.MainMenuSave.GiftBagSave.newPlayerGiftGetState;
        }
        set
        {
            saveDatabase.MainMenuSave.GiftBagSave.newPlayerGiftGetState = value;

        }
    }
    public int FirstChargeGiftGetState
    {
        get
        {
            return saveDatabase.MainMenuSave.GiftBagSave.firstChargeGiftGetState;
        }
        set
        {
            saveDatabase.MainMenuSave.GiftBagSave.firstChargeGiftGetState = value;

        }
    }
    
    //最后一次获得免费金币礼包（上线时）时间戳
    public long LastGetCoinGiftTime
    {
        get
        {
            return saveDatabase.MainMenuSave.GiftBagSave.lastGetCoinGiftTime;
        }
        set
        {
            saveDatabase.MainMenuSave.GiftBagSave.lastGetCoinGiftTime = value;
        }
    }
    
    public int equipIndexTime
    {
        get
        {
            return saveDatabase.MainMenuSave.GiftBagSave.equipIndexTime;
        }
        set
        {
            saveDatabase.MainMenuSave.GiftBagSave.equipIndexTime = value;
        }
    }


    public long SystemTime
    {
        get
        {
            return saveDatabase.MainMenuSave.GiftBagSave.SystemTime;
        }
        set
        {
            saveDatabase.MainMenuSave.GiftBagSave.SystemTime = value;
        }
    }

    //最后一次获得免费金币礼包（点击关卡时）时间戳
    public long LastGetFreeCoinGiftTime
    {
        get
        {
            return saveDatabase.MainMenuSave.GiftBagSave.lastGetFreeCoinGiftTime;
        }
        set
        {
            saveDatabase.MainMenuSave.GiftBagSave.lastGetFreeCoinGiftTime = value;
        }
    }
    public long LastGetCoinGiftTimeFail
    {
        get
        {
            return saveDatabase.MainMenuSave.GiftBagSave.lastGetCoinGiftTimeFail;
        }
        set
        {
            saveDatabase.MainMenuSave.GiftBagSave.lastGetCoinGiftTimeFail = value;
        }
    }

    /// <summary>
    /// Running coin total maintained by AddCoins and used for its achievement check; it is stored
    /// as a long and cast to int there.
    /// </summary>
    public long SettingCoin
    {
        get
        {
            return saveDatabase.MainMenuSave.GiftBagSave.SettingCoin;
        }
        set
        {
            saveDatabase.MainMenuSave.GiftBagSave.SettingCoin = value;
        }
    }
    public long SettingDiamonds
    {
        get
        {
            return saveDatabase.MainMenuSave.GiftBagSave.SettingDiamons;
        }
        set
        {
            saveDatabase.MainMenuSave.GiftBagSave.SettingDiamons = value;
        }
    }

    public long LastGetEquieGiftTime1
    {
        get
        {
            // Unlike its neighbours, this value lives in the client save.
            return saveDatabase.ClientSave.EquipTimeSave.lastGetGiftTimeEquie1;
        }
        set
        {
            saveDatabase.ClientSave.EquipTimeSave.lastGetGiftTimeEquie1 = value;
        }
    }
    /// <summary>
    /// Shortcut that sets LastGetEquieGiftTime1.
    /// </summary>
    public void getPesentTime(long tick) { LastGetEquieGiftTime1 = tick; }
    //最后一次获得免费金币礼包（团灭时）时间戳
    public long LastGetFreeCoinGiftTimeDeath
    {
        get
        {
            return saveDatabase.MainMenuSave.GiftBagSave.lastGetFreeCoinGiftTimeDeath;
        }
        set
        {
            saveDatabase.MainMenuSave.GiftBagSave.lastGetFreeCoinGiftTimeDeath = value;
        }
    }

    public float MasterVolume
    {
        get
        {
            return saveDatabase.OptionsSave.Settings.masterVolume;
        }
        set
        {
            // Each volume setter stores the value and raises onChangeVolumeEvent for its channel;
            // the value is neither range-checked nor saved here.
            saveDatabase.OptionsSave.Settings.masterVolume = value;
            onChangeVolumeEvent(NativeAudioType.Master);
        }
    }

    public float MusicVolume
    {
        get
        {
            return saveDatabase.OptionsSave.Settings.musicVolume;
        }
        set
        {
            saveDatabase.OptionsSave.Settings.musicVolume = value;
            onChangeVolumeEvent(NativeAudioType.Music);
        }
    }

    public float SoundVolume
    {
        get
        {
            return saveDatabase.OptionsSave.Settings.soundVolume;
        }
        set
        {
            saveDatabase.OptionsSave.Settings.soundVolume = value;
            onChangeVolumeEvent(NativeAudioType.Sound);
        }
    }

    public bool TapIndicator
    {
        get
        {
            return saveDatabase.OptionsSave.Settings.tapIndicator;
        }
        set
        {
            saveDatabase.OptionsSave.Settings.tapIndicator = value;
        }
    }

    public string LanguageCode
    {
        get
        {
            return saveDatabase.OptionsSave.Settings.language;
        }
        // The setter is empty and private, so the code can only change through ChangeLanguage.
        private set { }
    }
    public bool IsShowRelayKit
    {
        get
        {
            return saveDatabase.OptionsSave.settings.IsShowReplayKit;
        }
        set
        {
            saveDatabase.OptionsSave.settings.IsShowReplayKit = value;
        }
    }

    public QualityPreset GetQualityPreset()
    {
        return saveDatabase.OptionsSave.Settings.qualityPreset;
    }

    public void SetQualityPreset(QualityPreset settings)
    {
        saveDatabase.OptionsSave.Settings.qualityPreset = settings;
    }

    public MusicType GetSelectedMusic()
    {
        return saveDatabase.MainMenuSave.SelectedMusic.music;
    }

    public void SetSelectedMusic(MusicType music)
    {
        saveDatabase.MainMenuSave.SelectedMusic.music = music;
    }
    #endregion

    public void Save(SaveDataType saveDataType, bool doBackup = false, bool encrypted = true)
    {
        // Forwards the data type and backup flag to the database's Save.
        saveDatabase.Save(saveDataType, doBackup);
    }

    public void SaveAll()
    {
        saveDatabase.SaveAll(true);
    }

    public void SaveAllBackup()
    {
        saveDatabase.SaveAllBackup();
    }

    public void SaveToServer()
    {
        saveDatabase.SaveToServer();
    }

    public GameSaveData ParseData(string content, out SaveDataType saveDataType)
    {
        GameSaveData gameSaveData = null;
        // 设定默认值
        saveDataType = SaveDataType.MainMenuSaveData;

        // Expects a SaveDataType name and encrypted JSON joined by the separator. Empty parts are
        // dropped, so any other number of parts returns null, with saveDataType left at
        // MainMenuSaveData.
        string[] result = content.Split(new string[] { "@@@@@" }, System.StringSplitOptions.RemoveEmptyEntries);

        if (result.Length == 2)
        {
            // Parse, decrypt and deserialize errors are logged and give null; saveDataType may
            // already hold the parsed type if decryption fails.
            try
            {
                saveDataType = (SaveDataType)System.Enum.Parse(typeof(SaveDataType), result[0]);
                // 加密数据
                string jsonStr = FixKeyEncryptor.Decrypt(result[1]);
                Logger.LogError("data from server " + saveDataType + "  " + jsonStr);
                gameSaveData = GameSaveDatabase.Deserialize(saveDataType, jsonStr);
            }
            catch (System.Exception ex)
            {
                Logger.LogError(ex);
            }
        }

        return gameSaveData;
    }

    public void ApplyServerData(Dictionary<SaveDataType, GameSaveData> data)
    {
        saveDatabase.ApplyServerData(data);
    }

    public void ResetSave()
    {
        saveDatabase.CreateEmptySaveOnDisk();
    }

    public string SaveString
    {
        get
        {
            return saveDatabase.InGameSave.Player.saveString;
        }
    }

    public void SaveSaveString(string str)
    {
        // Stores the string and writes the in-game save right away.
        saveDatabase.InGameSave.Player.saveString = str;

        Save(SaveDataType.InGameSaveData);
    }

    public int OwnedCharactersCount
    {
        get { return saveDatabase.MainMenuSave.OwnedCharacters.Count; }
    }

    public int OwnedAccessoriesCount
    {
        // Subtracts one from each list's count. For example, 3 hats and 2 hands give 3 - 1 + 2 - 1
        // = 3.
        get { return saveDatabase.MainMenuSave.OwnedHats.Count -1+ saveDatabase.MainMenuSave.OwnedHands.Count-1; }
    }
    #endregion
}
