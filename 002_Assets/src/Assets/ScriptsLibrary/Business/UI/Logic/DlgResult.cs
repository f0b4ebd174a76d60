/*
 * Shows the end-of-match result panel for the relay, arena and real-fight modes and routes the
 * player onward from it. OnShow fills labels, record badges and the remaining-time display from
 * RelayGameData or ArenaGameData, depending on the current game mode. FixedUpdate keeps the timer
 * label running while a fight is still in progress. Next and Replay clicks record tutorial
 * completion, then move on or restart the level. isInTutorial, set in OnShow, decides whether the
 * click handlers and SetVisible also handle tutorial state.
 */
using Common;
using Client.GameMain;
using UILib.AnimationUtility;
using UnityEngine;

namespace Client.UI
{

    using UICommon;
    using System.Collections.Generic;

    /// <summary>
    /// DlgBase pairs this logic class with DlgResultBehaviour, whose widget fields it reads through
    /// uiBehaviour.
    /// </summary>
    public class DlgResult : DlgBase<DlgResult, DlgResultBehaviour>
    {
        /// <summary>
        /// Animator on the new-record sprite; its NEW_RECORD bool is set on every relay or arena
        /// show.
        /// </summary>
        private Animator m_newRecord;
        /// <summary>
        /// Animator for the alternate new-record sprite, used when IsShowChineseLogo is true.
        /// </summary>
        private Animator m_newChineseRecord;
        /// <summary>
        /// Animator on the Center widget; its IS_RELAY_RESULT bool switches the panel layout
        /// between the relay and arena variants.
        /// </summary>
        private Animator m_relayResult;
        /// <summary>
        /// Animator bool parameter names; they must match the parameters defined in the animator
        /// controllers.
        /// </summary>
        private const string NEW_RECORD = "IsNewRecord";
        private const string IS_RELAY_RESULT = "IsRelay";
        
        /// <summary>
        /// 0 when the opponent's score beat the best progress, 1 otherwise; set in the arena branch
        /// of OnShow and sent as "Is_First" on the tutorial Next click.
        /// </summary>
        private int isFirst = 0;
        /// <summary>
        /// Set on each relay or arena OnShow from the tutorial step check; read later by SetVisible
        /// and OnButtonNextClick.
        /// </summary>
        private bool isInTutorial;

        /// <summary>
        /// Starts at 5 * 60 = 300 and is overwritten only when OnShow finds a fight still running.
        /// </summary>
        private float m_gameTime = 5 * 60f;

        #region implement interface
        public override string fileName
        {
            get
            {
                return "DlgResult";
            }
        }

        public override uint Type
        {
            get
            {
                return (uint)UIOrder.UIPriority_Result;
            }
        }

        /// <summary>
        /// Requires uiBehaviour fields to be bound already; each Animator comes from the widget's
        /// transform.
        /// </summary>
        public override void Init()
        {
            m_newRecord = uiBehaviour.m_SpriteNewRecord.CachedTransform.GetComponent<Animator>();
            m_relayResult = uiBehaviour.m_Center.CachedTransform.GetComponent<Animator>();
            m_newChineseRecord = uiBehaviour.m_SpriteChineseNewRecord.CachedTransform.GetComponent<Animator>();
        }

        /// <summary>
        /// Each show resets the progress label to "0%" before the mode branch fills it. Modes other
        /// than relay, arena and real fight get only that reset.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            // The show sound plays only when the TapIndicator setting is on.
            if (SaveManager.Instance.TapIndicator)
            {
                uiBehaviour.CachedGameObject.GetComponent<AudioSource>().Play();
            }
            GameManager.singleton.OnBallIngame(false);
            uiBehaviour.m_LabelTitle.SetText((GameManager.singleton.GetUniformString("title_global_result")));
            uiBehaviour.m_LabelProgress.SetText(0 + "%");

