/*
 * Turns gameplay events from the game controller and the ball controller into GameCondition
 * notifications, and updates saved counters and achievement checks along the way. One lazily
 * created instance holds the per-session state. ResetOnGameControllerInstantiated subscribes the
 * handlers, and ResetOnGameControllerDestroyed must remove the same ones, because this object
 * outlives each GameController. InitOnGameStart uses isNewGame to tell a fresh run from a resume
 * after a revive. Jump handling times successive jumps to detect combos and double jumps, while
 * the public On* methods are hooks that other code calls to raise a condition directly.
 */
using System;
using Common;
using UnityEngine;
using Client.Common;
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using Utility;

public class GameConditionController {
    /// <summary>
    /// Created on first access and kept in a static field, so every field carries over from one
    /// game to the next unless a reset method clears it.
    /// </summary>
    static GameConditionController mSingleton = null;
    public static GameConditionController singleton {
        get {
            if (mSingleton == null) {
                mSingleton = new GameConditionController();
            }
            return mSingleton;
        }
    }

    /// <summary>
    /// Raises the condition reached event.
    /// </summary>
    public Action<GameCondition> onConditionReached;

    public Action<int> onComboSuccess;

    /// <summary>
    /// Stays true until the first onGameStarted of a run; after that, InitOnGameStart treats each
    /// start as a resume after a revive.
    /// </summary>
    public bool isNewGame = true;
    public bool reviveInPVE = false;
    public bool deathInPVE = true;
    private float mCurrentJumpTime;
    private float mPreviousJumpTime;
    private bool mDoubleJumpSuccess;
    /// <summary>
    /// Length of the current chain of jumps that each came within 0.5 seconds of the one before;
    /// InitOnGameStart resets it to -1.
    /// </summary>
    private int mDoubleJumpCount = -1;
    private bool mFirstJump = true;

    public Action<int> onRelay;
    #region Callbacks

    //process at awake
    public void ResetOnGameControllerInstantiated() {
        isNewGame = true;
        reviveInPVE = false;
        mDoubleJumpSuccess = false;
        mCurrentJumpTime = 0;
        mPreviousJumpTime = 0;
        pickedCoinsInGame = 0;
        Debuger.Log(LOGID.Old, "ResetOnGameControllerInstantiated");
        // Each += here must be matched by the -= in ResetOnGameControllerDestroyed; calling this
        // twice without it would register every handler twice, so each event would be counted
        // twice.
        GameController.Instance.onGameStarted += InitOnGameStart;
        GameController.Instance.onRevive += OnRevive;
        GameController.Instance.ballController.onBallRelay += OnRelay;
        GameController.Instance.ballController.onInputJump += OnInputJump;
        GameController.Instance.onCheckpoint += OnPassCheckPoint;
        GameController.Instance.onPickup += OnPickUp;
        SpellsAndEffectsManager.instance.Initialiaze();

        //显示玩家信息面板
        DlgPlayerState.singleton.SetVisible(true);
    }

    //process at OnDestroy
    public void ResetOnGameControllerDestroyed() {
        Debuger.Log(LOGID.Old, "ResetOnGameControllerDestroyed");
        foreach (var bController in GameController.Instance.otherUser) {
        }
        GameController.Instance.onGameStarted -= InitOnGameStart;
        GameController.Instance.onRevive -= OnRevive;
        GameController.Instance.ballController.onBallRelay -= OnRelay;
        GameController.Instance.ballController.onInputJump -= OnInputJump;
        GameController.Instance.onCheckpoint -= OnPassCheckPoint;
        GameController.Instance.onPickup -= OnPickUp;
        SpellsAndEffectsManager.instance.Unload();

        //隐藏玩家信息面板
        DlgPlayerState.singleton.SetVisible(false);
    }
    #endregion
    #region Events

