/*
 * Drives the in-game HUD: the objective and tries labels, the progress percentage, the coin
 * counter, the tap-to-continue hint, the tap indicator and a debug panel. Awake subscribes to
 * GameController events. OnGameInitialized then fills the labels for the mode (PVP, tutorial,
 * daily challenge or normal stage), OnGameStarted slides the objective out, and play-stat changes
 * call Refresh to update the percent and coins. OnOpened and OnWillClosed add and remove a handler
 * that hides the tap hint when play starts. As an input listener registered during initialization,
 * the panel moves and animates the tap indicator on taps while playing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SmartLocalization;
using System.Linq;
using DarkTonic.MasterAudio;
using ALLETOR;
using static Assets.Plugins.JSDataSDK.JSData;
using Client.GameMain;
using Common;
using Client.UI;
using Client.UI.UICommon;
using System;
using Assets.Plugins.JSDataSDK;
public class IngameGuiPanel : ElvizoPanel, IInputListener
{
    public Text tutorialText;
    public GameObject tutorialHolder;

    public Text objectiveText;
    public Text triesText;

    public GameObject tapToContinueObject;

    public PercentProgress percent;

    public GameObject dailyChallengeObject;
    public DailyChallengeDifficultyIndicator difficultyIndicator;

    public Text coinsCurrencyText;

    public Button returnButton;

    public RectTransform debugPanel;
    public Button godModeButton;
    public Text debugDailyChallengeSectionText;
    /// <summary>
    /// Copied from the saved TapIndicator setting in OnGameInitialized; while it is false,
    /// InputOccured does nothing.
    /// </summary>
    bool needTapIndicator = false;

    Canvas canvas;
    /// <summary>
    /// The coin balance is captured as text when the game initializes, so Refresh shows that
    /// starting figure plus the coins picked up this run, not the live balance.
    /// </summary>
    string coinsAtGameStart;

    GodMode godMode;

    protected override void Awake()
    {
        base.Awake ();

        // Play-stat updates drive Refresh, and that handler is wired only outside PVP; the mode is
        // checked once, at Awake.
        if (!GameManager.singleton.IsPVPMode())
            GameController.Instance.playStatsController.onPlayStatsChanged += OnPlayStatsChanged;

        GameController.Instance.onInitialized += OnGameInitialized;
        GameController.Instance.onGameStarted += OnGameStarted;
        GameController.Instance.onGameEnded += OnGameEnded;
    }

    /// <summary>
    /// Resets visibility each time the panel is enabled: the debug panel shows only in debug mode,
    /// the difficulty indicator stays hidden until a daily challenge starts, and the percent and
    /// tap hint are hidden in the tutorial.
    /// </summary>
    public void OnEnable()
    {
        debugPanel.gameObject.SetActive(DebugMode.IsDebug);
        if (DebugMode.IsDebug)
        {
            godMode = FindObjectOfType<GodMode>();
            var colors = godModeButton.colors;

            // Green marks god mode on and red marks it off, which matches the colours
            // ButtonGodMode sets after toggling.
            Color debugColor = !godMode.godMode ? Color.red : Color.green;
            colors.normalColor = debugColor;
            colors.pressedColor = debugColor;
            colors.highlightedColor = debugColor;

            godModeButton.colors = colors;            
        }

        difficultyIndicator.gameObject.SetActive(false);      

        canvas = GetComponentInParent<Canvas>();

        tutorialHolder.SetActive(false);

        if (GameController.Instance.IsTutorial)
        {   
            percent.gameObject.SetActive(false);           
            TurnOnTapToContinue(false);            
        }
        else
        {
            percent.gameObject.SetActive(true);            
            TurnOnTapToContinue();            
        }

        // PVP hides the objective and tries and clears their text; in the tutorial they are left
        // as they are, and OnGameInitialized clears them.
        if (GameManager.singleton.IsPVPMode())
        {
            TurnOnObjective(false);
            triesText.transform.parent.gameObject.SetActive(false);
            objectiveText.text = string.Empty;
            triesText.text = string.Empty;
        }
        else if(!GameController.Instance.IsTutorial)
        {
            TurnOnObjective();
            triesText.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Runs when play begins. PVP skips everything, and a daily challenge shows its saved
    /// difficulty. A PVE revive returns before the slide-out, because OnGameInitialized and
    /// OnOpened keep the objective hidden on revive.
    /// </summary>
    void OnGameStarted()
    {   
        if (GameManager.singleton.IsPVPMode())
            return;

        if (GameController.Instance.IsDailyChallenge)
        {
            difficultyIndicator.gameObject.SetActive(true);
            difficultyIndicator.Diff = SaveManager.Instance.GetDailyChallengeDifficulty();
        }

        if (GameController.Instance.IsPveRevive)
            return;

        if(!GameController.Instance.IsTutorial)
            objectiveText.transform.parent.parent.GetComponent<Animator>().Play("SlideOut");

        // For auto tests, god mode is first forced off and then toggled by ButtonGodMode, which in
        // debug mode turns it on and recolours the button.
        if (UnityGameEntry.Instance.IsAutoTest)
        {
            godMode.godMode = false;
            ButtonGodMode();
        }

    }

    void OnGameEnded(bool success)
    {
        tutorialHolder.SetActive(false);
    }

    /// <summary>
    /// Sets up the HUD for a fresh run. The coin snapshot is taken before Refresh so the counter
    /// starts from it. The panel registers as an input listener here, so taps are only seen after
    /// initialization. The tutorial branch returns early and skips the objective slide-in at the
    /// end.
    /// </summary>
    void OnGameInitialized()
    {
        Debuger.Log(LOGID.Old, "OnGameInitialized");
        if(!GameManager.singleton.IsPVPMode())
        {
            if (!GameController.Instance.IsTutorial)            
                coinsCurrencyText.gameObject.SetActive(true);            

            coinsAtGameStart = SaveManager.Instance.coins.ToString();
            Refresh();
        }
        else        
            coinsCurrencyText.gameObject.SetActive(false);        

        needTapIndicator = SaveManager.Instance.TapIndicator;
        TapIndicatorImage.Instance.gameObject.SetActive(needTapIndicator && !GameController.Instance.IsTutorial);

        returnButton.gameObject.SetActive(false);

        GameController.Instance.inputController.AddInputListener(this);

        if (!GameManager.singleton.IsPVPMode())
        {
            if (GameController.Instance.IsDailyChallenge)
            {
                objectiveText.text = LanguageManager.Instance.GetTextValue("DailyChallenge").ToUpper();
                Debuger.Log(LOGID.Old,objectiveText.text+"关卡");
                // The tries label shows the upcoming attempt: a saved count of 2 is shown as the
                // ordinal of 3, formatted for the saved language code.
                triesText.text = string.Format(LanguageManager.Instance.GetTextValue("Ingame.Tries").ToUpper(),
                    NumberToOrdinal.ToOrdinal(SaveManager.Instance.GetDailyChallengeProgress().tries + 1, SaveManager.Instance.GetLanguageCode("en")));

                tutorialText.text = LanguageManager.Instance.GetTextValue("Tutorial.Daily");
            }
            else
            {
                if (GameController.Instance.IsTutorial)
                {
                    tutorialText.text = LanguageManager.Instance.GetTextValue("Tutorial.Text1");

                    objectiveText.text = string.Empty;
                    triesText.text = string.Empty;

                    TurnOnObjective(false);
                    triesText.transform.parent.gameObject.SetActive(false);

                    return;
                }
                else if (GameController.Instance.IsNormalStage)
                {
                    // The objective reads as the localized theme name of the level pack, then " -
                    // " and the level number.
                    objectiveText.text = string.Format(LanguageManager.Instance.GetTextValue("Theme" + GameController.Instance.stageData.levelPackNumber)).ToUpper() + " - " + ResultsPanel.GetLevelNumber();
                    Debuger.Log(LOGID.Old, ResultsPanel.GetLevelNumber()+"关卡s"+objectiveText.text);
                    // The level-entry analytics event is sent only while the level number is
                    // absent from the shared startlist; the number is added right after sending,
                    // so later entries to that level only log.
                    if (!Assets.Plugins.JSDataSDK.JSData.inst.startlist.Contains(ResultsPanel.GetLevelNumber()))
                    {
                        Dictionary<string, object> eventData = new Dictionary<string, object>();
                        if (eventData.ContainsValue("开始" + ResultsPanel.GetLevelNumber().ToString() + "关卡"))
                        {
                            Debuger.Log(LOGID.Old, "当前的关卡已经统计");
                        }
                        else
                        {
                            Debuger.Log(LOGID.Old, "统计");
                            eventData.Add("Start", "开始" + ResultsPanel.GetLevelNumber().ToString() + "关卡");
                        }
                        TalkingDataGA.OnEvent("PEV_INTO", eventData);
                        Assets.Plugins.JSDataSDK.JSData.inst.startlist.Add(ResultsPanel.GetLevelNumber());
                    }
                    else
                    {
                        Debuger.Log(LOGID.Old, "存在相同的不需要统计了");
                    }

                    triesText.text = string.Format(LanguageManager.Instance.GetTextValue("Ingame.Tries").ToUpper(),
                        NumberToOrdinal.ToOrdinal(
                            SaveManager.Instance.GetLevelProgress(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber).tries + 1, SaveManager.Instance.GetLanguageCode("en")));
                    Debuger.Log(LOGID.Old,"挑战次数"+string.Format(NumberToOrdinal.ToOrdinal(
                            SaveManager.Instance.GetLevelProgress(GameController.Instance.stageData.levelPackNumber, GameController.Instance.stageData.levelNumber).tries + 1, SaveManager.Instance.GetLanguageCode("en"))));
                    // Only normal stages show the return button, and ButtonReturn also ignores the
                    // other modes.
                    returnButton.gameObject.SetActive(true);

                }
            }

            // On a PVE revive the objective and tries stay hidden instead of sliding in again.
            if (!GameController.Instance.IsPveRevive)
            {
                TurnOnObjective();
                triesText.transform.parent.gameObject.SetActive(true);
                objectiveText.transform.parent.parent.GetComponent<Animator>().Play("SlideIn");
            }
            else
            {
                TurnOnObjective(false);
                triesText.transform.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            TurnOnObjective(false);
            triesText.transform.parent.parent.gameObject.SetActive(false);
            objectiveText.text = string.Empty;
            triesText.text = string.Empty;
        }

        
    }
    void OnPlayStatsChanged()
    {
        Refresh();
    }

    /// <summary>
    /// Updates the progress percent and the coin text from the current play stats. Example: a
    /// snapshot of "120" with 5 coins picked up shows "120 +5"; with none picked up it shows "120".
    /// </summary>
    void Refresh()
    {
        // The debug label names the endless segment under the ball, only during daily challenge
        // play in debug mode.
        if (GameController.Instance.IsDailyChallenge && GameController.Instance.state == GameState.Playing)
        {
            if (DebugMode.IsDebug)
            {
                debugDailyChallengeSectionText.text = EndlessController.Instance.GetSegmentNameForIndex(GameController.Instance.ballController.ball.GetPosition().index);
                Debuger.Log(LOGID.Old, "debugDailyChallengeSectionText.text" + debugDailyChallengeSectionText.text);
            }
        }

        percent.SetProgress( GameController.Instance.PlayStats.progress);

        int extraCoins = GameConditionController.singleton.pickedCoinsInGame;
        if (extraCoins > 0)
            coinsCurrencyText.text = coinsAtGameStart + " +" + extraCoins;
        else
            coinsCurrencyText.text = coinsAtGameStart;
    }
    
    /// <summary>
    /// Subscribes TurnOffTapToContinue on every open, and OnWillClosed removes it, so opens and
    /// closes must stay paired or the handler would be added twice.
    /// </summary>
    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);

        GameController.Instance.onGameStarted += TurnOffTapToContinue;

        if (!GameManager.singleton.IsPVPMode())
        {
            if (GameController.Instance.IsTutorial)
                TurnOnObjective(false);
            else
            {
                if(!GameController.Instance.IsPveRevive)
                {
                    TurnOnObjective();
                    objectiveText.transform.parent.parent.GetComponent<Animator>().Play("SlideIn");
                    // Restores the coin text to the starting figure, dropping any "+n" suffix left
                    // by an earlier Refresh.
                    coinsCurrencyText.text = coinsAtGameStart;
                }
                else
                    TurnOnObjective(false);
            }
        }		
    }

    public void TurnOnTapToContinue(bool turnOn = true)
    {
        tapToContinueObject.SetActive(turnOn);
    }

    public void TurnOnObjective(bool turnOn = true)
    {
        objectiveText.transform.parent.gameObject.SetActive(turnOn);
    }

    void TurnOffTapToContinue()
    {
        tapToContinueObject.SetActive(false);
    }

    /// <summary>
    /// The colour is chosen from the state before the toggle: when god mode is off, the button
    /// turns green and the mode switches on, so the colour always describes the new state.
    /// </summary>
    public void ButtonGodMode()
    {        
        if (DebugMode.IsDebug)
        {
            var colors = godModeButton.colors;

            Color debugColor = !godMode.godMode ? Color.green : Color.red;
            colors.normalColor = debugColor;
            colors.pressedColor = debugColor;
            colors.highlightedColor = debugColor;

            godModeButton.colors = colors;
            godMode.godMode = !godMode.godMode;
        }
    }    

    /// <summary>
    /// The Escape key and the return button both lead here. Only play outside PVP, the tutorial and
    /// the daily challenge returns to the main menu.
    /// </summary>
    public void ButtonReturn()
    {
        if (GameManager.singleton.IsPVPMode())
        {
            Debuger.Log(LOGID.Old, "Return ispvp");
            return;
        }
            

        if (GameController.Instance.IsTutorial)
        {
            Debuger.Log(LOGID.Old, "Return istutorial");
            return;
        }
            

        if (GameController.Instance.IsDailyChallenge)
        {
            Debuger.Log(LOGID.Old, "Return dailychallenge");
            return;
        }

        if (!GameManager.singleton.IsPVPMode() && !GameController.Instance.IsTutorial && !GameController.Instance.IsDailyChallenge)
        {
                GameController.Instance.ReturnToMainMenu();
        } 
    }

    /// <summary>
    /// Debug shortcut that ends the level as finished. For a daily challenge it first records a
    /// kill at the rightmost tile with the value 100. The in-game save data is written in every
    /// case, even when neither mode matched.
    /// </summary>
    public void DEBUG_CompleteButton()
    {
        if (GameController.Instance.IsNormalStage)
            GameController.Instance.FinishGame();
        else if (GameController.Instance.IsDailyChallenge)
        {
            SaveManager.Instance.BallKilledOnDaily(SaveManager.Instance.GetDailyChallengeDifficulty(), GameController.Instance.levelController.level.LevelData.tiles.GetRightMost(), 100);
            GameController.Instance.FinishGame();
        }
        SaveManager.Instance.Save(SaveDataType.InGameSaveData, false);
    }

    public void DEBUG_TurnOnOffFPSCOunter(GameObject obj)
    {
        obj.SetActive(!obj.activeSelf);
    }

    protected internal override void OnWillClosed(string id)
    {
        base.OnWillClosed(id);

        GameController.Instance.onGameStarted -= TurnOffTapToContinue;
    }

    /// <summary>
    /// While playing, moves the tap indicator to the tapped point, then plays its animation unless
    /// the result or relay-rank dialog is visible.
    /// </summary>
    public void InputOccured(InputEventType inputType)
    {
        if (GameController.Instance.state != GameState.Playing || !needTapIndicator)
            return;

        if (inputType == InputEventType.Input)
        {
            float beatTime = GameController.Instance.ballController.BeatTime;
            float jumpTime = GameController.Instance.ballController.JumpTime;
            float epsilon = GameController.Instance.ballController.Epsilon;
            // A tap counts as a new time section when the beat and jump times are within epsilon.
            // For example, beat 0.50 and jump 0.49 with epsilon 0.02 differ by 0.01, which gives
            // true.
            bool isNewTimeSection = Mathf.Abs(beatTime - jumpTime) < epsilon;

            TapIndicatorImage.Instance.gameObject.SetActive(true);
            Vector3 mousePos = Input.mousePosition;
            // The screen point is converted through the canvas camera and applied as the local
            // position, so the indicator follows the pointer.
            Vector2 pos = canvas.worldCamera.ScreenToWorldPoint(mousePos);
            TapIndicatorImage.Instance.transform.localPosition = pos;

            if (DlgBase<DlgResult, DlgResultBehaviour>.singleton.IsVisible())
                return;
            if (DlgBase<DlgRelayRank, DlgRelayRankBehaviour>.singleton.IsVisible())
                return;
            TapIndicatorImage.Instance.PlayAnim(isNewTimeSection);
        }
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            ButtonReturn();
    }
}
