/*
 * Drives one reward slot in the daily missions strip. Awake reads the slot index from the last
 * character of the GameObject name and sets up a tip on the reward icon button. Start draws the
 * reward and subscribes to MissionsDataManager events, and OnDestroy removes those subscriptions.
 * Show reads the reward string of the mission at this index and sets the icon and count.
 * ShowMissionState then draws the slot as future, current or done, compared with missionIndex.
 * OnSingleMissionCompleted redraws only the slot just finished and the new current one.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.GameMain;
using Client.UI;

public class MissionItem : MonoBehaviour
{
    public Image rewardBgImage;
    public Image rewardIconImage;
    public Text rewardCountText;
    public GameObject inProcessEffect;
    public GameObject completeEffect;
    public GameObject completeMark;

    private Button rewardButton;
    private int mIndex;
    private bool mInitialiazed;

    void Awake()
    {
        // Only one character is read, so indexes run from 0 to 9: a name ending in 3 gives 3, and
        // a name ending in anything but a digit makes int.Parse throw.
        mIndex = int.Parse(gameObject.name.Substring(gameObject.name.Length - 1, 1));
        rewardButton = rewardIconImage.GetComponent<Button>();
        rewardButton.onClick.AddListener(() =>
        {
            // Tapping a slot beyond the current mission index shows a notify tip; tapping the
            // current slot or an earlier one does nothing here.
            if (MissionsDataManager.singleton.missionIndex < mIndex)
            {
                NotifyController.Instance.NotifyTip("text_sPop_fnsFrmrTChk", true);
            }
        });
    }

    void Start()
    {
        Show();
        MissionsDataManager.singleton.receieveSingleMissionReward += OnSingleMissionCompleted;
        MissionsDataManager.singleton.freshFullData += Show;
    }

    void OnDestroy()
    {
        MissionsDataManager.singleton.receieveSingleMissionReward -= OnSingleMissionCompleted;
        MissionsDataManager.singleton.freshFullData -= Show;
    }

    void OnEnable()
    {
        // Skips the redraw until Show has run once, because before that the icon and count have
        // not been set from mission data.
        if (!mInitialiazed)
        {
            return;
        }
        ShowMissionState();
    }

    void OnDisable()
    {
        // ShowMissionState never turns the complete effect on, so it shows only after a completion
        // event while the slot stays enabled.
        completeEffect.SetActive(false);
    }

    private void Show()
    {
        // If the data is not for today, nothing is drawn and mInitialiazed stays false, so
        // OnEnable keeps skipping too.
        if (!MissionsDataManager.singleton.isToday)
        {
            return;
        }
        // 根据任务序列MissionId显示奖励图标
        Game.DataMission data = Game.DataMissionManager.Instance.GetDataById(
            (int)MissionsDataManager.singleton.missions[mIndex].MissionId);

        string rewards = data.Rewards;
        // The reward format is itemId_amount: "1_100" gives itemId 1 and amount 100, shown as
        // X100.
        string[] rewardResults = rewards.Split('_');
        int itemId = int.Parse(rewardResults[0]);
        int amount = int.Parse(rewardResults[1]);
        Game.DataItem itemData = Game.DataItemManager.Instance.GetDataByItemId(itemId);
        rewardCountText.text = "X" + amount;
        // Item type 1 gets the coin pack icon and a gold count with green 200/256, about 0.78.
        // Every other type gets the gem pack icon and a blue-violet count.
        if (itemData.ItemType == 1)
        {
            rewardCountText.color = new Color(1f, 200f / 256, 0f);
            rewardIconImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_coinPack");
        }
        else
        {
            rewardCountText.color = new Color(0.55f, 0.55f, 1f);
            rewardIconImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_gemPack");
        }

        ShowMissionState();
        mInitialiazed = true;
    }

    private void ShowMissionState()
    {
        if (!MissionsDataManager.singleton.isToday)
        {
            return;
        }
        // Slots after missionIndex are future. The slot equal to it is current and shows the
        // in-process effect. Earlier slots are done: half transparent, with the count cleared.
        if (mIndex > MissionsDataManager.singleton.missionIndex)
        {
            rewardBgImage.sprite = GameManager.singleton.LoadSprite("ForMissionSpritesChange/tasks_panel_reward");
            rewardIconImage.color = new Color(1f, 1f, 1f);
            completeMark.SetActive(false);
            inProcessEffect.SetActive(false);
        }
        else if (mIndex == MissionsDataManager.singleton.missionIndex)     // 当前是這一步
        {
            rewardBgImage.sprite = GameManager.singleton.LoadSprite("ForMissionSpritesChange/tasks_panel_rewardselect");
            rewardIconImage.color = new Color(1f, 1f, 1f);
            completeMark.SetActive(false);
            inProcessEffect.SetActive(true);
        }
        else
        {
            rewardBgImage.sprite = GameManager.singleton.LoadSprite("ForMissionSpritesChange/tasks_panel_rewardcomplete");
            rewardIconImage.color = new Color(1f, 1f, 1f, 0.5f);
            rewardCountText.text = string.Empty;
            completeMark.SetActive(true);
            inProcessEffect.SetActive(false);
        }
    }

    private void OnSingleMissionCompleted(string rewards = "")
    {
        if (!MissionsDataManager.singleton.isToday)
        {
            return;
        }
        // With missionIndex now 3, slots 0 and 1 return here, slot 2 plays the complete effect,
        // slot 3 becomes current, and slots above 3 match neither branch and stay unchanged.
        if (mIndex < MissionsDataManager.singleton.missionIndex - 1)
        {
            return;
        }
        if (mIndex == MissionsDataManager.singleton.missionIndex - 1)
        {
            rewardBgImage.sprite = GameManager.singleton.LoadSprite("ForMissionSpritesChange/tasks_panel_rewardcomplete");
            rewardIconImage.color = new Color(1f, 1f, 1f, 0.5f);
            completeEffect.SetActive(true);
            completeMark.SetActive(true);
            inProcessEffect.SetActive(false);
            rewardCountText.text = string.Empty;
        }
        else if (mIndex == MissionsDataManager.singleton.missionIndex)
        {
            rewardBgImage.sprite = GameManager.singleton.LoadSprite("ForMissionSpritesChange/tasks_panel_rewardselect");
            rewardIconImage.color = new Color(1f, 1f, 1f);
            completeMark.SetActive(false);
            inProcessEffect.SetActive(true);
        }
    }
}
