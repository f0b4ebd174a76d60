/*
 * Tracks the player's daily missions. A server mission list fills the list, the refresh countdown
 * and the reward item, and from these the class picks the current mission and restores its saved
 * progress. Game conditions from GameConditionController and point additions raise that progress,
 * which is saved through SaveDataManager; reaching the target sends a completion request. The
 * server's replies to completion and reward requests then move mission states and the index
 * forward. A one-second timer counts down to the refresh, and the UI listens through the alert,
 * freshFullData and receieveSingleMissionReward delegates.
 */
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using Game;
using Elvizo;
using SmartLocalization;
using System;
using System.Collections.Generic;
using ALLETOR;
using UnityEngine;

public class MissionsDataManager  {
    /// <summary>
    /// True while the day's missions are active. It is cleared when the countdown ends, when no
    /// listed mission has left NotInProcess, and after the daily reward is claimed.
    /// OnConditionReached and the UI check it.
    /// </summary>
    public bool isToday = true;

    static MissionsDataManager mSingleton;
    /// <summary>
    /// Built on first access. Every caller shares this one instance, so its fields act as global
    /// mission state.
    /// </summary>
    public static MissionsDataManager singleton {
        get {
            if (mSingleton == null) {
                mSingleton = new MissionsDataManager ();
            }
            return mSingleton;
        }
    }
    public uint missionsLastFreshTimeStamp;
    /// <summary>
    /// Seconds until the mission refresh. The repeating timer and ReturnFromPause count it down.
    /// </summary>
    public uint missionsFreshTimeLeft;
    public ItemData rewardItem;
    public List<MissionInfo> missions;

    /// <summary>
    /// Advances the current mission from game events. It does so only after tutorial 0 is
    /// completed, during an active day, and while the mission is InProcess in a mode that
    /// GameConditionController reports as active.
    /// </summary>
    public void OnConditionReached(GameCondition gameCondition) {
        if (!SaveManager.Instance.IsTutorialCompleted(0)) {
            return;
        }
        if (!isToday) {
            return;
        }
        if (currentMission == null) {
            return;
        }
        if (missions[missionIndex].State != (uint)MissionState.InProcess) {
            return;
        }
        // Only the current mission's own condition, or the condition whose value is 0, gets past
        // this point.
        if ((int)gameCondition != currentMission.GameCondition && (int)gameCondition != 0) {
            return;
        }
        // Cumulative clearElementByNorScale missions are counted in OnPointsAdded instead, so
        // counting them here too would add progress twice.
        if (currentMission.GameCondition == (int)GameCondition.clearElementByNorScale && currentMission.AddUp == 1) {
            return;
        }
        if (!GameConditionController.singleton.IsInMode(currentMission.Mode)) {
            return;
        }
        // For a non-cumulative mission (AddUp 0), a value-0 condition resets the counter, so the
        // target must be reached again from zero.
        if ((int)gameCondition == 0 && currentMission.AddUp == 0) {
            missionConditionCount = 0;
        }
        if ((int)gameCondition == currentMission.GameCondition) {
            // Points and coins set the count to an absolute total instead of adding one. Points
            // use the relay score plus scoreTotalMultiply. Coins use coinsObtainedIn, plus
            // coinsObtainedOut only in mode 5.
            if (gameCondition == GameCondition.gainPoints) {
                missionConditionCount = (int)Common.Singleton<Client.GameMain.RelayGameData>.singleton.RelayScore + SpellsAndEffectsManager.instance.scoreTotalMultiply;
            } else if (gameCondition == GameCondition.gainCoins) {
                missionConditionCount = coinsObtainedIn + (currentMission.Mode == 5 ? coinsObtainedOut : 0);
            } else {
                missionConditionCount++;
            }
            // Saved progress never goes down. For example, saved 40 and a fresh count of 25 keeps
            // 40.
            SaveDataManager.singleton.missionsSave.recordedMissionProcess = Math.Max(missionConditionCount, SaveDataManager.singleton.missionsSave.recordedMissionProcess);
        }

        // This only asks the server. The mission state changes later, in CompleteMission, when the
        // reply arrives.
        if (missionConditionCount >= currentMission.ConditionCount) {
            GameNetManager.singleton.SendCompleteMission ((uint)currentMission.Id);
            return;
        }
    }

