/*
 * Runs the revive countdown panel shown after a PVE death. Each time it is enabled, it resets the
 * countdown and rebuilds the revive button. The button is either a free revive or a paid one,
 * whose coin or diamond price is read from the revive price table for the current level and
 * checkpoint. Missing or malformed price data closes the panel through Hide. FixedUpdate advances
 * the countdown, fills the timer images and closes the panel when time runs out, pausing while a
 * shortage dialog or video ad is up until either purchase dialog raises endCharge.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.GameMain;
using Games.GlobalDefine;

using TCommonUI = Client.UI.UICommon.DlgBase<Client.UI.DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>;

public class PVERevivePanel : ElvizoPanel
{
    private const int COIN_ITEM_ID = 10000;
    private const int DIAMOND_ITEM_ID = 10001;

    public UnityEngine.UI.Image moneyIconImage;
    public UnityEngine.UI.Text timeText;
    public UnityEngine.UI.Text costText;
    public UnityEngine.UI.Button reviveButton;
    public UnityEngine.UI.Button adButton;
    public UnityEngine.UI.Image[] filledImages;

    public GameObject coinObject;
    public GameObject diamondObject;
    public UnityEngine.UI.Text heldMoneyCountText;
    public GameObject heldMoney;

    public GameObject free;

    /// <summary>
    /// Countdown length in seconds, compared against mTimeCount.
    /// </summary>
    public int reviveWaitingTime;
    private float mTimeCount = 0f;
    private float mSoundCount = 0f;
    private bool mCounting = false;

    /// <summary>
    /// Placeholders; the paid path replaces both with the parsed price before they are used.
    /// </summary>
    private int mCostValue = 50;
    private int mCostType = 1;

    private void Awake()
    {

    }

    private void Update()
    {

    }
    void OnEnable()
    {
        mTimeCount = 0;
        mSoundCount = 0;
        // OnEnable runs every time the panel is shown, so old listeners are removed first to keep
        // one click from firing several revives.
        reviveButton.onClick.RemoveAllListeners();
        timeText.text = reviveWaitingTime.ToString();
        Debuger.Log(LOGID.Old, "" + "等待时间" + reviveWaitingTime.ToString());
        if (SpellsAndEffectsManager.instance.freeRevivable)
        {
            reviveButton.onClick.AddListener(Revive);
            free.SetActive(true);
            moneyIconImage.gameObject.SetActive(false);
            costText.gameObject.SetActive(false);
            heldMoney.SetActive(false);
        }
        else
        {
            if (GameConditionController.singleton == null)
            {
                Hide();
                return;
            }
            // The number of passed checkpoints picks the price entry; with none passed, the panel
            // closes at once.
            int itemID = GameConditionController.singleton.passedCheckPointsCount;
            if (itemID == 0)
            {
                Hide();
                return;
            }
            // Converts the checkpoint count to a zero-based entry index.
            itemID -= 1;
            int packID = GameController.Instance.stageData.levelPackNumber;
            int levelID = GameController.Instance.stageData.levelNumber;
            // Price rows are keyed by pack times 10000 plus level, so pack 2, level 15 reads row
            // 20015.
            int finalID = packID * 10000 + levelID;
            var price = Game.DataPve_revivepriceManager.Instance.GetDataByID(finalID);
            if (price == null)
            {
                Hide();
                return;
            }
            // ReviveCost holds one "type_value" entry per checkpoint, separated by ';', and
            // indexes past the end reuse the last entry. With 3 checkpoints passed and
            // "10001_20;10001_40", itemID 2 is clamped to 1, giving type 10001 and value 40.
            string[] items = price.ReviveCost.Split(';');
            if (itemID >= items.Length)
            {
                itemID = items.Length - 1;
            }

            if (itemID < 0)
            {
                Hide();
                return;
            }
            string[] value = items[itemID].Split('_');
            // An entry that does not split into exactly two parts on '_' closes the panel.
            if (value.Length != 2)
            {
                Hide();
                return;
            }

            // A type that fails to parse becomes 0 and then fails the coin-or-diamond check below,
            // which closes the panel; a value that fails to parse becomes 0, a zero cost.
            if (int.TryParse(value[0], out mCostType))
            {
                Debuger.Log(LOGID.Old, "PVE revive costtype = " + mCostType);
            }
            else
            {
                Debuger.Log(LOGID.Old, "PVE revive costtype err " + value[0]);
                mCostType = 0;
            }

            if (int.TryParse(value[1], out mCostValue))
            {
                Debuger.Log(LOGID.Old, "PVE revive costvalue = " + mCostValue);
            }
            else
            {
                Debuger.Log(LOGID.Old, "PVE revive costvalue err " + value[1]);
                mCostValue = 0;
            }

            if (!(mCostType == COIN_ITEM_ID || mCostType == DIAMOND_ITEM_ID))
            {
                Hide();
                return;
            }
            RefreashHeldMoneyInfo();
            heldMoney.SetActive(true);
            costText.text = mCostValue.ToString();
            free.SetActive(false);
            moneyIconImage.gameObject.SetActive(true);
            costText.gameObject.SetActive(true);
            reviveButton.onClick.AddListener(() =>
            {
                // Clicks in the last half second of the countdown are ignored; with a 10 second
                // wait, a click at 9.6 seconds elapsed does nothing.
                if (mTimeCount + 0.5f > reviveWaitingTime)
                {
                    return;
                }

                int heldValue = 0;
                if (mCostType == COIN_ITEM_ID)
                {
                    heldValue = SaveManager.Instance.coins;
                }
                else if (mCostType == DIAMOND_ITEM_ID)
                {
                    heldValue = SaveManager.Instance.diamonds;
                }
                else
                {
                    return;
                }

                // On a shortfall, the countdown pauses and the shortage dialog opens with the
                // missing amount, so 30 held against a cost of 50 asks for 20; OnChargeEnd later
                // resumes counting.
                if (heldValue < mCostValue)
                {
                    mCounting = false;
                    int type = mCostType == COIN_ITEM_ID ? (int)DlgMoneyEmergencyBehaviour.eShowDlgType.COIN_NOT_ENOUGH : (int)DlgMoneyEmergencyBehaviour.eShowDlgType.DIAMOND_NOT_ENOUGH;
                    TCommonUI.singleton.ShowUI(type, mCostValue - heldValue);
                }
                else
                {
                    // Coins are reduced through both ReduceCoins and ChangeNotSavedCoin, diamonds
                    // through ReduceDiamonds alone, and only then does the revive run.
                    if (mCostType == COIN_ITEM_ID)
                    {
                        SaveManager.Instance.ReduceCoins(mCostValue);
                        SaveManager.Instance.ChangeNotSavedCoin(-1 * mCostValue);
                    }
                    else
                    {
                        SaveManager.Instance.ReduceDiamonds(mCostValue);
                    }
                    Revive();
                    SaveDataManager.singleton.PVESave.reviveInPVECount++;
                    AchievementsDataManager.singleton.CheckAchievements((int)eAchievementType.REVIVE_X_TIMES_IN_PvP, SaveDataManager.singleton.reviveCount, true);
                }
                return;
            });
        }
        adButton.onClick.RemoveAllListeners();
        adButton.onClick.AddListener(OnButtonShowVideo);
        if (GameController.Instance.ShowADTimesInFight < 3 && msyandroidCallback.videoAdv && GameController.Instance.getFreeCoinGiftOK_Death)
        {
            adButton.gameObject.SetActive(false);
        }
        else
        {
            adButton.gameObject.SetActive(false);     // 隐藏广告按钮
        }
        // Counting is switched on only at the end of a setup that did not close the panel.
        mCounting = true;

        // Subscribed on every enable and removed in OnDisable, so each visible panel holds one
        // OnChargeEnd per purchase dialog.
        Client.UI.UICommon.DlgBase<Client.UI.DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton.endCharge += OnChargeEnd;
        Client.UI.UICommon.DlgBase<Client.UI.DlgPurchaseSuccess, DlgPurchaseSuccessBehaviour>.singleton.endCharge += OnChargeEnd;
    }

    /// <summary>
    /// Sets the price icon, the shown wallet and the held amount for the cost type; any other type
    /// changes nothing.
    /// </summary>
    void RefreashHeldMoneyInfo()
    {
        if (mCostType == COIN_ITEM_ID)
        {
            moneyIconImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/global_icon_coin");
            coinObject.SetActive(true);
            diamondObject.SetActive(false);
            heldMoneyCountText.text = SaveManager.Instance.coins.ToString();
            heldMoneyCountText.color = PublicMethods.GetColorWithCostType((int)eMoneyType.COIN);
        }
        else if (mCostType == DIAMOND_ITEM_ID)
        {
            moneyIconImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/global_icon_gem");
            coinObject.SetActive(false);
            diamondObject.SetActive(true);
            heldMoneyCountText.text = SaveManager.Instance.diamonds.ToString();
            heldMoneyCountText.color = PublicMethods.GetColorWithCostType((int)eMoneyType.DIAMOND);
        }
    }
    //弹出播放视频广告的对话框
    private void OnButtonShowVideo()
    {
        AudioManager.singleton.PlayPositive();
        Client.UI.UICommon.DlgBase<Client.UI.DlgCommonLoading, DlgCommonLoadingBehaviour>.singleton.SetVisible(true);
        Debuger.Log(LOGID.GG, "视频广告--- 播放视频广告");
        Assets.Plugins.JSDataSDK.JSData.inst.onSetupVideoAd();
        // The countdown stops while the ad is loading or playing.
        mCounting = false;
    }

    void OnDisable()
    {
        Client.UI.UICommon.DlgBase<Client.UI.DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton.endCharge -= OnChargeEnd;
        Client.UI.UICommon.DlgBase<Client.UI.DlgPurchaseSuccess, DlgPurchaseSuccessBehaviour>.singleton.endCharge -= OnChargeEnd;
    }

    /// <summary>
    /// Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step, so the countdown advances
    /// by fixed steps.
    /// </summary>
    private void FixedUpdate()
    {
        if (!mCounting)
        {
            return;
        }

        // The panel closes once elapsed time passes the wait.
        if (mTimeCount > reviveWaitingTime)
        {
            Hide();
            return;
        }
        // The count sound plays about once per second of elapsed time.
        if (mSoundCount >= 1f)
        {
            AudioManager.singleton.PlayRevieCount();
            mSoundCount = 0;
        }
        mSoundCount += Time.deltaTime;
        mTimeCount += Time.deltaTime;
        // percent runs from 1 down to 0; with a 10 second wait and 2.3 seconds elapsed, the images
        // fill to 0.77 and the text shows ceil(7.7) = 8.
        float percent = (reviveWaitingTime - mTimeCount) / reviveWaitingTime;
        for (int i = 0; i < filledImages.Length; i++)
        {
            filledImages[i].fillAmount = percent;
        }
        timeText.text = Mathf.CeilToInt(reviveWaitingTime - mTimeCount).ToString();
    }

    /// <summary>
    /// Shared by the free button, the paid button and the video reward. It flags a revive, counts
    /// it, restarts the run with true and logs an analytics event with the level key, checkpoint
    /// and revive count.
    /// </summary>
    private void Revive()
    {
        AudioManager.singleton.PlayPositive();
        GameController.Instance.IsRevive = true;
        GameController.Instance.CurPVEReviveCount += 1;
        GameController.Instance.RestartGame(true);
        GameConditionController.singleton.reviveInPVE = true;
        Dictionary<string, string> tempValues = new Dictionary<string, string>();
        tempValues["PVE_Level"] = (GameController.Instance.stageData.levelPackNumber * 10000 + GameController.Instance.stageData.levelNumber).ToString();
        tempValues["Current_Checkpoint"] = GameController.Instance.CurCheckpoint.ToString();
        tempValues["Revive_Times"] = GameController.Instance.CurPVEReviveCount.ToString();
        GameManager.singleton.ToggleUMengEvent("regular_PVE_Revive", tempValues, false);
    }

    /// <summary>
    /// Moves the countdown forward half a second unless fewer than 0.8 seconds would remain; with a
    /// 10 second wait, 9.1 elapsed becomes 9.6, while 9.3 stays as it is.
    /// </summary>
    public void OnReduceTime()
    {
        if (mTimeCount + 0.8f < reviveWaitingTime)
        {
            mTimeCount += 0.5f;
        }
    }

    /// <summary>
    /// Every closing path, including timeout and bad price data, goes through this call.
    /// </summary>
    void Hide()
    {
        IngameGuiManager.ShowPVEResultPanel(false);
    }

    /// <summary>
    /// After a purchase dialog ends, counting resumes and the held amount is redrawn, since the
    /// wallet may have changed.
    /// </summary>
    void OnChargeEnd()
    {
        mCounting = true;
        RefreashHeldMoneyInfo();
    }

    void OnVideoShowHandler()
    {
        Debuger.Log(LOGID.Old, "OnVideoShowHandler");
        Client.UI.UICommon.DlgBase<Client.UI.DlgCommonLoading, DlgCommonLoadingBehaviour>.singleton.SetVisible(false);
    }

    /// <summary>
    /// After a rewarded video, the revive runs like a paid one. The current time, scaled by 1000 as
    /// a long, is stored as the last death gift time, saved locally and pushed to the server.
    /// </summary>
    void OnVideoRewardHandler()
    {
        Debuger.Log(LOGID.Old, "视频广告关闭通知Revive");

        Revive();
        SaveDataManager.singleton.PVESave.reviveInPVECount++;
        AchievementsDataManager.singleton.CheckAchievements((int)eAchievementType.REVIVE_X_TIMES_IN_PvP, SaveDataManager.singleton.reviveCount, true);
        long timeNow = DailyTimeController.Instance.curTime * 1000L;
        SaveManager.Instance.LastGetFreeCoinGiftTimeDeath = timeNow;
        SaveManager.Instance.Save(SaveDataType.MainMenuSaveData, false);
        SaveManager.Instance.SaveToServer();
        GameController.Instance.getTimeDeath();
        GameController.Instance.NewMethodDeath();
    }
}
