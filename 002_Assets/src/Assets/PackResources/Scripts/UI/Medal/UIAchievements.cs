/*
 * Runs the achievements panel: a snapping horizontal list with one item per achievement, a detail
 * area for the centered item, and a points-based section reward. Awake caches the save, the
 * achievement and reward tables, and sets the snap page count. Start spawns the items and wires
 * the buttons and events. Scroll events update mSelectedIndex, which drives the detail texts,
 * progress bar, arrows and side tips. The section reward button either claims the reward for the
 * current rewardLevel or toggles a description popup that closes on a named 3 second timer.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Game;
using Client.GameMain;

public class UIAchievements : MonoBehaviour {

	public Text nameText;
	public Text descriptionText;
	public Text pointText;
	public Text rewardCountText;
	public Text processText;
	public Image processImage;
	public Image rewardIconImage;
	public Button rewardButton;
	public GameObject completeMark;
	public GameObject pointEffect;

	public Text sectionProcessText;
	public Image sectionProcessImage;
	public Image sectionRewardImage;
	/// <summary>
	/// Section reward button; its click handler is added in Start.
	/// </summary>
	public Button sectionReardButton;
	public Animator sectionRewardDescription;
	public Text sectionRewardNameText;
	public GameObject sectionRewardEffect;

	public ScrollRect scrollRect;
	private ScrollRectSnap scrollRectSnap;
	public AchievementItem itemObj;
	public GameObject leftArrow;
	public GameObject rightArrow;
	public GameObject leftTip;
	public GameObject rightTip;
	public GameObject sectionProcessTip;

	/// <summary>
	/// Index into mDataList of the centered item. Scroll events set it and OnEnable resets it to 0.
	/// </summary>
	private int mSelectedIndex;
	private List<DataAchievement> mDataList;
	private List<DataAchievement_reward> mRewardList;
	private AchievementsSave mSave;
	private List<AchievementItem> mItemsList = new List<AchievementItem>();

	private void Awake()
	{
		mSave = SaveDataManager.singleton.achievementsSave;
		mDataList = DataAchievementManager.Instance.DataList;
		mRewardList = DataAchievement_rewardManager.Instance.DataList;
		scrollRectSnap = scrollRect.GetComponent<ScrollRectSnap>();
		// One snap page per achievement, set in Awake so the count is in place before Start builds
		// the items.
		scrollRectSnap.screens = mDataList.Count;
	}

    // Use this for initialization
    void Start () {
			
		for(int i = 0; i < mDataList.Count; ++i)
		{
			AchievementItem go = Instantiate(itemObj, scrollRect.content) as AchievementItem;
			go.Show(mDataList[i], i);
			mItemsList.Add(go);
		}

		ShowSection();

		// Claims the selected achievement's reward. The receieveAchienementReward event,
		// subscribed below, refreshes the progress view afterwards.
		rewardButton.onClick.AddListener(() => {
			AudioManager.singleton.PlayPositive();
			mSave.SendReceieveReward(mDataList[mSelectedIndex].Id);
		});

		sectionReardButton.onClick.AddListener(() => {
			// rewardLevel indexes the next section reward. Once it reaches the end of mRewardList,
			// clicks do nothing.
			int level = AchievementsDataManager.singleton.rewardLevel;
			if(level >= mRewardList.Count)
			{
				return;
			}
			int curPoint = AchievementsDataManager.singleton.points;
			int needPoint = mRewardList[level].AchievementPoint;
			if(curPoint < needPoint)
			{
				RectTransform rtf = sectionRewardDescription.gameObject.GetComponent<RectTransform>();
				// Widths 0 and 200 are treated as the popup's resting sizes. Any other width means
				// it is mid-animation, and the click is ignored.
				if(rtf.sizeDelta.x != 0 && rtf.sizeDelta.x != 200)
				{
					//do nothing
				}
				else if(!mRewardDescOpen)
				{
					AudioManager.singleton.PlayNegative();
					// The animator is disabled in OnEnable and ShowSection, so the first open only
					// enables it. Later opens play "Open" explicitly.
					if(sectionRewardDescription.enabled)
					{
						sectionRewardDescription.Play("Open");
					}
					else
					{
						sectionRewardDescription.enabled = true;
					}
					mRewardDescOpen = true;
					// The named timer closes the popup after 3 seconds. The close branch below and
					// OnDisable destroy it by the same name.
					TimerManager.Instance.AddDelayTimer("AchievementRewardDesc", 3f, () => {
						sectionRewardDescription.Play("Close");
						mRewardDescOpen = false;
					});
				}
				else
				{
					TimerManager.Instance.DestroyTimer("AchievementRewardDesc");
					AudioManager.singleton.PlayNegative();
					sectionRewardDescription.enabled = true;
					sectionRewardDescription.Play("Close");
					mRewardDescOpen = false;
				}
			}
			else
			{
				AudioManager.singleton.PlayPositive();
				// Enough points: sends the claim request with the current level's point threshold.
				// receievePointReward then calls ShowSection.
				Common.Singleton<GameNetManager>.singleton.SendReceieveAchievementReward(2u, (uint)mRewardList[level].AchievementPoint);
			}
		});

		scrollRectSnap.StartScrollingEvent += StartScroll;
		scrollRectSnap.ScrollingEvent += Scrolling;
        scrollRectSnap.EndScrollingEvent += EndScroll;
		AchievementsDataManager.singleton.receieveAchienementReward += UpdateSelectedProcess;
		AchievementsDataManager.singleton.receievePointReward += ShowSection;
	}

	private void OnEnable()
	{
		mSelectedIndex = 0;
		// Returning to the panel always starts from the first achievement with the list scrolled
		// back to its origin.
		scrollRect.content.anchoredPosition = Vector2.zero;
		ShowSelected();

		leftArrow.SetActive(false);
		rightArrow.SetActive(true);
		leftTip.SetActive(false);
		rightTip.SetActive(showRightTip());
		sectionRewardDescription.enabled = false;
		mRewardDescOpen = false;
		RectTransform rtf = sectionRewardDescription.gameObject.GetComponent<RectTransform>();
		// Collapses the popup to width 0, one of the two resting widths the click handler accepts.
		rtf.sizeDelta = new Vector2(0, rtf.sizeDelta.y);
		Debuger.Log(LOGID.Old, rtf.sizeDelta);
	}

	private void OnDisable()
	{
		sectionRewardDescription.enabled = false;
		TimerManager.Instance.DestroyTimer("AchievementRewardDesc");
	}

	private void StartScroll(int index)
	{
		for(int i = 0; i < mItemsList.Count; ++i)
		{
			// isStill is false on every item while the list moves and true again in EndScroll.
			mItemsList[i].isStill = false;
		}
	}

	private void Scrolling(int index)
	{
		// Skips repeated callbacks for the same index, so the detail area is rebuilt only when the
		// selection changes.
		if(index == mSelectedIndex)
			return;
		
		mSelectedIndex = index;

		// For example, with 10 items at index 7 the left arrow shows (7 > 3) and the right arrow
		// hides (7 is not below 7).
		leftArrow.SetActive(mSelectedIndex > 3);
		rightArrow.SetActive(mSelectedIndex < (mDataList.Count - 3));

		ShowSelected();

		leftTip.SetActive(showLeftTip());
		rightTip.SetActive(showRightTip());
	}

	private void EndScroll(int index)
	{
		for(int i = 0; i < mItemsList.Count; ++i)
		{
			mItemsList[i].isStill = true;
		}

		// Runs Scrolling for the final index, so the snapped item is shown even if no scroll
		// callback reported it.
		Scrolling(index);
	}

	private void ShowSelected()
	{
		DataAchievement selectedData = mDataList[mSelectedIndex];
		nameText.text = Common.Singleton<GameManager>.singleton.GetUniformString(selectedData.Name);
		descriptionText.text = Common.Singleton<GameManager>.singleton.GetUniformString(selectedData.DescriptionKey);
		pointText.text = selectedData.Point.ToString();
		UpdateSelectedProcess();
		string rewardStr = selectedData.Rewards;
		// Rewards holds "itemId_count". For example, "1001_50" looks up item 1001 and shows "50".
		// A missing item leaves the old icon and count in place.
		string[] strs = rewardStr.Split('_');
		int itemId = int.Parse(strs[0]);
		DataItem rewardItem = DataItemManager.Instance.GetDataByItemId(itemId);
		if(rewardItem == null)
			return;
		rewardCountText.text = strs[1];
		if(rewardItem.ItemType == (int)EnumCurrencyType.Coin)
		{
			rewardIconImage.sprite = Common.Singleton<GameManager>.singleton.LoadSprite("ItemIcons/item_icon_coinPack");
			rewardCountText.color = new Color(1, 0.78125f, 0f);
		}
		else if(rewardItem.ItemType == (int)EnumCurrencyType.Diamond)
		{
			rewardIconImage.sprite = Common.Singleton<GameManager>.singleton.LoadSprite("ItemIcons/item_icon_gemPack");
			rewardCountText.color = new Color(0.59375f, 0.57f, 1);
		}
		else
		{
			rewardIconImage.sprite = Common.Singleton<GameManager>.singleton.LoadSprite(rewardItem.Icon);
			rewardCountText.color = Color.white;
		}
	}

	private void UpdateSelectedProcess()
	{
		DataAchievement selectedData = mDataList[mSelectedIndex];
		int curValue = 0;
		// An ARWIN achievement always needs 1 and shows 0 until it is claimable or completed.
		int needValue = selectedData.GameCondition == (int)EnumAchievementCondition.ARWIN ? 1 : selectedData.ConditionCount;
		bool isInAlert = mSave.IsAchievementInAlert(selectedData.Id);
		bool isCompleted = AchievementsDataManager.singleton.HasAchievementCompleted(selectedData.Id);
		// Completed wins over claimable: a completed entry shows the mark, a claimable one shows
		// the button, and others show live progress.
		if(isCompleted)
		{
			curValue = needValue;
			rewardButton.gameObject.SetActive(false);
			completeMark.SetActive(true);
		}
		else if(isInAlert)
		{
			curValue = needValue;
			rewardButton.gameObject.SetActive(true);
			completeMark.SetActive(false);
		}
		else
		{
			if(selectedData.GameCondition == (int)EnumAchievementCondition.PLAYGAME && selectedData.AddUp == 0)
			{
				// A PLAYGAME entry with AddUp 0 compares the best single-game score. The others
				// use the cumulative progress for the condition.
				curValue = SaveDataManager.singleton.PVPSave.bestScoreInOneGame;
			}
			else if(selectedData.GameCondition == (int)EnumAchievementCondition.ARWIN)
			{
				curValue = 0;
			}
			else
			{
				curValue = AchievementsDataManager.singleton.GetAchievementProcess(selectedData.GameCondition);
			}
			rewardButton.gameObject.SetActive(false);
			completeMark.SetActive(false);
		}
		processText.text = curValue + "/" + needValue;
		// Bar width is cur/need*372, kept between 30 and 372. For example, 5/20 gives 93, 1/50
		// gives 30, and 30/20 gives 372.
		float barLength = ((((float)curValue) / needValue) * 372 > 30 ? 
			((((float)curValue) / needValue) * 372 > 372 ? 372 : (((float)curValue) / needValue) * 372) : 30);
		processImage.rectTransform.sizeDelta = new Vector2(barLength, 40);
		// The section bar always uses the raw rewardLevel; ShowSectionProcess clamps it itself.
		ShowSectionProcess(AchievementsDataManager.singleton.rewardLevel);
	}

	private void ShowSection()
	{
		// Clamps to the last reward, so once every reward is claimed the final one stays
		// displayed.
		int level = Mathf.Min(AchievementsDataManager.singleton.rewardLevel, mRewardList.Count - 1);
		ShowSectionProcess(level);

		string rewardStr = mRewardList[level].Rewards;
		string[] temp = rewardStr.Split('_');
		int itemId = int.Parse(temp[0]);
		DataItem rewardItem = DataItemManager.Instance.GetDataByItemId(itemId);
		if(rewardItem == null)
			return;
		Sprite tex = null;
		if(rewardItem.ItemType == (int)EnumCurrencyType.Coin)
		{
			tex = Common.Singleton<GameManager>.singleton.LoadSprite("ItemIcons/item_icon_coinPack");
		}
		else if(rewardItem.ItemType == (int)EnumCurrencyType.Diamond)
		{
			tex = Common.Singleton<GameManager>.singleton.LoadSprite("ItemIcons/item_icon_gemPack");
		}
		else
		{
			tex = Common.Singleton<GameManager>.singleton.LoadSprite(rewardItem.Icon);
		}
		if(tex == null)
			return;
		sectionRewardImage.sprite = tex;

		// Disables the popup animator. The next click that opens the popup re-enables it.
		sectionRewardDescription.enabled = false;

		if(rewardItem.ItemType == (int)EnumCurrencyType.Coin)
		{
			sectionRewardNameText.text = "X" + temp[1];
			sectionRewardNameText.color = new Color(1, 0.78125f, 0f);
		}
		else if(rewardItem.ItemType == (int)EnumCurrencyType.Diamond)
		{
			sectionRewardNameText.text = "X" + temp[1];
			sectionRewardNameText.color = new Color(0.59375f, 0.57f, 1);
		}
		else
		{
			sectionRewardNameText.text = Common.Singleton<GameManager>.singleton.GetUniformString(rewardItem.Name);
			sectionRewardNameText.color = Color.white;
		}
	}

	private void ShowSectionProcess(int level)
	{
		// For example, with 5 rewards a level of 5 shows row 4. The glow and tip appear once the
		// points reach the threshold.
		if(level >= mRewardList.Count)
		{
			level = mRewardList.Count - 1;
		}
		int curPoint = AchievementsDataManager.singleton.points;
		int needPoint = mRewardList[level].AchievementPoint;
		sectionProcessText.text = curPoint + "/" + needPoint;
		sectionProcessImage.fillAmount = ((float)curPoint) / needPoint;

		sectionRewardEffect.SetActive(curPoint >= needPoint);
		sectionProcessTip.SetActive(curPoint >= needPoint);
	}

	/// <summary>
	/// True only if an achievement awaiting claim lies at index selected+4 or later. For example,
	/// at selected 2 the scan starts at 6.
	/// </summary>
	private bool showRightTip()
	{
		if(!mSave.hasAchievementsInAlert)
			return false;
		if(mSelectedIndex > (mDataList.Count - 5))
		{
			return false;
		}
		for(int i = mSelectedIndex + 4; i < mDataList.Count; ++i)
		{
			if(!mSave.IsAchievementInAlert(mDataList[i].Id))
				continue;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Scans indices 0 up to selected-4. Because of the check below, it never runs before index 4.
	/// </summary>
	private bool showLeftTip()
	{
		if(!mSave.hasAchievementsInAlert)
			return false;
		if(mSelectedIndex < 4)
		{
			return false;
		}
		for(int i = 0; i < (mSelectedIndex - 3); ++i)
		{
			if(!mSave.IsAchievementInAlert(mDataList[i].Id))
				continue;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tracks whether the reward popup is open. The button handler, the close timer and OnEnable
	/// set it.
	/// </summary>
	private bool mRewardDescOpen = false;

	/// <summary>
	/// Shows the point effect for 1 second using a named delay timer.
	/// </summary>
	public void ShowPointEffect()
	{
		pointEffect.SetActive(true);
		TimerManager.Instance.AddDelayTimer("AchievementPointEffect", 1f, () => {
            pointEffect.SetActive(false);
        });
	}
}