    /// <summary>
    /// Subtracts the pause from the countdown. For example, 300 left and a 120 pause leaves 180. A
    /// pause equal to or longer than the time left ends the day.
    /// </summary>
    public void ReturnFromPause(uint pauseTime) {
        if (pauseTime < missionsFreshTimeLeft) {
            missionsFreshTimeLeft -= pauseTime;
        } else {
            ToNextDay();
        }
    }

    /// <summary>
    /// Closes the day: hides the dialog, zeroes the saved mission data and requests a fresh list.
    /// That list comes back through UpdateMissionsData.
    /// </summary>
    void ToNextDay() {
        this.isToday = false;
        DlgDailyMissions.singleton.SetVisible(false);
        SaveDataManager.singleton.missionsSave.SetMissionDataSave(0, 0, 0, 0);
        GameNetManager.singleton.SendUpdateMissionsData (); 
    }

    /// <summary>
    /// Counts points straight into saved progress for cumulative clearElementByNorScale missions.
    /// Unlike OnConditionReached, it checks neither isToday nor the mission's state.
    /// </summary>
    public void OnPointsAdded(int count) {
        if (currentMission == null) {
            return;
        }
        if (currentMission.GameCondition != (int)GameCondition.clearElementByNorScale) {
            return;
        }
        if (currentMission.AddUp == 0) {
            return;
        }
        SaveDataManager.singleton.missionsSave.recordedMissionProcess += count;
        if (SaveDataManager.singleton.missionsSave.recordedMissionProcess >= currentMission.ConditionCount) {
            GameNetManager.singleton.SendCompleteMission ((uint)currentMission.Id);
        } 
    }

