/*
 * One card in a horizontally scrolling achievement list. Show must be called first. It caches the
 * parent and grandparent RectTransforms, the save and data, fills progress and icon, and
 * subscribes UpdateProcess to reward events. Until then Update and OnEnable do nothing. While
 * isStill is false, Update scales the card between 0.6 and 1 and lifts it up to 15 units by how
 * near its slot is to the visible centre. UpdateProcess picks a claimed, alert or in-progress
 * state and greys the icon when progress is zero.
 */
using UnityEngine;
using UnityEngine.UI;

using Game;

public class AchievementItem : MonoBehaviour
{
    public Image iconImage;
    public Text pointText;
    public Text processText;

    public GameObject frame;
    public GameObject completeMark;
    public GameObject alert;

    /// <summary>
    /// 未完成状态的材质
    /// </summary>
    public Material blackWhiteMat;

    public RectTransform rect;

    [HideInInspector]
    public bool isStill = true;

    private RectTransform mParent;
    private RectTransform mContect;

    private const float defaultScale = 0.6f;
    private const float maxYOffset = 15f;
    private float mDistance;
    private bool mInitialiazed;
    private int mIndex;
    private DataAchievement mData;
    private AchievementsSave mSave;

    private void Update()
    {
        if (!mInitialiazed)
        {
            return;
        }

        if (isStill)
        {
            return;
        }

        // All three values share one frame in which origin (-content x) lies midway between the
        // borders, each half a slot width away.
        float rect_x = mParent.anchoredPosition.x - 0.5f * mDistance;//rect的x
        float leftBorder = 0.5f * mDistance - mContect.anchoredPosition.x;//滑动到左界限的距离
        float rightBorder = -0.5f * mDistance - mContect.anchoredPosition.x;//滑动到右界限的距离

        // Outside the band the card gets the resting pose of 0.6 scale and no lift.
        if (rect_x >= leftBorder || rect_x <= rightBorder)
        {
            rect.localScale = new Vector3(defaultScale, defaultScale);
            rect.anchoredPosition = Vector2.zero;
            return;
        }

        float max = 0f;
        float origin = -mContect.anchoredPosition.x;

        // Example: width 100, content x -200, parent x 260 gives rect_x 210, origin 200 and left
        // border 250. That makes max (250-210)/50 = 0.8, scale 0.92 and a lift of 12.
        if (rect_x >= origin && rect_x < leftBorder)
        {
            max = (leftBorder - rect_x) / (leftBorder - origin);
        }
        else
        {
            // This side mirrors the left: max rises from 0 at the right border to 1 at origin.
            max = (rect_x - rightBorder) / (origin - rightBorder);
        }

        float scale = defaultScale + max * (1 - defaultScale);
        rect.localScale = new Vector3(scale, scale);
        rect.anchoredPosition = new Vector2(0, max * maxYOffset);
    }

    /// <summary>
    /// Progress is re-read on every reactivation, and the pose resets as in Show: index 0 gets full
    /// size and a raised position, the others the resting pose.
    /// </summary>
    private void OnEnable()
    {
        if (!mInitialiazed)
        {
            return;
        }

        UpdateProcess();

        if (mIndex == 0)
        {
            rect.localScale = Vector3.one;
            rect.anchoredPosition = new Vector2(0, maxYOffset);
        }
        else
        {
            rect.localScale = new Vector3(defaultScale, defaultScale);
            rect.anchoredPosition = Vector2.zero;
        }
    }

    private void OnDestroy()
    {
        // Only Show subscribes, so the handler is removed only after Show has run.
        if (mInitialiazed)
        {
            AchievementsDataManager.singleton.receieveAchienementReward -= UpdateProcess;
        }
    }

    /// <summary>
    /// rect's parent and grandparent must carry RectTransforms. The parent's width becomes
    /// mDistance, the slot width used by Update.
    /// </summary>
    public void Show(DataAchievement aData, int index)
    {
        mParent = rect.parent.GetComponent<RectTransform>();
        mContect = mParent.parent.GetComponent<RectTransform>();

        mSave = SaveDataManager.singleton.achievementsSave;
        mData = aData;
        mIndex = index;

        mDistance = mParent.sizeDelta.x;

        UpdateProcess();

        iconImage.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite(mData.IconPath);

        if (index == 0)
        {
            rect.localScale = Vector3.one;
            rect.anchoredPosition = new Vector2(0, maxYOffset);
        }
        else
        {
            rect.localScale = new Vector3(defaultScale, defaultScale);
            rect.anchoredPosition = Vector2.zero;
        }

        name = "Item" + index;
        // If the object was inactive, the OnEnable this triggers returns early, because
        // mInitialiazed is still false.
        gameObject.SetActive(true);

        mInitialiazed = true;

        AchievementsDataManager.singleton.receieveAchienementReward += UpdateProcess;
    }

    private void UpdateProcess()
    {
        int count = 0;
        // SeqWinInVoidRace counts as a single step, so its total is 1 whatever ConditionCount
        // holds.
        int total = mData.GameCondition == (int)AchievementCondition.SeqWinInVoidRace ? 1 : mData.ConditionCount;

        bool needAlert = mSave.IsAchievementInAlert(mData.Id);
        bool hasObtainedReward = AchievementsDataManager.singleton.HasAchievementCompleted(mData.Id);

        // A claimed reward shows full progress and the complete mark. The alert branch also shows
        // full progress, but with points and the alert badge.
        if (hasObtainedReward)
        {
            pointText.gameObject.SetActive(false);
            count = total;
            completeMark.SetActive(true);
            alert.SetActive(false);
        }
        else if (needAlert)
        {
            pointText.gameObject.SetActive(true);
            pointText.text = mData.Point.ToString();
            count = total;
            completeMark.SetActive(false);
            alert.SetActive(true);
        }
        else
        {
            pointText.gameObject.SetActive(true);
            pointText.text = mData.Point.ToString();
            /// 这三四个是需要特殊处理的
            if (mData.GameCondition == (int)AchievementCondition.PlayerScore && mData.AddUp == 0)
            {
                // Score achievements with AddUp 0 compare the best single-game score against the
                // total, not a running sum.
                count = SaveDataManager.singleton.PVPSave.bestScoreInOneGame;
                /// 这个成就需要重新完成才能达成
            }
            else if (mData.GameCondition == (int)AchievementCondition.SeqWinInVoidRace)
            {
                // Unclaimed and unalerted, this achievement always reads 0/1.
                count = 0;
            }
            else
            {
                count = AchievementsDataManager.singleton.GetAchievementProcess(mData.GameCondition);
            }
            completeMark.SetActive(false);
            alert.SetActive(false);
        }
        processText.text = count + "/" + total;
        // Zero progress gets the black-and-white material, and null restores the default. 3/10
        // therefore shows in colour.
        iconImage.material = count == 0 ? blackWhiteMat : null;
    }
}
