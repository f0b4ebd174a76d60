/*
 * Fills in the end-of-run results screen from the current GameController state and wires its
 * buttons. OnOpened shows a title, progress text, a best result, a random comment and a run time,
 * shaping them by game mode (tutorial, custom, normal, endless, daily challenge), and adds click
 * listeners that OnWillClosed later removes. Collected coins can be doubled once per run:
 * AnimateCoins counts the saved coin total up frame by frame while the label shows how many coins
 * are still to come. GetLevelNumber turns a pack and level pair into one running index over all
 * packs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ALLETOR;
using UnityEngine.UI;
using SmartLocalization;
public class ResultsPanel : ElvizoPanel
{
    public Text levelNameText;
    public Text percentText;
    public Text bestPercentText;
    public Text timeText;
    public Text satiricCommentText;
    public Text toDoubleCoinText;
    public Button okayButton;
    public List<Button> restartButton;
    public Button nextButton;
    public Button doubleButton;
    public List<GameObject> activeIfdoubleCoins;
    public List<GameObject> activeIfSuccess;
    public List<GameObject> activeIfFail;
    public GameObject bestLabel;
    public GameObject recordText;
    public GameObject bestTimeText;
    /// <summary>
    /// With no GameController the panel only shows a marker title and returns before any listener
    /// is added. The mode checks below are separate ifs, not else-ifs, so if more than one mode
    /// flag were true the later block would overwrite the earlier texts.
    /// </summary>
    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);

        if (GameController.Instance == null)
        {
            levelNameText.text = "NOPE";
            return;
        }

        satiricCommentText.text = string.Empty;        
        satiricCommentText.gameObject.SetActive(false);

        int lpn, ln;
        float progress, bestProgress;
        string str = null;

        // Disable best score mark
        recordText.SetActive(false);
        bestTimeText.SetActive(false);

        // Customize gui for tutorials
        if (GameController.Instance.IsTutorial)
        {
            progress = GameController.Instance.PlayStats.progress;
            levelNameText.text = "Failed";
            percentText.text = string.Format("{0}%", Mathf.RoundToInt(progress * 100f));
            bestPercentText.text = string.Empty;
            bestLabel.SetActive(false);
            nextButton.gameObject.SetActive(false);

            // A finished tutorial swaps the title and hides every restart button, leaving only the
            // okay button to leave.
            if (progress >= 1f)
            {
                levelNameText.text = "Yaaaay!";
                restartButton.ForEach(b => b.gameObject.SetActive(false));
            }
        }

        // Customize gui for custom levels

        if (GameController.Instance.IsCustomLevel)
        {
            progress = GameController.Instance.PlayStats.progress;
            levelNameText.text = LanguageManager.Instance.GetTextValue("Level").ToUpper();
            percentText.text = string.Format("{0}%", Mathf.RoundToInt(progress * 100f));
            bestPercentText.text = string.Empty;
            nextButton.gameObject.SetActive(false);
        }

        // Cusomize gui for normal levels
        if (GameController.Instance.IsNormalStage)
        {
            lpn = GameController.Instance.stageData.levelPackNumber;
            ln = GameController.Instance.stageData.levelNumber;

            // Get progress and best progress
            progress = GameController.Instance.PlayStats.progress;
            bestProgress = SaveManager.Instance.GetLevelProgress(lpn, ln).percent;

            // The level number shown is the running index across packs, not the index inside its
            // own pack.
            ln = GetLevelNumber(lpn, ln);
            // The localized theme name is used as a format string with an empty argument, so any
            // placeholder in it is dropped before uppercasing.
            levelNameText.text = string.Format(LanguageManager.Instance.GetTextValue("Theme" + lpn), string.Empty).ToUpper() + " - " + ln;
            percentText.text = string.Format("{0}%", Mathf.RoundToInt(progress * 100f));
            bestPercentText.text = string.Format("{0}%", Mathf.RoundToInt(bestProgress * 100f));

            // Turn of record text if was not record
            recordText.SetActive(GameController.Instance.PlayStats.wasRecord);
            bestTimeText.SetActive(GameController.Instance.PlayStats.wasRecordTime);

            // The next button and the success and fail groups all follow this one check, progress
            // of at least 1.
            bool finished = GameController.Instance.PlayStats.progress >= 1f;
            str = SatiricCommentDatabase.Instance.GetNormalStageComment(finished);
            satiricCommentText.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(finished);

            
            activeIfSuccess.ForEach(g => { g.SetActive(finished); });
            activeIfFail.ForEach(g => { g.SetActive(!finished); });

            
        }

        // Cusomize gui for endless levels
        if (GameController.Instance.IsEndless)
        {
            levelNameText.text = "ENDLESS";
            percentText.text = string.Format("Total {0} tiles", GameController.Instance.endlessController.lastPlayerPos.index);
            bestPercentText.text = string.Empty;

            nextButton.gameObject.SetActive(false);
        }

        // Customize gui for daily challenge levels
        if (GameController.Instance.IsDailyChallenge)
        {
            progress = GameController.Instance.PlayStats.progress;
            bestProgress = SaveManager.Instance.GetDailyChallengePercentage();

            levelNameText.text = LanguageManager.Instance.GetTextValue("DailyChallenge").ToUpper();
            percentText.text = string.Format("{0}%", Mathf.RoundToInt(progress * 100f));
            bestPercentText.text = string.Format("{0}%", Mathf.RoundToInt(bestProgress));

            // Turn of record text if was not record
            recordText.SetActive(GameController.Instance.PlayStats.wasRecord);
            bestTimeText.SetActive(GameController.Instance.PlayStats.wasRecordTime);
            bool finished = progress >= 1f;
            str = SatiricCommentDatabase.Instance.GetDailyStageComment(finished);
            satiricCommentText.gameObject.SetActive(true);
            nextButton.gameObject.SetActive(false);


            // In daily challenges the fail group is shown and the success group hidden whatever
            // the outcome.
            activeIfSuccess.ForEach(g => { g.SetActive(false); });
            activeIfFail.ForEach(g => { g.SetActive(true); });        
        }

        // Check for coins collected
        if (GameController.Instance.PlayStats.coinsCollected.Count > 0)
        {
			doubleButton.gameObject.SetActive(true);
			doubleButton.interactable = true;
			activeIfdoubleCoins.ForEach((g) => g.SetActive(true));
			toDoubleCoinText.text = GameController.Instance.PlayStats.NumberOfCoinsCollected.ToString();
        }
        else
		{
			doubleButton.gameObject.SetActive(false);
			activeIfdoubleCoins.ForEach((g) => g.SetActive(false));
        }

        // Show time 
        timeText.text = string.Format("{0:f2} s", GameController.Instance.PlayStats.numOfBeats / GameController.BPM * 60f);

        // Only the normal and daily blocks turn the comment on, so str is only used when one of
        // them has set it.
        if (satiricCommentText.gameObject.activeSelf)
        {
            StartCoroutine(AnimateText(str));
        }

        // Listeners are added on every open and cleared in OnWillClosed, which keeps a reopened
        // panel from firing its handlers twice.
        okayButton.onClick.AddListener(OnReturnToMainMenuPressed);
        restartButton.ForEach(b => b.onClick.AddListener(() => { GameController.Instance.RestartGame(GameController.Instance.IsTutorial); }));
        nextButton.onClick.AddListener(() => { GameController.Instance.NextLevel(); });
        doubleButton.onClick.AddListener(()=> {
            OnDoubleCoinsPressed();
        });
    }

    void OnReturnToMainMenuPressed()
    {
        StartCoroutine(DelayedOnReturnToMainMenuPressed());
    }

    /// <summary>
    /// From an editor test run control goes straight back to the editor; otherwise the blanket is
    /// shown and the menu load waits 0.6 s behind it.
    /// </summary>
    IEnumerator DelayedOnReturnToMainMenuPressed()
    {
        if(GameController.Instance.IsEditorTest)
        {
            GameController.Instance.ReturnToEditor();
        }
        else
        {
            ((IngameGuiManager)ALLETOR.GuiManager.GuiPanelManager.Instance).BlanketGameEnded();
            yield return new WaitForSeconds(0.6f);
            GameController.Instance.ReturnToMainMenu();
        }
    }

    IEnumerator AnimateText(string msg)
    {
        satiricCommentText.text = msg;
        yield break;
    }

    /// <summary>
    /// Returns 0 when no stage data is loaded, and -1 from the helper when the pair is not found.
    /// </summary>
    public static int GetLevelNumber()
    {
        if (GameController.Instance.stageData != null)
        {
            int lpn = GameController.Instance.stageData.levelPackNumber;
            int ln = GameController.Instance.stageData.levelNumber;
            ln = GetLevelNumber(lpn, ln);
            return ln;
        }
        return 0;
    }

    /// <summary>
    /// Counts every level of every earlier pack, plus the levels before it in its own pack, all
    /// zero-based. With packs of 3 and 4 levels, pack 1 level 2 gives 3 + 2 = 5.
    /// </summary>
    static int GetLevelNumber(int levelPack, int levelNumber)
    {
        int c = 0;
        for (int l = 0; l < PrefabDatabase.Instance.levelPacks.Length; l++)
        {
            for (int i = 0; i < PrefabDatabase.Instance.levelPacks[l].levelResources.Length; i++)
            {
                if (l == levelPack && i == levelNumber)
                {
                    return c;
                }
                c++;
            }
        }
        return -1;
    }


    protected internal override void OnWillClosed(string id)
    {
        base.OnWillClosed(id);
        okayButton.onClick.RemoveAllListeners();
        restartButton.ForEach(b => b.onClick.RemoveAllListeners());
        nextButton.onClick.RemoveAllListeners();
        doubleButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// The dailyCoinsDoubled flag makes the bonus a one-time action: later presses do nothing. The
    /// animation adds the coins collected this run to the saved total, so the total ends at current
    /// plus collected.
    /// </summary>
    void OnDoubleCoinsPressed()
    {
        if(!GameController.Instance.PlayStats.dailyCoinsDoubled)
        {
            int MaximumCoins = GameController.Instance.PlayStats.NumberOfCoinsCollected;
            int numOfCoin = SaveManager.Instance.coins;
            // AnimateCoins yields one frame before it changes any coins, so Save here runs before
            // the first SetCoins call.
            StartCoroutine(AnimateCoins(1, numOfCoin, numOfCoin + MaximumCoins));
            SaveManager.Instance.Save(SaveDataType.InGameSaveData);
            GameController.Instance.PlayStats.dailyCoinsDoubled = true;
        }
    }

    /// <summary>
    /// Static hook invoked when the doubling animation starts; it holds an empty action, so Invoke
    /// never meets null unless something assigns null.
    /// </summary>
    public static System.Action onCoinDoubledAnimation = new System.Action(() => { });

    IEnumerator AnimateCoins(float animTime, int coin, int maxCoin)
    {
        yield return null;

        float initTime = Time.time;
        float maxTime = initTime + animTime;

        onCoinDoubledAnimation.Invoke();

        while (true)
        {
            // InverseLerp clamps to 0..1, so once animTime has passed lerpedCoin equals maxCoin
            // and the loop ends. For coin 100 and maxCoin 150, halfway through gives 125 coins
            // saved and 25 shown as still to come.
            float lerpPct = Mathf.InverseLerp(initTime, maxTime, Time.time);
            float lerpedCoin = Mathf.Lerp(coin, maxCoin, lerpPct);
            int currCoin = Mathf.FloorToInt(lerpedCoin);

            SaveManager.Instance.SetCoins(currCoin);

            toDoubleCoinText.text = (maxCoin - currCoin).ToString();

            if (lerpedCoin >= maxCoin)
                break;

            yield return null;
        }

        toDoubleCoinText.text = string.Empty;
        // After the count-up the double-coins controls are hidden for the rest of this panel's
        // display.
        activeIfdoubleCoins.ForEach(g => { g.SetActive(false); });
    }
}