    /// <summary>
    /// Rebuilds all mission state from a server list. initialiazed stays false until the rebuild
    /// ends, and the listeners are notified only after that.
    /// </summary>
    public void UpdateMissionsData(MissionListResponse res) {
        Debuger.Log (LOGID.Old, "*********************UpdateMissionsData******************");
        initialiazed = false;
        missionsLastFreshTimeStamp = res.LastRefreshTime;
        missionsFreshTimeLeft = res.LeftTime;
        rewardItem = res.DailyReward;
        missions = res.Missions;

        // A left time of 0 would call ToNextDay on the timer's first tick, because the tick checks
        // for 0 before decrementing. Raising it to 2 moves that call to the third tick.
        if (missionsFreshTimeLeft <= 1) {
            missionsFreshTimeLeft = 2;
        }
        // The timer is named so it can be destroyed by name once the countdown reaches 0.
        TimerManager.Instance.AddRepeatTimer ("DailyMissionsTimeCount", 1f, ()=>{
            if (missionsFreshTimeLeft == 0) {
                TimerManager.Instance.DestroyTimer ("DailyMissionsTimeCount");
                ToNextDay();
                if (alert != null) {
                    alert(false); 
                }
                alertOnStart = false;
            }
            missionsFreshTimeLeft -= 1;
        } );
        // A list where every mission is still NotInProcess means no active day, so the saved
        // progress is cleared instead.
        this.isToday = false;
        for (int i = 0; i < missions.Count; i++) {
            if (missions[i].State == (uint)MissionState.NotInProcess) {
                continue;
            }
            this.isToday = true;
            break;
        }
        if (!this.isToday) {
            SaveDataManager.singleton.missionsSave.SetMissionDataSave(0, 0, 0, 0);
        } else {
            //排序
            for (int i = 0; i < missions.Count - 1; i++) {
                for (int j = 0; j < missions.Count - 1 - i; j++) {
                    DataMission temp1 = DataMissionManager.Instance.GetDataById((int)missions[j].MissionId);
                    DataMission temp2 = DataMissionManager.Instance.GetDataById((int)missions[j + 1].MissionId);
                    if (temp1.Index > temp2.Index) {
                        MissionInfo temp = missions[j];
                        missions[j] = missions[j + 1];
                        missions[j + 1] = temp;
                    } 
                }
            }

            missionIndex = 0;
            missionConditionCount = 0;

            // With the list sorted, a Completed last mission means all are done. Index 3, one past
            // maxMissionIndex, is what the UI reads as the daily-reward stage.
            if (missions[missions.Count - 1].State == (uint)MissionState.Completed) {
                currentMission = null;
                missionIndex = 3;
                alertOnStart = true;
            } else {
                // A server refresh stamp newer than the saved one marks a new mission set. Saved
                // progress restarts under the new stamp at the first mission.
                bool isNewTimeStamp = missionsLastFreshTimeStamp > SaveDataManager.singleton.missionsSave.missionsLastFreshTimeStamp;
                if (isNewTimeStamp) {
                    missionIndex = 0;
                    missionConditionCount = 0;
                    SaveDataManager.singleton.missionsSave.SetMissionDataSave(missionsLastFreshTimeStamp, 0, 0, 0);
                    alertOnStart = false;
                    currentMission = DataMissionManager.Instance.GetDataById((int)missions[0].MissionId);
                } else {
                    // Otherwise it resumes at the first mission that is not Completed. A
                    // WaitComplete mission shows as full and raises the alert; others reload saved
                    // progress by mission id.
                    for (int i = 0; i < missions.Count; i++) {
                        if (missions[i].State == (uint)MissionState.Completed) {
                            continue;   
                        } else {
                            missionIndex = i;
                            alertOnStart = missions[i].State == (uint)MissionState.WaitComplete;
                            break;
                        }
                    }
                    currentMission = DataMissionManager.Instance.GetDataById((int)missions[missionIndex].MissionId);
                    if (missions[missionIndex].State == (uint)MissionState.WaitComplete) {
                        missionConditionCount = currentMission.ConditionCount;
                    } else {
                        missionConditionCount = SaveDataManager.singleton.missionsSave.GetProcess(missions[missionIndex].MissionId);   
                    }
                }
            }

            // Removing the handler before adding it keeps exactly one subscription, however often
            // the data is refreshed.
            GameConditionController.singleton.onConditionReached -= OnConditionReached;
            GameConditionController.singleton.onConditionReached += OnConditionReached;       
        }

        initialiazed = true;
        if (alert != null) {
            alert(alertOnStart);
        }
        if (DlgDailyMissions.singleton.IsVisible() && freshFullData != null) {
            freshFullData();
        }
    }

    /// <summary>
    /// Converts Unix seconds to local time. Seconds times 10,000,000 gives ticks, so 86400 becomes
    /// one day after the local 1970 epoch.
    /// </summary>
    private DateTime GetDateTime(uint timeStamp) {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        long lTime = timeStamp * 10000000L;
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime targetDt = dtStart.Add(toNow);
        return targetDt;
    }

    private DateTime GetDateTime(string timeStamp) {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10^7, the same tick conversion as the
        // uint overload.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime dt = dtStart.Add(toNow);
        return dtStart.Add(toNow);
    }

    /// <summary>
    /// Missions use indices 0 to 2. Any missionIndex above this means all missions are claimed.
    /// </summary>
    public const int maxMissionIndex = 2;
    public int missionIndex;

    public int missionConditionCount;
    public bool initialiazed;
    /// <summary>
    /// Holds the last value passed to alert, so code that reads it later gets the same badge state.
    /// </summary>
    public bool alertOnStart;
    public DataMission currentMission;

