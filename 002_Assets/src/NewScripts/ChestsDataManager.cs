/*
 * Keeps the client's copy of the chest slots the server reports: one free chest, one winner chest
 * and three league chest slots, filled from box positions 1 to 5. Server responses enter through
 * SynchronizeData, ObtainChest and ChestOpenSuccess. Each routes a box to one of the Fresh
 * methods, which stores the data, fires the matching update delegate for UI listeners, and starts
 * or stops a one-second repeat timer that counts LeftTime down locally. SynchronizeData must
 * finish once before ObtainChest accepts anything, and Clear drops all slots and timers.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using Elvizo;

public class ChestsDataManager
{
    private static ChestsDataManager mSingleton = null;
    /// <summary>
    /// Creates the single instance lazily on first read.
    /// </summary>
    public static ChestsDataManager singleton
    {
        get
        {
            if (mSingleton == null)
            {
                mSingleton = new ChestsDataManager();
            }
            return mSingleton;
        }
    }

    /// <summary>
    /// Invoked with no arguments whenever the free chest data is replaced or its countdown reaches
    /// zero.
    /// </summary>
    public Action updateFreeChest;
    public Action updateWinnerChest;
    /// <summary>
    /// Called once per league slot index, 0 to 2, whenever any league slot changes, so listeners
    /// can redraw all three.
    /// </summary>
    public Action<int> updateLeagueChest;

    public bool initialiazed = false;
    public BoxInfo freeChestData;
    public BoxInfo winnerChestData;
    public BoxInfo[] leagueChestsData = new BoxInfo[3];
    /// <summary>
    /// One flag per league slot, set to true when ObtainChest delivers a new league chest into that
    /// slot; nothing here resets it.
    /// </summary>
    public bool[] firstTimeToShow = new bool[3];

    /// <summary>
    /// True when any league slot holds a real chest (non-null, BoxId not 0) whose State is 1.
    /// </summary>
    public bool hasOneLeagueChestOpening
    {
        get
        {
            for (int i = 0; i < leagueChestsData.Length; i++)
            {
                if (leagueChestsData[i] != null && leagueChestsData[i].BoxId != 0 && leagueChestsData[i].State == 1)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// A slot counts as empty when it is null or has BoxId 0; returns true only when none of the
    /// three slots is empty.
    /// </summary>
    public bool slotsFull
    {
        get
        {
            for (int i = 0; i < leagueChestsData.Length; i++)
            {
                if (leagueChestsData[i] == null || leagueChestsData[i].BoxId == 0)
                {
                    return false;
                }
            }


            return true;
        }
    }

    public void SynchronizeData(BoxListResponse res)
    {
        // The flag reads false while the loop runs and true afterward; positions other than 1 to 5
        // are skipped, and slots absent from the response keep their previous data.
        initialiazed = false;
        for (int i = 0; i < res.Boxs.Count; i++)
        {
            switch (res.Boxs[i].Position)
            {
                case 1:
                    FreshFreeChestData(res.Boxs[i]);
                    break;
                case 2:
                    FreshWinnerChestData(res.Boxs[i]);
                    break;
                // Positions 3, 4 and 5 map to league slot indices 0, 1 and 2.
                case 3:
                    FreshLeagueChestData(0, res.Boxs[i]);
                    break;
                case 4:
                    FreshLeagueChestData(1, res.Boxs[i]);
                    break;
                case 5:
                    FreshLeagueChestData(2, res.Boxs[i]);
                    break;
            }
        }
        initialiazed = true;
    }

    public void ObtainChest(BoxGainResponse res)
    {
        // Gains arriving before the first SynchronizeData has completed are ignored.
        if (!initialiazed)
        {
            return;
        }
        if (res.GainBox.Position == 1)
        {
            FreshFreeChestData(res.GainBox);
        }
        else if (res.GainBox.Position == 2)
        {
            FreshWinnerChestData(res.GainBox);
        }
        else if (res.GainBox.Position >= 3 && res.GainBox.Position <= 5)
        {
            // Same mapping as in SynchronizeData: position 4 gives index 1.
            int index = (int)res.GainBox.Position - 3;
            // Set before FreshLeagueChestData so the slot listeners it fires already see the
            // new-chest flag.
            firstTimeToShow[index] = true;
            FreshLeagueChestData(index, res.GainBox);
            // The lifetime count of league chests grows first so CheckAchievements is judged
            // against the updated total.
            SaveDataManager.singleton.PVPSave.leagueChestsCount++;
            AchievementsDataManager.singleton.CheckAchievements((int)eAchievementType.EARN_X_CHEST, SaveDataManager.singleton.PVPSave.leagueChestsCount, true);
            GameConditionController.singleton.OnLeagueChestObtained();
        }
    }

    public void ChestOpenSuccess(BoxOpenResponse res)
    {
        // The opened box's id is read before its slot is overwritten with res.NewBox, because the
        // reward dialog below is shown for the chest that was opened, not its replacement; the
        // slot's current data must be non-null.
        uint boxId = 0;
        if (res.BoxPosition == 1)
        {
            boxId = freeChestData.BoxId;
            FreshFreeChestData(res.NewBox);
        }
        else if (res.BoxPosition == 2)
        {
            boxId = winnerChestData.BoxId;
            FreshWinnerChestData(res.NewBox);
        }
        else if (res.BoxPosition >= 3 && res.BoxPosition <= 5)
        {
            int index = (int)res.BoxPosition - 3;
            boxId = leagueChestsData[index].BoxId;
            FreshLeagueChestData(index, res.NewBox);
        }
        else
        {
            // Unknown positions leave all state and dialogs untouched.
            return;
        }

        DlgBase<DlgOpenChestNow, DlgOpenChestNowBehaviour>.singleton.SetVisible(false);

        // Diamonds are deducted locally only when the server reports a diamond cost, and the same
        // amount is sent as the Paid value of an analytics event.
        if (res.CostDiamond > 0)
        {
            SaveManager.Instance.ReduceDiamonds((int)res.CostDiamond);
            Dictionary<string, string> tempValues = new Dictionary<string, string>();
            tempValues["Paid"] = res.CostDiamond.ToString();
            GameManager.singleton.ToggleUMengEvent("regular_lg_chestOpenPay", tempValues, false);
        }
        // Items are both shown in the reward dialog and added to the item save.
        if (res.Items.Count > 0)
        {
            DlgBase<DlgOpenChest, DlgOpenChestBehaviour>.singleton.ShowUI((int)boxId, res.Items);
            SaveDataManager.singleton.itemsSave.OnItemsObtained(res.Items);
        }
    }

    private void FreshFreeChestData(BoxInfo bData)
    {
        freeChestData = bData;
        if (updateFreeChest != null)
        {
            updateFreeChest();
        }

        // A countdown is kept only while time remains; at zero, or with null data, any running
        // timer under this key is destroyed.
        if (freeChestData != null && freeChestData.LeftTime > 0)
        {
            TimerManager.Instance.AddRepeatTimer("FreeChest", 1f, delegate ()
            {
                // Each tick subtracts one second from the stored LeftTime, and the tick that finds
                // zero stops the timer and notifies listeners. With LeftTime 3 the ticks take it
                // to 2, 1 and 0, and the fourth tick sees 0 and stops.
                if (freeChestData.LeftTime == 0)
                {
                    TimerManager.Instance.DestroyTimer("FreeChest");
                    if (updateFreeChest != null)
                    {
                        updateFreeChest();
                    }
                }
                else
                {
                    freeChestData.LeftTime -= 1;
                }
            });
        }
        else
        {
            TimerManager.Instance.DestroyTimer("FreeChest");
        }
    }

    private void FreshWinnerChestData(BoxInfo bData)
    {
        winnerChestData = bData;
        if (updateWinnerChest != null)
        {
            updateWinnerChest();
        }

        // Same countdown scheme as the free chest, under the "WinnerChest" timer key.
        if (winnerChestData != null && winnerChestData.LeftTime > 0)
        {
            TimerManager.Instance.AddRepeatTimer("WinnerChest", 1f, delegate ()
            {
                if (winnerChestData.LeftTime == 0)
                {
                    TimerManager.Instance.DestroyTimer("WinnerChest");
                    if (updateWinnerChest != null)
                    {
                        updateWinnerChest();
                    }
                }
                else
                {
                    winnerChestData.LeftTime -= 1;
                }
            });
        }
        else
        {
            TimerManager.Instance.DestroyTimer("WinnerChest");
        }
    }

    private void FreshLeagueChestData(int index, BoxInfo bData)
    {
        leagueChestsData[index] = bData;
        // Each league slot has its own timer key, such as "LeagueChest_2", so the slots count down
        // independently.
        string timerKey = "LeagueChest_" + index;
        // Listeners are called for all three slots, not only the changed one.
        for (int i = 0; i < leagueChestsData.Length; i++)
        {
            if (updateLeagueChest != null)
            {
                updateLeagueChest(i);
            }
        }

        // Only a slot in the open-in-progress state is counted down; any other state, or a null
        // slot, stops its timer.
        if (leagueChestsData[index] != null && leagueChestsData[index].State == (uint)BoxState.BYS_OPEN_IN_PROGRESS)
        {
            TimerManager.Instance.AddRepeatTimer(timerKey, 1f, delegate ()
            {
                // When the countdown runs out, the slot is switched to the open-ready state
                // locally before listeners are told, so they see it as ready.
                if (leagueChestsData[index].LeftTime == 0)
                {
                    leagueChestsData[index].State = (uint)BoxState.BYS_OPEN_READY;
                    TimerManager.Instance.DestroyTimer(timerKey);
                    for (int i = 0; i < leagueChestsData.Length; i++)
                    {
                        if (updateLeagueChest != null)
                        {
                            updateLeagueChest(i);
                        }
                    }
                }
                else
                {
                    leagueChestsData[index].LeftTime -= 1;
                }
            });
        }
        else
        {
            TimerManager.Instance.DestroyTimer(timerKey);
        }
    }

    /// <summary>
    /// Stops every countdown and empties all five slots; initialiazed and firstTimeToShow are left
    /// as they are.
    /// </summary>
    public void Clear()
    {
        TimerManager.Instance.DestroyTimer("FreeChest");
        TimerManager.Instance.DestroyTimer("WinnerChest");
        freeChestData = null;
        winnerChestData = null;

        for (int i = 0; i < leagueChestsData.Length; i++)
        {
            TimerManager.Instance.DestroyTimer("LeagueChest_" + i);
            leagueChestsData[i] = null;
        }
    }
}