            // The relay branch also flags NotifyGameEnd on RelayGameData.
            if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay)) 
            {
                m_relayResult.SetBool(IS_RELAY_RESULT, true);
                uiBehaviour.m_LabelScoreTitle.SetText(GameManager.singleton.GetUniformString("text_league_score"));
                uiBehaviour.m_LabelRelayTitle.SetText(GameManager.singleton.GetUniformString("text_league_relayTimes"));
                uiBehaviour.m_LabelTimeTitle.SetText(GameManager.singleton.GetUniformString("text_global_timeLeft"));
				RelayGameData.singleton.NotifyGameEnd = true;
                // The score label shows the smaller of RelayScore and BestScore. For example,
                // relay 120 and best 100 shows 100, while relay 80 and best 100 shows 80.
                if (RelayGameData.singleton.RelayScore > RelayGameData.singleton.BestScore)
                {
                    uiBehaviour.m_LabelScore.SetText(RelayGameData.singleton.BestScore.ToString());
                }
                else
                {
                    uiBehaviour.m_LabelScore.SetText(RelayGameData.singleton.RelayScore.ToString());
                }         
                uiBehaviour.m_LabelRelayCount.SetText(RelayGameData.singleton.RelayCount.ToString());
                uiBehaviour.m_LabelBestScore.SetText(RelayGameData.singleton.BestScore.ToString());
                // set visibility for no countdown mode
                if (RelayGameData.singleton.IsInRelayFight())
                {
                    // The time row is shown only while the relay fight continues; RemainTime seeds
                    // both m_gameTime and the label.
                    uiBehaviour.m_TimeLeft.SetVisible(true);                  
                    m_gameTime = RelayGameData.singleton.RemainTime();
                    GameManager.singleton.RefreshGameTime(uiBehaviour.m_LabelTimeLeft, m_gameTime);
                }
                else
                {
                    uiBehaviour.m_TimeLeft.SetVisible(false);
                }
                // A run counts as a new record when the best score equals this relay's score. Only
                // one of the two record sprites is made visible, picked by IsShowChineseLogo, but
                // both animators get the flag.
                if (RelayGameData.singleton.BestScore == RelayGameData.singleton.RelayScore)
                {
                    uiBehaviour.m_SpriteNewRecord.SetVisible(!GameManager.singleton.IsShowChineseLogo());
                    m_newRecord.SetBool(NEW_RECORD, true);
                    uiBehaviour.m_SpriteChineseNewRecord.SetVisible(GameManager.singleton.IsShowChineseLogo());
                    m_newChineseRecord.SetBool(NEW_RECORD, true);
                }
                else
                {
                    uiBehaviour.m_SpriteNewRecord.SetVisible(false);
                    m_newRecord.SetBool(NEW_RECORD, false);
                    uiBehaviour.m_SpriteChineseNewRecord.SetVisible(false);
                    m_newChineseRecord.SetBool(NEW_RECORD, false);
                }

                // Tutorial state is recorded only if the league-mode tutorial is at step 0.
                isInTutorial = XTutorialManager.singleton.CheckTutorialStep((uint)ETutorialId.eTutorialId_LeagueMode, 0);
                if (isInTutorial)
                {
                    GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_stepRslt_show", true);
                }
            }
            else if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                // The arena and real-fight branch shares one layout and reads from ArenaGameData.
                m_relayResult.SetBool(IS_RELAY_RESULT, false);
				ArenaGameData.singleton.NotifyGameEnd = true;
                Elvizo.CombatMember oppoMember = ArenaGameData.singleton.GetOpponentMember();

                // The opponent's label turns red when their score exceeds the best progress. For
                // example, opponent 70 and best 60 gives red and isFirst 0, while 60 against 60
                // gives white and isFirst 1.
                if (oppoMember.CurScore > ArenaGameData.singleton.BestProgress)
                {
                    uiBehaviour.m_LabelOppoProgress.Color = ArenaGameData.progressRed;
                    isFirst = 0;
                }
                else
                {
                    uiBehaviour.m_LabelOppoProgress.Color = Color.white;
                    isFirst = 1;
                }
                uiBehaviour.m_LabelProgress.SetText(ArenaGameData.singleton.BestProgress.ToString() + "%");
                uiBehaviour.m_LabelRecordProgress.SetText(ArenaGameData.singleton.BestProgress.ToString() + "%");                     
                uiBehaviour.m_LabelOppoProgress.SetText(oppoMember.CurScore + "%");
                // set visibility for no countdown mode
                if (ArenaGameData.singleton.IsInArenaFight())
                {
                    uiBehaviour.m_TimeLeft.SetVisible(true);
                    m_gameTime = ArenaGameData.singleton.RemainTime();
                    GameManager.singleton.RefreshGameTime(uiBehaviour.m_LabelTimeLeft, m_gameTime);
                }
                else
                {
                    uiBehaviour.m_TimeLeft.SetVisible(false);
                }
                // The new-record badge logic matches the relay branch, comparing best progress
                // with current progress.
                if (ArenaGameData.singleton.BestProgress == ArenaGameData.singleton.CurrentProgress)
                {
                    uiBehaviour.m_SpriteNewRecord.SetVisible(!GameManager.singleton.IsShowChineseLogo());
                    m_newRecord.SetBool(NEW_RECORD, true);
                    uiBehaviour.m_SpriteChineseNewRecord.SetVisible(GameManager.singleton.IsShowChineseLogo());
                    m_newChineseRecord.SetBool(NEW_RECORD, true);
                }
                else
                {
                    uiBehaviour.m_SpriteNewRecord.SetVisible(false);
                    m_newRecord.SetBool(NEW_RECORD, false);
                    uiBehaviour.m_SpriteChineseNewRecord.SetVisible(false);
                    m_newChineseRecord.SetBool(NEW_RECORD, false);
                }

                // Same tutorial check as the relay branch, using the arena-play tutorial id.
                isInTutorial = XTutorialManager.singleton.CheckTutorialStep((uint)ETutorialId.eTutorialId_ArenaPlayMode, 0);
                if (isInTutorial)
                {
                    GameManager.singleton.ToggleUMengOnceEvent("tutorial_arena_stepCrntRslt_show", true);
                }
            }
        }

        /// <summary>
        /// Hiding the panel during a tutorial also hides the tutorial mask dialog so it does not
        /// stay on screen alone.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            if (!bIsVisible && isInTutorial)
            {
                DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.SetVisible(false);
            }
        }

        /// <summary>
        /// Called every fixed step; only the countdown label is refreshed, and only while the fight
        /// is running.
        /// </summary>
        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // A hidden panel skips the refresh entirely.
            if (!IsVisible())
            {
                return;
            }

            if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay)) 
            {
                if (RelayGameData.singleton.IsInRelayFight())
                {
                    GameManager.singleton.RefreshGameTime(uiBehaviour.m_LabelTimeLeft, RelayGameData.singleton.RemainTime());
                }
            }
            else if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || GameManager.singleton.IsCurrentGameMode(
                         EGameMode.eGameMode_RealFight))
            {
                if (ArenaGameData.singleton.IsInArenaFight())
                {
                    GameManager.singleton.RefreshGameTime(uiBehaviour.m_LabelTimeLeft, ArenaGameData.singleton.RemainTime());
                }
            }           
        }

        /// <summary>
        /// Intentionally has no state to clear.
        /// </summary>
        public override void Reset()
        {
        }

        /// <summary>
        /// Both Next buttons share one handler; the mode check inside it decides the route.
        /// </summary>
        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnNext.RegisterClickEventHandler(OnButtonNextClick);
            uiBehaviour.m_BtnRelayNext.RegisterClickEventHandler(OnButtonNextClick);
            uiBehaviour.m_BtnReplay.RegisterClickEventHandler(OnButtonReplayClick);
        }

        #endregion implement interface

        #region register event
        /// <summary>
        /// Always returns true. The panel is hidden first, so the dialogs opened next appear
        /// without it.
        /// </summary>
        private bool OnButtonNextClick(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            SetVisible(false);
            if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
            {
                if (isInTutorial)
                {
                    // Marks the league tutorial done before leaving the panel.
                    SaveManager.Instance.RegisterTutorialCompleted((uint)ETutorialId.eTutorialId_LeagueMode, true);
                    GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_rsltNextBtn", true);
                }

                // While logging in or offline, the relay-end flag is cleared and the game returns
                // to the main menu. Otherwise the milestone dialog takes over.
                if (GameNetManager.singleton.IsLoginning || !GameNetManager.singleton.IsLogin)
                {
                    SaveManager.Instance.isNeedShowRelayEnd = false;
                    GameController.Instance.DelayedReturnToMainMenu();
                }
                else 
                {
                    DlgRelayMilestone.singleton.ShowInfo();
                }
            }
            else if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                if (isInTutorial)
                {
                    // Marks the arena tutorial done and reports isFirst with the tutorial event.
                    SaveManager.Instance.RegisterTutorialCompleted((uint)ETutorialId.eTutorialId_ArenaPlayMode, true);
                    var dict = new Dictionary<string, string>();
                    dict["Is_First"] = isFirst.ToString();
                    GameManager.singleton.ToggleUMengOnceEvent("tutorial_arena_crntRsltNext", dict, true);
                }
                
                // Arena mode opens the arena end dialog and stops here, so only real fight falls
                // through to the main menu.
                if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena))
                {
                    DlgArenaEnd.singleton.SetVisible(true);
                    return true;
                }
                GameController.Instance.DelayedReturnToMainMenu();
            }
            return true;
        }

        /// <summary>
        /// Replay restarts only while the fight is still running, resetting that mode's data before
        /// reloading the level. Once the fight has ended, a tip is shown and the panel stays open.
        /// </summary>
        private bool OnButtonReplayClick(IXUIObject uiObject)
        {
            Logger.Log("here restart level");
            AudioManager.singleton.PlayNetural();
            if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay)) 
            {
                if (RelayGameData.singleton.IsInRelayFight())
                {
                    RelayGameData.singleton.Reset();                  
                    PvpSyncManager.singleton.ReloadLevel();

                }
                else
                {
                    NotifyController.Instance.NotifyTip("Relay_Game_End", true);
                    return true;
                }
            }
            else if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Arena) || GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
            {
                if (ArenaGameData.singleton.IsInArenaFight())
                {
                    ArenaGameData.singleton.Reset();                  
                    PvpSyncManager.singleton.ReloadLevel();
                }
                else
                {
                    NotifyController.Instance.NotifyTip("Arena_Game_End", true);
                    return true;
                }
            }
			// Reached after a reload or in any other mode; the panel is hidden last.
			SetVisible(false);
            return true;
        }
        #endregion register event
    }
}
