/*
 * Drives the free chest button in the UI from ChestsDataManager's free chest data. Show runs on
 * enable and on every updateFreeChest notification while enabled. Update polls each frame to
 * refresh the countdown text and to switch to the ready look once LeftTime hits zero. A click on
 * the icon plays a refusal sound, shows the remaining time, or asks the server to open the chest.
 */
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.UI;
using Elvizo;

public class FreeChestItem : MonoBehaviour
{
    public Text countText;
    public Image iconImage;
    public Image iconBgImage;
    public Image iconBgImageGray;
    public RectTransform iconRect;
    public Animator iconAnimator;
    public GameObject open;
    public GameObject readyEffect;

    void Awake()
    {
        var iconButton = iconImage.GetComponent<Button>();
        iconButton.onClick.AddListener(delegate ()
        {
            // Before data arrives, a click only gives a negative sound.
            if (!ChestsDataManager.singleton.initialiazed || ChestsDataManager.singleton.freeChestData == null)
            {
                AudioManager.singleton.PlayNegative();
                return;
            }
            // While the countdown runs, a click shows a tip with the remaining time instead of
            // opening the chest.
            if (ChestsDataManager.singleton.freeChestData.LeftTime > 0)
            {
                AudioManager.singleton.PlayNetural();
                NotifyController.Instance.NotifyTip(GameManager.singleton.GetUniformString("text_league_popFreTmeCntDn") + PublicMethods.singleton.TimeToString(ChestsDataManager.singleton.freeChestData.LeftTime), true);
                PublicMethods.singleton.TimeToString(ChestsDataManager.singleton.freeChestData.LeftTime);
            }
            else
            {
                AudioManager.singleton.PlayPositive();
                GameNetManager.singleton.SendChestOpen((uint)BoxPosition.BOX_POS_STD_FREE);
            }
        });
    }

    void OnEnable()
    {
        Show();
        // Show is called first so the item is correct immediately, then subscribed; OnDisable
        // removes the same handler so a disabled item is not redrawn.
        ChestsDataManager.singleton.updateFreeChest += Show;
    }

    void OnDisable()
    {
        ChestsDataManager.singleton.updateFreeChest -= Show;
    }

    // Update is called once per frame
    void Update()
    {
        if (!ChestsDataManager.singleton.initialiazed || ChestsDataManager.singleton.freeChestData == null)
        {
            return;
        }
        if (ChestsDataManager.singleton.freeChestData.LeftTime == 0)
        {
            // iconBgImage.enabled serves as the ready marker, so the switch to the ready look runs
            // once per countdown end rather than every frame.
            if (!iconBgImage.enabled)
            {
                FreeChestState(true);
            }
        }
        else
        {
            countText.text = PublicMethods.singleton.TimeToString(ChestsDataManager.singleton.freeChestData.LeftTime);
        }
    }

    private void FreeChestState(bool isReady)
    {
        open.SetActive(isReady);
        countText.gameObject.SetActive(!isReady);
        iconBgImage.enabled = isReady;
        iconBgImageGray.enabled = !isReady;
        readyEffect.SetActive(isReady);
        iconAnimator.enabled = isReady;
        iconAnimator.SetBool("Shake", isReady);
        // With the animator disabled, the icon is set to a fixed rotation, a fixed position and
        // half scale for the waiting look.
        if (!isReady)
        {
            iconRect.localEulerAngles = Vector3.zero;
            iconRect.anchoredPosition = new Vector2(12f, 0f);
            iconRect.localScale = 0.5f * Vector3.one;
        }
    }

    void Show()
    {
        if (!ChestsDataManager.singleton.initialiazed || ChestsDataManager.singleton.freeChestData == null)
        {
            // Without data, the item shows the waiting look with empty countdown text.
            Default();
        }
        else
        {
            FreeChestState(ChestsDataManager.singleton.freeChestData.LeftTime == 0);
        }
    }

    void Default()
    {
        FreeChestState(false);
        countText.text = string.Empty;
    }
}