    /// <summary>
    /// Called when a game starts or resumes after a revive.
    /// </summary>
    private void InitOnGameStart() {
        // Starting at -1 with mFirstJump set, the first jump leaves the count at -1, so quick
        // jumps then step it -1→0→1→2 and the fourth jump of a quick chain is the first to reach a
        // combo.
        mDoubleJumpCount = -1;
        mFirstJump = true;
        if (isNewGame) {
            passedCheckPointsCount = 0;
            pickedCoinsInGame = 0;
            //保存
            SaveDataManager.singleton.PVPSave.scoreInOneGame = 0;
            if (onConditionReached != null)
                onConditionReached(GameCondition.gameStart);
            isNewGame = false;


            // Try records are kept only for staged play (neither endless nor daily challenge) and
            // only when the stage index is above 0.
            if (!GameController.Instance.IsEndless && !GameController.Instance.IsDailyChallenge) {
                if (SaveDataManager.singleton.PVESave.currentStageIndex > 0) {
                    // 会在stage加载的时候先+1 了，这里要取实际已经做记录的值
                    int currentTries = (SaveManager.Instance.GetLevelProgress(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber).tries) + 1;
                    // For example, a stored tries value of 3 gives currentTries 4, and the record
                    // becomes the larger of 4 and the previous record.
                    SaveDataManager.singleton.PVESave.recordTriesInOneStage = Mathf.Max(currentTries, SaveDataManager.singleton.PVESave.recordTriesInOneStage);
                    AchievementsDataManager.singleton.CheckAchievements(15, SaveDataManager.singleton.PVESave.recordTriesInOneStage, true);
                }
            }


        } else {
            Debuger.Log(LOGID.Old, "复活后");
            // A revive clears only the coin tally; passedCheckPointsCount and the score keep their
            // values from before the death.
            pickedCoinsInGame = 0;
            if (onConditionReached != null)
                onConditionReached(GameCondition.revive);
        }

    }

    public void OnTerminalPointReached()    //到达终点时
    {
        if (onConditionReached != null) {
            onConditionReached(GameCondition.reachTerminalPoint);
        }
    }

    public void OnLeagueGameFinished(bool champion) {
        if (onConditionReached != null) {
            // The champion condition is raised after finishLeagueGame, and neither is raised when
            // no listener is attached.
            onConditionReached(GameCondition.finishLeagueGame);
            if (champion == true) {
                onConditionReached(GameCondition.leagueGameChampion);
            }
        }
    }

    public void OnArenaGameFinished(bool win) {
        if (onConditionReached != null) {
            onConditionReached(GameCondition.finishArenaGame);
            if (win == true) {
                onConditionReached(GameCondition.arenaGameWin);
            }
        }
    }

    public void OnDeath(bool dieInPVE) {
        // Stored before the event is raised, so listeners can read deathInPVE while handling
        // death.
        deathInPVE = dieInPVE;
        if (onConditionReached != null) {
            onConditionReached(GameCondition.death);
        }
        Debuger.Log(LOGID.Old, "死亡事件的触发");
    }

    //重新开始还是复活后自动重置
    private void OnRevive() {
        reviveInPVE = false;
    }

    //监听跳跃
    private void OnInputJump() {
        SaveDataManager.singleton.PVESave.jumpsCount++;
        AchievementsDataManager.singleton.CheckAchievements(5, SaveDataManager.singleton.PVESave.jumpsCount, true);
        if (onConditionReached != null)
            onConditionReached(GameCondition.jump);
        // The gap between the last two jumps drives both the combo count and the double-jump check
        // below; the first jump after instantiation is measured against 0.
        mPreviousJumpTime = mCurrentJumpTime;
        mCurrentJumpTime = Time.time;

        if ((mCurrentJumpTime - mPreviousJumpTime) <= 0.5f) {
            mDoubleJumpCount++;

            if (mDoubleJumpCount > 1) {
                if (onComboSuccess != null) {
                    onComboSuccess(mDoubleJumpCount);
                }
            }

            // Each threshold is checked on its own, so at a count of 5 combo2, combo3 and combo5
            // are all raised, and they are raised again on every further quick jump.
            if (mDoubleJumpCount >= 2 && onConditionReached != null)
                onConditionReached(GameCondition.combo2);
            if (mDoubleJumpCount >= 3 && onConditionReached != null)
                onConditionReached(GameCondition.combo3);
            if (mDoubleJumpCount >= 5 && onConditionReached != null)
                onConditionReached(GameCondition.combo5);
            if (mDoubleJumpCount >= 10 && onConditionReached != null)
                onConditionReached(GameCondition.combo10);
        } else if (!mFirstJump) {
            // A slow jump restarts the chain at 1 rather than 0, so a single quick jump after it
            // reaches 2 and triggers combo2.
            mDoubleJumpCount = 1;
        }

        mFirstJump = false;

        // For example, jumps at 0, 0.3 and 0.6 seconds keep mDoubleJumpSuccess true, and a jump at
        // 2.0 then raises doubleJump and clears the flag; a slow jump with the flag unset raises
        // nothing.
        if (mDoubleJumpSuccess && (mCurrentJumpTime - mPreviousJumpTime) > 0.5f) {
            if (onConditionReached != null)
                onConditionReached(GameCondition.doubleJump);
            mDoubleJumpSuccess = false;
        } else {
            mDoubleJumpSuccess = (mCurrentJumpTime - mPreviousJumpTime) <= 0.5f;
        }
    }