    /// <summary>
    /// Handles the server's completion reply. The matching InProcess mission becomes WaitComplete,
    /// saved progress is pinned to the target, and an analytics event is sent.
    /// </summary>
    public void CompleteMission(MissionComplete res) {
        for (int i = 0; i < missions.Count; i++) {
            if (missions[i].State != (uint)MissionState.InProcess) {
                continue;
            }
            if (missions[i].MissionId != res.MissionId) {
                continue;
            }
            if (!res.Ret) {
                break;
            }
            missions[i].State = (uint)MissionState.WaitComplete;
            SaveDataManager.singleton.missionsSave.recordedMissionProcess = currentMission.ConditionCount;
            if (alert != null) {
                alert(true);
            }
            alertOnStart = true;

            Dictionary<string, string> args = new Dictionary<string, string>();
            args["Task_Id"] = res.MissionId.ToString();
            Common.Singleton<GameManager>.singleton.ToggleUMengEvent(UMengEventID.TASK_FINISH, args);
            break;
        }
          
        // Runs after the loop whatever Ret was, unlocking any avatar linked to this mission id.
        DataAvatar dataAvatar = DataAvatarManager.Instance.GetDataByMissionId((int)res.MissionId);
        if (dataAvatar == null) {
            return;
        }
        AccountDataManager.singleton.UnlockAvatar (dataAvatar.AvatarId, false);
    }

    /// <summary>
    /// Coin totals read by the gainCoins condition. The "out" total counts only in mode 5.
    /// </summary>
    public int coinsObtainedOut;
    public int coinsObtainedIn;
    int pointsAdded;
    public Action<string> receieveSingleMissionReward;
    /// <summary>
    /// MissionId 0 is the daily reward for finishing every mission: it grants rewardItem and ends
    /// the day. Any other id claims the matching WaitComplete mission and moves to the next one.
    /// </summary>
    public void ReceieveMissionReward(MissionReward res) {
        if (res.MissionId == 0) {
            List<ItemData> rewards = new List<ItemData>();
            rewards.Add(rewardItem);
            SaveDataManager.singleton.itemsSave.OnItemsObtained(rewards);

            // When the missions dialog is open, closing the rewards popup switches it to the
            // next-day rewards view.
            if (DlgDailyMissions.singleton.IsVisible()) {
                DlgRewards.singleton.ShowUI(rewards, ()=>{
                    DlgDailyMissions.singleton.ShowNextDayRewards();
                });
            } else {
                DlgRewards.singleton.ShowUI(rewards, null);
            }

            isToday = false;
            if (alert != null) {
                alert(false);
            }
            alertOnStart = false;

            GameManager.singleton.ToggleUMengEvent (UMengEventID.TASK_GET_TODAY_GIFT);
        } else {
            for (int i = 0; i < missions.Count; i++) {
                if (missions[i].State != (uint)MissionState.WaitComplete) {
                    continue;
                }
                if (missions[i].MissionId == res.MissionId) {
                    if (res.Ret) {
                        missions[i].State = (uint)MissionState.Completed; 
                        missionIndex += 1;
                        missionConditionCount = 0;
                        SaveDataManager.singleton.missionsSave.recordedMissionProcess = 0;
                        // For example, claiming the third mission moves the index from 2 to 3,
                        // which is above 2. currentMission becomes null and alert(true) flags that
                        // the daily reward can be claimed.
                        bool isNeedFreshMissions = missionIndex > maxMissionIndex;
                        currentMission = isNeedFreshMissions ? null : DataMissionManager.Instance.GetDataById((int)missions[missionIndex].MissionId);

                        if (alert != null) {
                            alert(isNeedFreshMissions);
                        }
                        alertOnStart = isNeedFreshMissions;

                        DataMission dataCurrentMission = DataMissionManager.Instance.GetDataById ((int)res.MissionId);

                        // Passes the claimed mission's reward string to the view so it can play
                        // the reward display.
                        if (receieveSingleMissionReward != null) {
                            receieveSingleMissionReward (dataCurrentMission.Rewards);
                        }
                           
                        Dictionary<string, string> args = new Dictionary<string, string>();
                        args["Task_Id"] = res.MissionId.ToString();
                        GameManager.singleton.ToggleUMengEvent(UMengEventID.TASK_GET_REWARD, args);
                    }
                    break;
                }
            } 
        }
    }

    /// <summary>
    /// Gets whether the daily-missions notice should show. freshFullData is called after a data
    /// refresh, but only while DlgDailyMissions is visible.
    /// </summary>
    public Action<bool> alert;
    public Action freshFullData;
}
