/*
 * Draws the single winner chest and handles taps on it, reading ChestsDataManager.winnerChestData.
 * Show chooses among three looks. A positive LeftTime gives the countdown look. Otherwise a Value
 * of 10 or more gives the ready look, and anything lower gives a progress bar with Value pips lit.
 * Show runs on enable and on each updateWinnerChest event, and Update rewrites the countdown text
 * every frame while LeftTime is nonzero. A tap sends an open request with position 2 only when the
 * countdown is over and Value has reached 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinnerChestItem : MonoBehaviour 
{
    public Text countText;
    public Text processText;
    public Text tipText;
    public Image iconImage;
    public Image iconBgImage;
    public Image iconBgImageGray;
    public RectTransform iconRect;
    public Animator iconAnimator;
    public GameObject open;
    public GameObject readyEffect;
    public GameObject processBar;
    public GameObject[] process;

    void Awake()
    {
        Button btn = iconImage.GetComponent<Button>();
        btn.onClick.AddListener(() => 
        {
            Debuger.Log((object)LOGID.Old, (object)(ChestsDataManager.singleton.initialiazed + "dd" + ChestsDataManager.singleton.winnerChestData));
            // Taps before data loads only play the negative sound; later checks show a countdown
            // tip or a progress tip instead of sending a request.
            if (!ChestsDataManager.singleton.initialiazed || ChestsDataManager.singleton.winnerChestData == null)
            {
                Debuger.Log((object)LOGID.Old, (object)"宝箱积分没有满的状态");
                AudioManager.singleton.PlayNegative();
                return;
            }
            // The countdown tip joins the localized text_league_popWnrChstCntDn string with the
            // formatted LeftTime.
            if (ChestsDataManager.singleton.winnerChestData.LeftTime > 0)
            {
                AudioManager.singleton.PlayNetural();
                Client.UI.NotifyController.Instance.NotifyTip(Common.Singleton<Client.GameMain.GameManager>.singleton.GetUniformString("text_league_popWnrChstCntDn") + PublicMethods.singleton.TimeToString(ChestsDataManager.singleton.winnerChestData.LeftTime), true);
                return;
            }
            // The same threshold of 10 that Show uses to pick the ready look.
            if (ChestsDataManager.singleton.winnerChestData.Value < 10)
            {
                AudioManager.singleton.PlayNetural();
                Client.UI.NotifyController.Instance.NotifyTip("text_league_popWnrChstCalculate", true);
                return;
            }
            AudioManager.singleton.PlayPositive();
            Common.Singleton<GameNetManager>.singleton.SendChestOpen(2u);
        });
    }

    void OnEnable()
    {
        // Draws at once, then subscribes for later redraws; OnDisable removes the handler.
        Show();
        ChestsDataManager.singleton.updateWinnerChest += Show;
    }

    void OnDisable()
    {
        ChestsDataManager.singleton.updateWinnerChest -= Show;
    }

    void Update()
    {
        if (!ChestsDataManager.singleton.initialiazed || ChestsDataManager.singleton.winnerChestData == null)
        {
            return;
        }
        // No countdown text is written once LeftTime is 0, because Show has switched to the ready
        // or progress look.
        if (ChestsDataManager.singleton.winnerChestData.LeftTime == 0)
        {
            return;
        }
        countText.text = PublicMethods.singleton.TimeToString(ChestsDataManager.singleton.winnerChestData.LeftTime);
    }

    /// <summary>
    /// Chooses the look shown once the countdown has ended: the ready look if isReady, otherwise
    /// the progress bar. The countdown text is hidden in both cases.
    /// </summary>
    void WinnerChestCoolDown(bool isReady)
    {
        countText.gameObject.SetActive(false);
        if (isReady)
        {
            processBar.SetActive(false);
            open.SetActive(true);
            readyEffect.SetActive(true);
            iconAnimator.enabled = true;
            iconAnimator.SetBool("Shake", true);
            tipText.gameObject.SetActive(false);
        }
        else
        {
            open.SetActive(false);
            processBar.SetActive(true);
            readyEffect.SetActive(false);
            iconAnimator.enabled = false;
            iconAnimator.SetBool("Shake", false);
            iconRect.localEulerAngles = Vector3.zero;
            iconRect.anchoredPosition = new Vector2(12f, 0f);
            iconRect.localScale = 0.5f * Vector3.one;

            // Lights the first Value pips; Value 4 turns on pips 0 to 3 and leaves the rest off.
            for (int i = 0; i < process.Length; i++)
            {
                process[i].SetActive(i < ChestsDataManager.singleton.winnerChestData.Value);
            }
            tipText.gameObject.SetActive(true);
        }
        // The colored background is shown only when ready and the gray one otherwise.
        iconBgImage.enabled = isReady;
        iconBgImageGray.enabled = !isReady;
    }

	void Show() 
    {
        if (!ChestsDataManager.singleton.initialiazed || ChestsDataManager.singleton.winnerChestData == null)
        {
            // With no data the chest shows the countdown layout with blank text.
            Default();
            return;
        }
        if (ChestsDataManager.singleton.winnerChestData.LeftTime > 0)
        {
            WinnerChestInCoolDown();
        }
        else
        {
            WinnerChestCoolDown(ChestsDataManager.singleton.winnerChestData.Value >= 10);
        }
    }

    /// <summary>
    /// Shrinks the icon to half scale at offset (12, 0) with a gray background; countText is filled
    /// each frame by Update.
    /// </summary>
    void WinnerChestInCoolDown()
    {
        processBar.SetActive(false);
        open.SetActive(false);
        readyEffect.SetActive(false);
        countText.gameObject.SetActive(true);
        iconAnimator.enabled = false;
        iconAnimator.SetBool("Shake", false);
        iconRect.localEulerAngles = Vector3.zero;
        iconRect.anchoredPosition = new Vector2(12f, 0f);
        iconRect.localScale = 0.5f * Vector3.one;
        iconBgImage.enabled = false;
        iconBgImageGray.enabled = true;
    }

    void Default()
    {
        WinnerChestInCoolDown();
        // Blanks the text because Update does not run its text refresh while there is no data.
        countText.text = string.Empty;
    }
}
