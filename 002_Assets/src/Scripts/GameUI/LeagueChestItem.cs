/*
 * Draws one league chest slot and handles taps on it, reading the slot's entry in
 * ChestsDataManager.leagueChestsData. The slot index comes from the last character of the
 * GameObject's name. Show picks one of three layouts by the entry's State (0, 1 or 2), or an empty
 * layout when there is no data. Show runs on enable and whenever updateLeagueChest is raised for
 * this slot. Update plays a one-time drop animation, then hands over to CheckAnim after 1.5
 * seconds, and keeps the countdown and unlock-cost texts current for State 1. Taps either send an
 * open request with position slot+3 or open the DlgOpenChestNow dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeagueChestItem : MonoBehaviour
{
    public GameObject emptyTip;
    public GameObject tapToUnlock;
    public GameObject inCooldown;
    public GameObject openNow;
    public GameObject open;
    public GameObject readyEffect;
    public Image itemBgImage;
    public Image greenBgImage;
    public Image coolDownBgImage;
    public Image lockedBgImage;
    public Image chestIcon;
    public Animator chestIconAnimator;
    public Text fullTimeText;
    public Text timeText;
    public Text unlockCostText;

    int mSlotIndex;

    void Awake()
    {
        // Only the final character is parsed, so names must end in a single digit 0 to 9; "Chest2"
        // gives slot 2. A non-digit final character makes int.Parse throw.
        mSlotIndex = int.Parse(name.Substring(name.Length - 1, 1));
        Debuger.Log((object)LOGID.Old, (object)(mSlotIndex + "当前宝箱的索引"));
        Button btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            // Taps before the chest data loads, or on an empty slot, only play the negative sound;
            // a BoxId of 0 also shows a tip.
            if (!ChestsDataManager.singleton.initialiazed || ChestsDataManager.singleton.leagueChestsData[mSlotIndex] == null)
            {
                AudioManager.singleton.PlayNegative();
                return;
            }
            if (ChestsDataManager.singleton.leagueChestsData[mSlotIndex].BoxId == 0)
            {
                AudioManager.singleton.PlayNegative();
                Client.UI.NotifyController.Instance.NotifyTip("text_league_popWnTGtChst", true);
                return;
            }

            if (ChestsDataManager.singleton.leagueChestsData[mSlotIndex].State == 0)
            {
                AudioManager.singleton.PlayNetural();

                // In State 0 an open request is sent only if no other league chest is opening.
                // Otherwise the dialog shows the box's full Cd with false as its last argument.
                if (!ChestsDataManager.singleton.hasOneLeagueChestOpening)
                {
                    // The server position is the slot index plus 3, so slot 0 is sent as 3.
                    Common.Singleton<GameNetManager>.singleton.SendChestOpen((uint)(mSlotIndex + 3));
                }
                else
                {
                    Game.DataBox box = Game.DataBoxManager.Instance.GetDataByBoxId((int)ChestsDataManager.singleton.leagueChestsData[mSlotIndex].BoxId);
                    Client.UI.UICommon.DlgBase<Client.UI.DlgOpenChestNow, DlgOpenChestNowBehaviour>.singleton.ShowUI(ChestsDataManager.singleton.leagueChestsData[mSlotIndex].BoxId, (uint)box.Cd, ChestsDataManager.singleton.leagueChestsData[mSlotIndex].Position, false);
                }
            }
            else if (ChestsDataManager.singleton.leagueChestsData[mSlotIndex].State == 1)
            {
                AudioManager.singleton.PlayNetural();
                // State 1 opens the same dialog with the remaining LeftTime and true as its last
                // argument.
                Client.UI.UICommon.DlgBase<Client.UI.DlgOpenChestNow, DlgOpenChestNowBehaviour>.singleton.ShowUI(ChestsDataManager.singleton.leagueChestsData[mSlotIndex].BoxId, ChestsDataManager.singleton.leagueChestsData[mSlotIndex].LeftTime, ChestsDataManager.singleton.leagueChestsData[mSlotIndex].Position, true);
            }
            else
            {
                AudioManager.singleton.PlayPositive();
                // Every other State value sends the open request directly.
                Common.Singleton<GameNetManager>.singleton.SendChestOpen((uint)(mSlotIndex + 3));
            }
        });
    }

    void OnEnable()
    {
        // Draws immediately, then subscribes so later data changes redraw the slot; OnDisable
        // removes the handler.
        Show(mSlotIndex);
        ChestsDataManager.singleton.updateLeagueChest += Show;
    }

    void OnDisable()
    {
        ChestsDataManager.singleton.updateLeagueChest -= Show;
        chestIconAnimator.enabled = false;
    }

    void Update()
    {
        if (!ChestsDataManager.singleton.initialiazed || ChestsDataManager.singleton.leagueChestsData[mSlotIndex] == null || ChestsDataManager.singleton.leagueChestsData[mSlotIndex].BoxId == 0)
        {
            return;
        }

        // firstTimeToShow stays true until CheckAnim clears it, so this block repeats every frame
        // for the 1.5 second delay. It runs only while DlgRelayMain is the top normal dialog.
        if (ChestsDataManager.singleton.firstTimeToShow[mSlotIndex] && IsDlgArenaMainOnTop())
        {
            tapToUnlock.SetActive(false);
            inCooldown.SetActive(false);
            openNow.SetActive(false);
            open.SetActive(false);
            readyEffect.SetActive(false);
            greenBgImage.gameObject.SetActive(false);
            coolDownBgImage.gameObject.SetActive(false);
            lockedBgImage.gameObject.SetActive(false);
            fullTimeText.gameObject.SetActive(false);
            chestIconAnimator.enabled = true;
            chestIconAnimator.SetBool("Drop", true);
            // Shake is added to the drop animation only when the chest is already in State 2.
            chestIconAnimator.SetBool("Shake", ChestsDataManager.singleton.leagueChestsData[mSlotIndex].State == 2);
            // The timer key includes the slot index, so each slot's delay is keyed separately.
            TimerManager.Instance.AddDelayTimer("LeagueChestAnim" + mSlotIndex, 1.5f, CheckAnim);
        }

        if (ChestsDataManager.singleton.leagueChestsData[mSlotIndex].State != 1)
        {
            return;
        }
        timeText.text = PublicMethods.singleton.TimeToString(ChestsDataManager.singleton.leagueChestsData[mSlotIndex].LeftTime);
        // Cost is 2 per started block of 900 LeftTime units, using integer division. For example,
        // 1800 gives (2+1)*2 = 6, and 899 gives (0+1)*2 = 2.
        unlockCostText.text = string.Empty + ((int)ChestsDataManager.singleton.leagueChestsData[mSlotIndex].LeftTime / 900 + 1) * 2;
    }

    void Empty()
    {
        emptyTip.SetActive(true);
        tapToUnlock.SetActive(false);
        inCooldown.SetActive(false);
        openNow.SetActive(false);
        open.SetActive(false);
        readyEffect.SetActive(false);
        itemBgImage.color = new Color(1f, 1f, 1f, 0.5f);
        greenBgImage.gameObject.SetActive(false);
        coolDownBgImage.gameObject.SetActive(false);
        lockedBgImage.gameObject.SetActive(false);
        chestIcon.gameObject.SetActive(false);
        fullTimeText.gameObject.SetActive(false);
    }

    void Show(int slotIndex)
    {
        // updateLeagueChest passes a slot index to every subscribed item, so other slots ignore
        // the call.
        if (slotIndex != mSlotIndex)
        {
            return;
        }
        // Missing data, a null entry or BoxId 0 all draw the half-transparent empty slot.
        if (!ChestsDataManager.singleton.initialiazed || ChestsDataManager.singleton.leagueChestsData[slotIndex] == null || ChestsDataManager.singleton.leagueChestsData[slotIndex].BoxId == 0)
        {
            Empty();
            return;
        }

        emptyTip.SetActive(false);
        itemBgImage.color = new Color(1f, 1f, 1f, 1f);
        chestIcon.gameObject.SetActive(true);
        chestIcon.sprite = Common.Singleton<Client.GameMain.GameManager>.singleton.LoadSprite(Game.DataItemManager.Instance.GetDataByItemId((int)ChestsDataManager.singleton.leagueChestsData[slotIndex].BoxId).Icon);
        switch (ChestsDataManager.singleton.leagueChestsData[slotIndex].State)
        {
            case 0:
                coolDownBgImage.gameObject.SetActive(false);
                lockedBgImage.gameObject.SetActive(true);
                greenBgImage.gameObject.SetActive(false);
                chestIcon.transform.localScale = 0.9f * Vector3.one;
                chestIcon.transform.localEulerAngles = Vector3.zero;
                inCooldown.SetActive(false);
                openNow.SetActive(false);
                open.SetActive(false);
                readyEffect.SetActive(false);
                fullTimeText.gameObject.SetActive(true);
                fullTimeText.text = PublicMethods.singleton.TimeToString((uint)Game.DataBoxManager.Instance.GetDataByBoxId((int)ChestsDataManager.singleton.leagueChestsData[slotIndex].BoxId).Cd);
                // The child "Text" of fullTimeText and tapToUnlock are toggled oppositely, so only
                // one shows, depending on hasOneLeagueChestOpening.
                fullTimeText.transform.Find("Text").gameObject.SetActive(ChestsDataManager.singleton.hasOneLeagueChestOpening);
                tapToUnlock.SetActive(!ChestsDataManager.singleton.hasOneLeagueChestOpening);
                break;
            case 1:
                coolDownBgImage.gameObject.SetActive(true);
                lockedBgImage.gameObject.SetActive(false);
                greenBgImage.gameObject.SetActive(false);
                chestIcon.transform.localScale = 0.9f * Vector3.one;
                chestIcon.transform.localEulerAngles = Vector3.zero;
                tapToUnlock.SetActive(false);
                inCooldown.SetActive(true);
                openNow.SetActive(true);
                open.SetActive(false);
                fullTimeText.gameObject.SetActive(false);
                readyEffect.SetActive(false);
                break;
            case 2:
                coolDownBgImage.gameObject.SetActive(false);
                lockedBgImage.gameObject.SetActive(false);
                greenBgImage.gameObject.SetActive(true);
                chestIcon.transform.localScale = 0.9f * Vector3.one;
                // State 2 enables the animator with Shake only. Drop is cleared so a redraw does
                // not replay the drop.
                chestIconAnimator.enabled = true;
                chestIconAnimator.SetBool("Drop", false);
                chestIconAnimator.SetBool("Shake", true);
                tapToUnlock.SetActive(false);
                inCooldown.SetActive(false);
                openNow.SetActive(false);
                open.SetActive(true);
                fullTimeText.gameObject.SetActive(false);
                readyEffect.SetActive(true);
                break;
            default:
                // Any State other than 0, 1 or 2 is drawn as an empty slot.
                Empty();
                break;
        }
    }

    bool IsDlgArenaMainOnTop()
    {
        return UIInputController.Instance.IsNormalDlgOnTop("DlgRelayMain");
    }

    void CheckAnim()
    {
        Debuger.Log((object)LOGID.Old, (object)"check anim");
        // Clearing the flag ends the per-frame drop block in Update.
        ChestsDataManager.singleton.firstTimeToShow[mSlotIndex] = false;
        switch (ChestsDataManager.singleton.leagueChestsData[mSlotIndex].State)
        {
            case 2:
                chestIconAnimator.enabled = true;
                chestIconAnimator.SetBool("Shake", true);
                break;
            default:
                chestIconAnimator.enabled = false;
                chestIconAnimator.SetBool("Shake", false);
                break;
        }
        // Redraws the regular layout for the current State once the drop animation has finished.
        Show(mSlotIndex);
    }
}