    private void OnRelay(int index) {
        SaveDataManager.singleton.PVPSave.relayCount++;
        AchievementsDataManager.singleton.CheckAchievements(4, SaveDataManager.singleton.PVPSave.relayCount, true);
        if (onConditionReached != null)
            onConditionReached(GameCondition.relay);
        if (onRelay != null) {
            onRelay(index);
        }
    }

    public int passedCheckPointsCount; //跟随session生命周期
    private void OnPassCheckPoint(TileData tData) {
        // Counts both the per-session total and the saved lifetime total, and the achievement
        // check is given the lifetime total.
        passedCheckPointsCount++;
        SaveDataManager.singleton.PVESave.passCheckPointsCount++;
        AchievementsDataManager.singleton.CheckAchievements(2, SaveDataManager.singleton.PVESave.passCheckPointsCount, true);
        if (onConditionReached != null) {
            onConditionReached(GameCondition.passCheckPoint);
        }
    }

    public void OnPassSpine() {
        SaveDataManager.singleton.PVESave.passSpinesCount++;
        AchievementsDataManager.singleton.CheckAchievements(7, SaveDataManager.singleton.PVESave.passSpinesCount, true);
        if (onConditionReached != null)
            onConditionReached(GameCondition.passSpine);
    }

    public void OnPassMovingPlat() {
        SaveDataManager.singleton.PVESave.passMovingPlatsCount++;
        AchievementsDataManager.singleton.CheckAchievements(8, SaveDataManager.singleton.PVESave.passMovingPlatsCount, true);
        if (onConditionReached != null)
            onConditionReached(GameCondition.passMovingPlat);
    }


    public int pickedCoinsInGame = 0; //金币加成之后的值
    private void OnPickUp(TileData tData) {
        // Pickups other than Point and Coin are ignored here.
        if (tData.pickupData.type != PickupType.Point && tData.pickupData.type != PickupType.Coin) {
            return;
        }
        if (tData.pickupData.type == PickupType.Point) {
            // Point pickups raise gainPoints only in Relay or RealFight mode.
            if (!Common.Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay) &&
               !Common.Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
                return;
            }

            if (onConditionReached != null)
                onConditionReached(GameCondition.gainPoints);
        } else {
            // Adds the current coin multiplier instead of 1, so the tally already includes any
            // coin bonus.
            pickedCoinsInGame += SpellsAndEffectsManager.instance.coinTotalMultiply;
            //只算在使用车钥匙时获得的金币
            if (MissionsDataManager.singleton.currentMission != null && MissionsDataManager.singleton.currentMission.GameCondition == 14) {
                MissionsDataManager.singleton.coinsObtainedIn += SpellsAndEffectsManager.instance.coinTotalMultiply;
            } else {
                // Any coin picked up while no mission is active, or while the mission has a
                // different GameCondition, resets the mission tally to 0.
                MissionsDataManager.singleton.coinsObtainedIn = 0;
            }
            if (onConditionReached != null)
                onConditionReached(GameCondition.gainCoins);
        }
    }

    /// <summary> 金币改变 </summary>
    public void OnCoinsAdded() {
        if (onConditionReached != null)
            onConditionReached(GameCondition.gainCoins);
    }

    public void OnChestOpened() {
        if (onConditionReached != null) {
            onConditionReached(GameCondition.openChest);
        }
    }

    public void OnLeagueChestObtained() {
        if (onConditionReached != null) {
            onConditionReached(GameCondition.gainLeagueGameChest);
        }
    }

    public bool IsInMode(int mode) {
        // All is true everywhere. All_Single is true in any state except the menu, PVP included.
        // All_Multi follows IsPVPMode.
        if (mode == (int)GameMode.All) {
            return true;
        } else if (mode == (int)GameMode.All_Single) {
            return (!Common.Singleton<GameStateManager>.singleton.IsCurrentGameState(EnumGameState.eGameState_Menu));
        } else if (mode == (int)GameMode.All_Multi) {
            return (Common.Singleton<GameManager>.singleton.IsPVPMode());
        } else {
            // Any other value is cast straight to EGameMode, so it must use that enum's numbering.
            return Common.Singleton<GameManager>.singleton.IsCurrentGameMode((EGameMode)mode);
        }
    }
    #endregion
}
