/*
 * View for the daily missions panel. It reads state from the MissionsDataManager singleton and
 * sends claim requests through GameNetManager. Start wires the buttons, draws the view, and
 * subscribes to reward and refresh callbacks only during an active day. ShowView picks the today
 * or next-day layout. ShowMissionInfo draws the current mission's progress, or, once missionIndex
 * passes maxMissionIndex, runs the daily-reward flow. Update rewrites the countdown text every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using Client.GameMain;
using Client.UI;
using Game;
using Elvizo;

public class UIDailyMissions : MonoBehaviour {
    public Image rewardIconImage;
    public Image processBarImage;
    public Text missionTitle;
    public Text descriptionText;
    public Text timeText;
    public Text processText;
    public Button receieveButton;
    public Button receieveDailyRewardButton;
    public GameObject dailyReward;
    public GameObject today;
    public GameObject nextDay;
    public GameObject nextDayAnimation;
    public GameObject missions;

    public GameObject missionProcess;
    public GameObject[] particles;

    public Button debugButton;

    void Start () {
        receieveButton.onClick.AddListener (()=>{
            AudioManager.singleton.PlayPositive();
            // Claims the current mission. The server reply comes back through
            // ReceieveMissionReward and receieveSingleMissionReward into ShowMissionInfo.
            GameNetManager.singleton.SendReceieveMissionReward((uint)MissionsDataManager.singleton.currentMission.Id);
        });
        receieveDailyRewardButton.onClick.AddListener (()=>{
            // After the day ends this only shows a come-back-tomorrow tip. While missions remain
            // (index 0 to 2) it names the reward item. Past that it does nothing.
            if (!MissionsDataManager.singleton.isToday) {
                NotifyController.Instance.NotifyTip("text_task_popComeTomorrow", true);
                return;
            }
            if (MissionsDataManager.singleton.missionIndex <= MissionsDataManager.maxMissionIndex) {
                int itemId = (int)MissionsDataManager.singleton.rewardItem.ItemId;
                DataItem item = DataItemManager.Instance.GetDataByItemId(itemId);
                if (item == null) {
                    return;
                }
                string itemName = GameManager.singleton.GetUniformString(item.Name);
                string msg = GameManager.singleton.GetUniformString("text_task_popGiftInfo", new string[]{ itemName});
                NotifyController.Instance.NotifyTip(msg, false);
            }
        });
        if (ALLETOR.DebugMode.IsDebug) {
            debugButton.gameObject.SetActive(true);
            debugButton.onClick.AddListener (Debug);
        } else {
            debugButton.gameObject.SetActive(false);
        }
        ShowView();
        // Subscriptions happen only for an active day. OnDestroy still removes them, and removing
        // a handler that was never added has no effect.
        if (!MissionsDataManager.singleton.isToday) {
            return;
        }
        MissionsDataManager.singleton.receieveSingleMissionReward += ShowMissionInfo;
        MissionsDataManager.singleton.freshFullData += ShowView;
    }

    /// <summary>
    /// Unity calls OnEnable before Start on the first activation, so this draw comes before the one
    /// in Start. An empty reward string means no per-mission reward display.
    /// </summary>
    void OnEnable() {
        if (!MissionsDataManager.singleton.isToday) {
            return;
        }
        ShowMissionInfo(string.Empty);
    }

    void Update() {
        timeText.text = PublicMethods.singleton.TimeToString(MissionsDataManager.singleton.missionsFreshTimeLeft);
    }

    void OnDestroy() {
        MissionsDataManager.singleton.receieveSingleMissionReward -= ShowMissionInfo;
        MissionsDataManager.singleton.freshFullData -= ShowView;
    }

  
    /// <summary>
    /// The today layout sets the reward icon by item type. Coins and jewels use fixed pack icons,
    /// and vouchers use the item's Icon with "1" appended.
    /// </summary>
    void ShowView() {
        if (MissionsDataManager.singleton.isToday) {
            today.SetActive(true);
            nextDay.SetActive(false);
            missions.SetActive(true);
            int itemId = (int)MissionsDataManager.singleton.rewardItem.ItemId;
            DataItem item = DataItemManager.Instance.GetDataByItemId(itemId);
            if (item.ItemType == (int)ITEM_TYPE.COINS) {
                rewardIconImage.sprite = Common.Singleton<GameManager>.singleton.LoadSprite("ItemIcons/item_icon_coinPack");
            } else if (item.ItemType == (int)ITEM_TYPE.JEWELS) {
                rewardIconImage.sprite = Common.Singleton<GameManager>.singleton.LoadSprite("ItemIcons/item_icon_gemPack");
            } else if (item.ItemType == (int)ITEM_TYPE.VOUCHER) {
                rewardIconImage.sprite = Common.Singleton<GameManager>.singleton.LoadSprite(item.Icon + 1.ToString());
            } else {
                rewardIconImage.sprite = Common.Singleton<GameManager>.singleton.LoadSprite(item.Icon);
            }
            ShowMissionInfo();
        } else {
            ShowTomorrow();
            nextDayAnimation.SetActive(true);
        }
    }

    /// <summary>
    /// rewards is the claimed mission's reward string, or empty when just redrawing.
    /// </summary>
    void ShowMissionInfo(string rewards = "") {
        // All missions claimed: with no reward string the daily-reward dialog opens at once.
        // Otherwise the mission's reward display plays first and hides the reward and animation
        // objects before the dialog. ShowTomorrow runs after the dialog.
        if (MissionsDataManager.singleton.missionIndex > MissionsDataManager.maxMissionIndex) {
            today.SetActive(false);
            missionTitle.text = GameManager.singleton.GetUniformString("text_task_inGmHint");
            if (string.IsNullOrEmpty(rewards)) {
                DlgReceieveDailyReward.singleton.Show(rewardIconImage.sprite, ShowTomorrow);
                nextDayAnimation.SetActive(true);
            } else {
                PublicMethods.singleton.GetReward(rewards, ()=>{
                    dailyReward.SetActive(false);
                    nextDayAnimation.SetActive(false);
                    DlgReceieveDailyReward.singleton.Show(rewardIconImage.sprite, ShowTomorrow);
                });
            }
        } else {
            today.SetActive(true);
            descriptionText.text = GameManager.singleton.GetUniformString(MissionsDataManager.singleton.currentMission.DescriptionKey);
            descriptionText.rectTransform.anchoredPosition = new Vector2(0, 25);
            int conditionCount = MissionsDataManager.singleton.currentMission.ConditionCount;
            int currentProcess = 0;
            // Any state numerically at or above WaitComplete counts as finished and shows the
            // claim button.
            bool conditionFinished = MissionsDataManager.singleton.missions[MissionsDataManager.singleton.missionIndex].State >= (uint)MissionState.WaitComplete;
            if (conditionFinished) {
                currentProcess = conditionCount;
            } else {
                // Unfinished progress is capped one below the target, so the panel never shows
                // full before the server confirms. For example, target 10 and recorded 12 shows
                // 9/10.
                currentProcess = Mathf.Min(SaveDataManager.singleton.missionsSave.recordedMissionProcess, conditionCount - 1); 
            }
            // Bar width is the fraction times 372, with a floor of 30. For example, 3/10 gives
            // 111.6 and 0/10 gives 30.
            float progress = Mathf.Max(30, (float)currentProcess / (float)conditionCount * 372);
                
            processBarImage.rectTransform.sizeDelta = new Vector2(progress, 40);
            processText.text = PublicMethods.singleton.StringBuilder(currentProcess, "/", conditionCount);
            missionProcess.SetActive (true);
            receieveButton.gameObject.SetActive(conditionFinished);
            // The title shows the mission number from 1, so index 0 reads as 1.
            missionTitle.text = GameManager.singleton.GetUniformString("text_task_taskName") + (MissionsDataManager.singleton.missionIndex + 1);
            if (string.IsNullOrEmpty(rewards)) {
                return;
            }
            PublicMethods.singleton.GetReward(rewards, null);
        }
    }

    void ShowTomorrow() {
        today.SetActive(false);
        nextDay.SetActive(true);
        missions.SetActive(false);
        missionTitle.text = GameManager.singleton.GetUniformString("text_task_nxtDHint");
    }

    public void SstParticles(bool isFocus) {
        for (int i = 0; i < particles.Length; i++) {
            particles[i].SetActive(isFocus);
        }
    }

    /// <summary>
    /// Debug-only shortcut: forces the counter to the target and sends completion. It redraws at
    /// once, before the server replies.
    /// </summary>
    void Debug() {
        MissionsDataManager.singleton.missionConditionCount = MissionsDataManager.singleton.currentMission.ConditionCount;   
        GameNetManager.singleton.SendCompleteMission((uint)MissionsDataManager.singleton.currentMission.Id);
        ShowMissionInfo();
    }
}
