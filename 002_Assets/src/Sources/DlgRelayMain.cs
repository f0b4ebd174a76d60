/*
 * Drives the league (relay) main screen. On show it sets up the back button and input listener,
 * starts a server connection, fills the screen from RelayGameData and spawns the character
 * preview. InitInfo switches between an in-fight layout (countdown, replay button, ranked member
 * list) and an idle layout (play button, character), then either hands off to DlgRelayEnd or
 * refreshes the badge. The badge bar is animated as a chain: AnimBadgeProgress tweens the bar, and
 * its ascend or descend callbacks step m_startRankId one rank toward m_endRankId and call it again
 * until the two match. FixedUpdate ticks the countdown during a fight, and CloseWin plays an exit
 * animation before hiding the dialog and picking the next panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Elvizo;
using Common;
using Client.GameMain;
using Client.UI.UICommon;
using DG.Tweening;



namespace Client.UI
{
    public class DlgRelayMain : DlgBase<DlgRelayMain, DlgRelayMainBehaviour>
    {
        /// <summary>
        /// Upward progress effect on the badge fill, shown while the bar tweens up and hidden by
        /// FinishedAscendBadgeProgress or by the same-rank tween callback.
        /// </summary>
        private GameObject m_ProgressEffect;
        /// <summary>
        /// Downward counterpart of m_ProgressEffect, shown while the bar tweens down and hidden by
        /// FinishedDescendBadgeProgress or the same-rank tween callback.
        /// </summary>
        private GameObject m_ProgressEffectDn;

        private bool m_playingAnim;
        private float m_animStartTime;
        private float m_animStartValue;

        /// <summary>
        /// Bar fill fractions (0 to 1) at the start and end of the badge animation; 30 of 120
        /// points into a rank gives 0.25. m_startValue is reset to 0 or 1 each time a rank boundary
        /// is crossed.
        /// </summary>
        private float m_startValue;
        private float m_endValue;
        /// <summary>
        /// Ranks the animation runs between: the start comes from LastLeagueRankId and moves one
        /// step per finished segment, and the end is the current LeagueRankId.
        /// </summary>
        private int m_startRankId;
        private int m_endRankId;

        /// <summary>
        /// Countdown seconds for the label, replaced by RelayGameData.RemainTime() when InitInfo
        /// finds a fight running.
        /// </summary>
        private float m_gameTime = 300f;
        /// <summary>
        /// Seconds that a full 0-to-1 sweep of the bar takes. Partial sweeps are scaled by the
        /// distance covered, so 0.25 to 1 lasts 1.5 seconds.
        /// </summary>
        private float m_animDuration = 2f;
        private float m_animEndValue = 1f;

        /// <summary>
        /// First children of the play and replay sprites, switched on and off together by
        /// EnableParticles as focus changes.
        /// </summary>
        private List<GameObject> m_listParticles = new List<GameObject>();

        /// <summary>
        /// Character preview returned by ShowCharacter. It is hidden while a fight is running so
        /// that the rank list takes its place.
        /// </summary>
        private GameObject blob;

        /// <summary>
        /// True after OpenDlgFromCP. It keeps the back button disabled in OnShow and makes CloseWin
        /// return to the previous panel instead of the main menu.
        /// </summary>
        public bool OpenFromCP
        {
            get { return isOpenFromCP; }
            set { isOpenFromCP = value; }
        }

        private Animator m_UIAnimator;
        /// <summary>
        /// Set by CheckTutorial. When it is true, losing focus or hiding also hides
        /// DlgTutorialMask, and EnterRelayGame marks the matching tutorial as completed.
        /// </summary>
        private bool isInTutorial;
        private bool isOpenFromCP;

        /// <summary>
        /// Also the key under which CloseWin is registered with UIInputController.
        /// </summary>
        public override string fileName
        {
            get
            {
                return "DlgRelayMain";
            }
        }

        public override void Init()
        {
            // Adds the shared items-with-effect prefab under this dialog, caches the animator that
            // CloseWin plays, and finds both progress effects by path. Those paths must match the
            // prefab hierarchy.
            GameObject.Instantiate(
                Resources.Load("UI/UICommon/UIItemsWithEffect"), uiBehaviour.transform);

            m_UIAnimator = uiBehaviour.GetComponent<Animator>();

            m_ProgressEffect = uiBehaviour.transform.Find("Top/ProgressBadge/Fill Area/Fill/league_VFX_tierPrgrsUp").gameObject;
            m_ProgressEffectDn = uiBehaviour.transform.Find("Top/ProgressBadge/Fill Area/Fill/league_VFX_tierPrgrsDn").gameObject;

            // Only the first child of each button sprite is collected as that button's particle
            // effect.
            Transform tran = uiBehaviour.m_SpritePlay.CachedTransform.GetChild(0);
            if (null != tran)
            {
                m_listParticles.Add(tran.gameObject);
            }

            tran = uiBehaviour.m_SpriteRePlay.CachedTransform.GetChild(0);
            if (null != tran)
            {
                m_listParticles.Add(tran.gameObject);
            }

        }

        protected override void OnShow()
        {
            base.OnShow();

            // On the CP route the back button stays disabled and no back-input listener is added.
            // EnableBack can turn both on later.
            if (isOpenFromCP)
            {
                uiBehaviour.m_BtnBack.SetEnable(false);
            }
            else
            {
                uiBehaviour.m_BtnBack.SetEnable(true);

                UIInputController.Instance.AddInputListener(this.fileName, CloseWin);
            }

            GameNetManager.singleton.ConnectToServer(false);

            // InitInfo runs before the character is spawned, so the InitGameState call inside it
            // finds blob null on a fresh show. OnCharacterDressedUp applies the fight check to the
            // character afterwards.
            InitInfo();


            // Spawns the character preview under the 3DCamera child. OnCharacterDressedUp hides it
            // again if a fight is running at that point.
            blob = PublicMethods.singleton.ShowCharacter(uiBehaviour.m_CurCharacter.CachedTransform.Find("3DCamera"), 1, OnCharacterDressedUp, true, CharacterId.Blob);

            // Runs after InitInfo so the tutorial step is chosen from the same fight state the
            // layout shows.
            CheckTutorial();
        }

        public void OpenDlgFromCP()
        {
            // The flag must be set before SetVisible so that OnShow sees it when deciding on the
            // back button.
            isOpenFromCP = true;
            SetVisible(true);
        }

        public void InitInfo()
        {
            uiBehaviour.m_LabelLeague.SetText(GameManager.singleton.GetUniformString("title_league_mainScreen"));
            // During a fight: show the live countdown and the replay button and build the rank
            // list. Otherwise: show the play button and the character.
            if (RelayGameData.singleton.IsInRelayFight())
            {
                m_gameTime = RelayGameData.singleton.RemainTime();

                GameManager.singleton.RefreshGameTime(uiBehaviour.m_LabelTime, m_gameTime);
                uiBehaviour.m_RemainTime.SetVisible(true);
                uiBehaviour.m_SpritePlay.SetVisible(false);
                uiBehaviour.m_SpriteRePlay.SetVisible(true);

                InitGameState(true);
            }
            else
            {
                uiBehaviour.m_RemainTime.SetVisible(false);
                uiBehaviour.m_SpritePlay.SetVisible(true);
                uiBehaviour.m_SpriteRePlay.SetVisible(false);

                InitGameState(false);

                // Reward items are kept while a game-end notice is pending and cleared otherwise.
                if (!RelayGameData.singleton.NotifyGameEnd)
                    RelayMileStoneDataManager.instance.ClearRewardItem();
            }

            // A pending game-end notice is consumed once. The flag is reset, DlgRelayEnd opens if
            // the fight is over, and the badge refresh is skipped on this pass.
            if (RelayGameData.singleton.NotifyGameEnd)
            {
                RelayGameData.singleton.NotifyGameEnd = false;
                if (!RelayGameData.singleton.IsInRelayFight())
                {
                    DlgRelayEnd.singleton.SetVisible(true);
                }
            }
            else
            {
                OnInfoInit();
            }
        }

        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);

            // OnInfoInit listens for login success only while the dialog is visible, so a login
            // that finishes later refreshes the badge. Hiding removes the handler.
            if (bIsVisible)
            {
                PvpSyncManager.singleton.onLoginSuccess += OnInfoInit;
            }
            else
            {
                PvpSyncManager.singleton.onLoginSuccess -= OnInfoInit;

                if (isInTutorial)
                {
                    DlgTutorialMask.singleton.SetVisible(false);
                }
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (false == IsVisible())
            {
                return;
            }

            if (RelayGameData.singleton.IsInRelayFight())
            {
                // RefreshContent works as a one-shot flag. The first tick after it is cleared sets
                // it again and checks the login state, so the tip or the network dialog appears
                // once per clear, and that tick skips the countdown refresh.
                if (!msyandroidCallback.RefreshContent)
                {
                    msyandroidCallback.RefreshContent = true;
                    if (GameNetManager.singleton.IsLoginning)
                    {
                        NotifyController.Instance.NotifyTip("正在登录中......");
                        return;
                    }
                    else if (!GameNetManager.singleton.IsLogin)
                    {
                        NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", GameNetManager.singleton.ConnectToServerWithTips, "WeakNetwork");
                        return;
                    }
                }
                // On every other fixed step during a fight, the countdown label is rewritten from
                // RemainTime().
                GameManager.singleton.RefreshGameTime(uiBehaviour.m_LabelTime, RelayGameData.singleton.RemainTime());
            }
            else
            {
                return;
            }
        }

        public override void RegisterEvent()
        {
            base.RegisterEvent();

            uiBehaviour.m_BtnPlay.RegisterClickEventHandler(OnButtonPlayClick);
            uiBehaviour.m_BtnBack.RegisterClickEventHandler(OnButtonBackClick);
            uiBehaviour.m_BtnCharacter.RegisterClickEventHandler(OnButtonCharacterClick);
            uiBehaviour.m_BtnBadge.RegisterClickEventHandler(OnButtonOpenBadgeClick);
            // The question button opens the same info dialog as the badge.
            uiBehaviour.m_BtnQuestion.RegisterClickEventHandler(OnButtonOpenBadgeClick);
            uiBehaviour.m_BtnSelect.RegisterClickEventHandler(OnButtonSelectClick);
            uiBehaviour.m_BtnLeaderBoard.RegisterClickEventHandler(OnButtonLeaderBoardClick);
        }

        public override void GetFocus()
        {
            base.GetFocus();


            // Returning focus reruns InitInfo, so changes made while another dialog had focus,
            // such as a finished game, are picked up.
            InitInfo();

            // The character comes back only when no fight is running, matching InitGameState.
            if (null != blob && !RelayGameData.singleton.IsInRelayFight())
            {
                blob.SetActive(true);
            }

            EnableParticles(true);

            CheckTutorial();
        }
        public override void LostFocus()
        {
            base.LostFocus();
            // Hides the character, the button particles and the tutorial mask while another dialog
            // has focus. GetFocus restores the first two.
            if (null != blob)
            {
                blob.SetActive(false);
            }

            EnableParticles(false);

            if (isInTutorial)
            {
                DlgTutorialMask.singleton.SetVisible(false);
            }
        }

        private void EnableParticles(bool enable)
        {
            for (int index = 0; index < m_listParticles.Count; ++index)
            {
                // Null entries are skipped so that a destroyed effect object does not stop the
                // rest from toggling.
                if (null == m_listParticles[index])
                {
                    continue;
                }
                m_listParticles[index].SetActive(enable);
            }
        }

        public void EnableBack()
        {
            // Restores the back button and the input listener that OnShow withholds on the CP
            // route.
            uiBehaviour.m_BtnBack.SetEnable(true);
            UIInputController.Instance.AddInputListener(this.fileName, CloseWin);
        }

        #region ExtraAction

        public void Play()
        {
            Debuger.Log(LOGID.Old, uiBehaviour.m_LabelTime.IsVisible() + "显示的文字");
            // Play is allowed when more than 5 seconds remain, when time is up and the label
            // already reads 00:00, or when the countdown is hidden (no fight). With RemainTime 3
            // and the label visible, the league-end tip shows. At exactly 0 with a label not yet
            // at 00:00, nothing happens.
            if (RelayGameData.singleton.RemainTime() > 5 ||
                (RelayGameData.singleton.RemainTime() <= 0 && uiBehaviour.m_LabelTime.GetText() == "00:00") ||
                !uiBehaviour.m_LabelTime.IsVisible())
            {
                Debuger.Log(LOGID.Old, RelayGameData.singleton.RemainTime());
                // A running arena fight blocks entry before any game mode is changed.
                if (ArenaGameData.singleton.IsInArenaFight())
                {
                    NotifyController.Instance.NotifyTip("Still_In_Arena", true);
                    return;
                }
                GameManager.singleton.CurrentGameMode = EGameMode.eGameMode_Relay;
                GameManager.singleton.LastPvpMode = EGameMode.eGameMode_Relay;
                // Starting a new match with all chest slots full passes EnterRelayGame to an
                // OK/Cancel dialog. A replay during a fight goes straight in.
                if (!RelayGameData.singleton.IsInRelayFight() && ChestsDataManager.singleton.slotsFull)
                    NotifyController.Instance.NotifyOKCancelDlg("title_league_noEmptySlot", "text_league_noEmptySlot", EnterRelayGame);
                else
                    EnterRelayGame();
            }
            else if(RelayGameData.singleton.RemainTime() != 0)
            {
                NotifyController.Instance.NotifyTip("push_title_lgEnd1");
            }
        }

        private void CheckTutorial()
        {
            // Picks the tutorial guide by fight state: step 0 of LG_MAIN2 during a fight and step
            // 4 of LG_MAIN outside one. It fires the matching one-time event when that step is
            // active.
            if (RelayGameData.singleton.IsInRelayFight())
            {
                isInTutorial = XTutorialManager.singleton.CheckTutorialStep(TutorialGuide.LG_MAIN2, 0);
                if (isInTutorial)
                {
                        GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_stepMain2_show");
                }
            }
            else
            {
                isInTutorial = XTutorialManager.singleton.CheckTutorialStep(TutorialGuide.LG_MAIN, 4);
                if (isInTutorial)
                {
                        GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_stepMain1_show");
                }
            }
        }

        private bool OnButtonPlayClick(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayPositive();
            Play();
            return true;
        }

        private void EnterRelayGame()
        {
            // New-match path. It needs a connected network, clears the relay and sync state, sends
            // the match request for CurrentGameMode (set to relay in Play) and opens DlgMatch.
            if (!RelayGameData.singleton.IsInRelayFight())
            {
                if (pelvivel.NetworkMgr.Instance.NetState != pelvivel.netState.Connected)
                {
                    NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", GameManager.singleton.TryReconnect, "WeakNetwork");
                    return;
                }

                if (isInTutorial)
                {
                    SaveManager.Instance.RegisterTutorialCompleted(TutorialGuide.LG_MAIN, true);
                    GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_matchStart");
                }
                RelayGameData.singleton.Clear();
                PvpSyncManager.singleton.Clear();
                GameNetManager.singleton.SendMatch(GameManager.singleton.CurrentGameMode);
                DlgMatch.singleton.SetVisible(true);

                // Checks the games-played achievement against the league game count in the saved
                // PVP data.
                AchievementsDataManager.singleton.CheckAchievements(AchievementGoal.lg_game_num,SaveDataManager.singleton.PVPSave.leagueGamesCount);
            }
            else
            {
                // Replay path inside a running fight: the relay data is reset and the level
                // reloaded rather than sending a new match request.
                if (isInTutorial)
                {
                    SaveManager.Instance.RegisterTutorialCompleted(TutorialGuide.LG_MAIN2, true);
                    GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_playAgain");
                }
                RelayGameData.singleton.Reset();
                PvpSyncManager.singleton.ReloadLevel();
            }
        }

        /*
         *  输入界面上所有按钮处理
         */
        private bool OnButtonBackClick(IXUIObject uiObject)
        {
            CloseWin();
            return true;
        }

        /// <summary>
        /// 获取展示角色VR人物头像点击事件
        /// </summary>
        private bool OnButtonCharacterClick(IXUIObject uiObject)
        {
            // Consumes the click without any further action.
            return true;
        }

        /// <summary>
        /// 获取联赛徽章点击事件
        /// </summary>
        private bool OnButtonOpenBadgeClick(IXUIObject uiObject)
        {
            DlgRelayInfo.singleton.SetVisible(true);
            return true;
        }

        private bool OnButtonSelectClick(IXUIObject uiObject)
        {
            return true;
        }

        private bool OnButtonLeaderBoardClick(IXUIObject uiObject)
        {
            DlgLeaderBoard.singleton.SetVisible(true);
            return true;
        }

        #endregion


        #region

        private void OnInfoInit()
        {
            // Shared by InitInfo and the login-success event. It only rebuilds the badge display
            // and its animation.
            RefreshBadgeInfo();
        }

        private void FinishedAscendBadgeProgress()
        {
            if (null != m_ProgressEffect)
            {
                m_ProgressEffect.SetActive(false);
            }

            // Filling the bar moves one rank up and starts the next segment from empty. With last
            // rank 2 and current rank 4, the segments 2→3 and 3→4 each end here.
            m_startRankId += 1;
            m_startValue = 0;

            // If the rank just left passes IsNextUpgradeBadge, the chain stops: DlgLeagueUp opens,
            // the badge jumps to the current rank and the bar is set straight to m_endValue.
            // Otherwise a star animation plays, and its completion calls AnimBadgeProgress for the
            // next segment.
            if (RelayGameData.singleton.IsNextUpgradeBadge(m_startRankId - 1))
            {
                DlgLeagueUp.singleton.SetVisible(true);
                InitBadge((int)RelayGameData.singleton.LeagueRankId);
                uiBehaviour.m_ProgressBadge.Value = m_endValue;
            }
            else
            {
                AnimGetStar(m_startRankId, AnimBadgeProgress);
                InitBadge(m_startRankId);
            }
            // The stored start rank follows each step, so a later RefreshBadgeInfo starts from the
            // rank the screen has reached.
            RelayGameData.singleton.LastLeagueRankId = (uint)m_startRankId;
            // The score labels always show the current score and the requirement of the rank after
            // LeagueRankId, whatever segment is animating.
            InitLeagueScore((int)RelayGameData.singleton.LeagueScore, RelayGameData.singleton.GetRequiredScore((int)RelayGameData.singleton.LeagueRankId + 1));

            Dictionary<string, String> badgeParams = new Dictionary<string, String>();
            badgeParams["Badge_Up_ID"] = m_startRankId.ToString();
            GameManager.singleton.ToggleUMengEvent("lg_badge_up", badgeParams);

            // For accounts less than one day old by GetDays, reaching certain rank ids fires a
            // one-time event. Other ranks fire nothing.
            int tmpTimeStamp = SaveManager.Instance.GetStatsCount("Create_Account_Timestamp");
            int nowTimestamp = GameManager.singleton.GetTimestamp();
            int tmpTimeDay = GameManager.singleton.GetDays(nowTimestamp, tmpTimeStamp);

            if (tmpTimeDay < 1)
            {
                switch (m_startRankId)
                {
                    case 1:
                        GameManager.singleton.ToggleUMengOnceEvent("lg_badge_brnz2_firstday");
                        break;
                    case 2:
                        GameManager.singleton.ToggleUMengOnceEvent("lg_badge_brnz3_firstday");
                        break;
                    case 3:
                        GameManager.singleton.ToggleUMengOnceEvent("lg_badge_brnz4_firstday");
                        break;
                    case 4:
                        GameManager.singleton.ToggleUMengOnceEvent("lg_badge_silver_firstday");
                        break;
                    case 8:
                        GameManager.singleton.ToggleUMengOnceEvent("lg_badge_gold_firstday");
                        break;
                    case 12:
                        GameManager.singleton.ToggleUMengOnceEvent("lg_badge_platinum_firstday");
                        break;
                    case 18:
                        GameManager.singleton.ToggleUMengOnceEvent("lg_badge_diamond_firstday");
                        break;
                    case 24:
                        GameManager.singleton.ToggleUMengOnceEvent("lg_badge_legend_firstday");
                        break;
                    default:
                        break;
                }
            }
        }

        private void FinishedDescendBadgeProgress()
        {
            if (null != m_ProgressEffectDn)
            {
                m_ProgressEffectDn.SetActive(false);
            }

            // Emptying the bar moves one rank down and refills it to full. AnimBadgeProgress then
            // runs again after 0.5 seconds to continue the chain.
            m_startRankId -= 1;
            m_startValue = 1;

            InitBadge(m_startRankId);
            Tweener tweener = null;
            GameManager.singleton.AnimDelayCall(out tweener, AnimBadgeProgress, 0.5f);

            RelayGameData.singleton.LastLeagueRankId = (uint)m_startRankId;
            InitLeagueScore((int)RelayGameData.singleton.LeagueScore, RelayGameData.singleton.GetRequiredScore((int)RelayGameData.singleton.LeagueRankId + 1));
        }

        private void InitBadge(int rankId)
        {
            // The badge sprite name is the table Icon with "1" appended. Without a table row, the
            // sprite and name are left as they were, and InitStars does its own lookup.
            Game.DataPvp_rank data = Game.DataPvp_rankManager.Instance.GetDataByRankId(rankId);
            if (null != data)
            {
                Sprite badge = GameManager.singleton.LoadSprite(data.Icon + "1");
                uiBehaviour.m_SpriteBadge.SetSprite(badge);
                uiBehaviour.m_LabelBadgeName.SetText(GameManager.singleton.GetUniformString(data.Name));
            }
            InitStars(rankId);
        }

        private void InitLeagueScore(int curScore, int nextRequired)
        {
            uiBehaviour.m_LabelCurScore.SetText(curScore.ToString());
            uiBehaviour.m_LabelLeagueScore.SetText(nextRequired.ToString());
        }

        private void RefreshBadgeInfo()
        {
            m_startRankId = (int)RelayGameData.singleton.LastLeagueRankId;
            m_endRankId = (int)RelayGameData.singleton.LeagueRankId;
            int totalScore = RelayGameData.singleton.GetUpgradeRequiredScore(m_startRankId);
            int curScore = RelayGameData.singleton.GetCurRankScore((int)RelayGameData.singleton.LastLeagueScore, (int)RelayGameData.singleton.LastLeagueRankId);
            // The start fraction is the points already earned inside the last shown rank over that
            // rank's requirement, so 30 of 120 gives 0.25.
            m_startValue = (float)curScore / (float)totalScore;

            InitBadge(m_startRankId);
            uiBehaviour.m_ProgressBadge.Value = m_startValue;

            // The bar is animated only if the rank or score changed since it was last shown.
            // Otherwise only the score labels are written.
            if (RelayGameData.singleton.LastLeagueRankId != RelayGameData.singleton.LeagueRankId || RelayGameData.singleton.LeagueScore != RelayGameData.singleton.LastLeagueScore)
            {
                totalScore = RelayGameData.singleton.GetUpgradeRequiredScore(m_endRankId);
                curScore = RelayGameData.singleton.GetCurRankScore((int)RelayGameData.singleton.LeagueScore, (int)RelayGameData.singleton.LeagueRankId);
                m_endValue = (float)curScore / (float)totalScore;

                AnimBadgeProgress();
            }
            else
            {
                InitLeagueScore((int)RelayGameData.singleton.LeagueScore, RelayGameData.singleton.GetRequiredScore((int)RelayGameData.singleton.LeagueRankId + 1));
            }
        }

        private void AnimBadgeProgress()
        {
            // Each call restarts the bar from m_startValue, which the finish callbacks reset to 0
            // or 1 at every rank crossing.
            uiBehaviour.m_ProgressBadge.Value = m_startValue;
            if (m_startRankId != m_endRankId)
            {
                if (m_startRankId < m_endRankId)
                {
                    if (null != m_ProgressEffect)
                    {
                        m_ProgressEffect.SetActive(true);
                    }

                    // Below the target rank, the bar tweens to full with time scaled by the
                    // remaining distance (from 0.25 that is 1.5 seconds), then
                    // FinishedAscendBadgeProgress steps up.
                    GameManager.singleton.AnimProgressUI(uiBehaviour.m_ProgressBadge, m_animDuration * (1 - m_startValue), 1, FinishedAscendBadgeProgress);
                }
                else
                {
                    if (null != m_ProgressEffectDn)
                    {
                        m_ProgressEffectDn.SetActive(true);
                    }
                    // Above the target rank, the bar tweens to empty (from 0.5 that takes 1
                    // second). An already-empty bar skips the tween and steps down at once.
                    if (m_startValue > Mathf.Epsilon)
                    {
                        GameManager.singleton.AnimProgressUI(uiBehaviour.m_ProgressBadge, m_animDuration * m_startValue, 0, FinishedDescendBadgeProgress);
                    }
                    else
                    {
                        FinishedDescendBadgeProgress();
                    }
                }
            }
            else
            {
                // Same rank: the bar tweens to m_endValue only if it differs by at least Epsilon.
                // The chain ends in this branch, so the last score is stored and the labels are
                // updated even when no tween runs.
                if (Mathf.Abs(m_startValue - m_endValue) >= Mathf.Epsilon)
                {
                    if (m_startValue < m_endValue)
                    {
                        if (null != m_ProgressEffect)
                        {
                            m_ProgressEffect.SetActive(true);
                        }
                    }
                    else
                    {
                        if (null != m_ProgressEffectDn)
                        {
                            m_ProgressEffectDn.SetActive(true);
                        }
                    }
                    // Duration scales with distance, so 0.2 to 0.7 takes 1 second. The callback
                    // hides both effects, whichever one was shown.
                    GameManager.singleton.AnimProgressUI(uiBehaviour.m_ProgressBadge, m_animDuration * Mathf.Abs(m_endValue - m_startValue), m_endValue, () =>
                    {
                        if (null != m_ProgressEffect)
                        {
                            m_ProgressEffect.SetActive(false);
                        }

                        if (null != m_ProgressEffectDn)
                        {
                            m_ProgressEffectDn.SetActive(false);
                        }
                    });
                }

                RelayGameData.singleton.LastLeagueScore = RelayGameData.singleton.LeagueScore;
                InitLeagueScore((int)RelayGameData.singleton.LeagueScore, RelayGameData.singleton.GetRequiredScore((int)RelayGameData.singleton.LeagueRankId + 1));
            }


        }

        private void InitGameState(bool show)
        {
            // show is true during a fight: the rank list appears and the character is hidden.
            // false reverses both.
            uiBehaviour.m_SpriteRank.SetVisible(show);

            if (show)
            {
                RefreshRank();
            }

            if (null != blob)
            {
                blob.SetActive(!show);
            }
        }

        /// <summary>
        /// Cached as a delegate so that each Sort call does not create a new one from the method
        /// group.
        /// </summary>
        private static Comparison<CombatMember> sortFuc = RelayGameData.SortByCurScore;
        private void RefreshRank()
        {
            Dictionary<ulong, CombatMember> members = RelayGameData.singleton.GetRelayMembers();
            List<CombatMember> cMembers = new List<CombatMember>(members.Values);
            cMembers.Sort(sortFuc);
            // Fills the fixed list slots in sorted order. Slots past the member count are hidden,
            // and members past the slot count are not shown.
            for (int index = 0; index < uiBehaviour.m_ListRank.Count; ++index)
            {
                IXUIListItem listItem = uiBehaviour.m_ListRank.GetItemByIndex(index);
                if (index < cMembers.Count)
                {
                    listItem.SetVisible(true);
                    IXUILabel pNameLabel = listItem.GetUIObject("LabelName") as IXUILabel;
                    if (null != pNameLabel)
                    {
                        pNameLabel.SetText(cMembers[index].Name);
                        // The local player's row shows the account name in place of the member
                        // name.
                        if (cMembers[index].Id == AccountDataManager.singleton.playerId)
                        {
                            pNameLabel.SetText(AccountDataManager.singleton.playerName);
                        }
                    }
                    IXUISprite pSelfSprite = listItem.GetUIObject("SpriteSelf") as IXUISprite;
                    if (null != pSelfSprite)
                    {
                        // The self marker compares against PvpSyncManager.MyID, a different id
                        // source from the name check above.
                        if (cMembers[index].Id == PvpSyncManager.singleton.MyID)
                        {
                            pSelfSprite.SetVisible(true);
                        }
                        else
                        {
                            pSelfSprite.SetVisible(false);
                        }
                    }
                    IXUILabel pLabel = listItem.GetUIObject("LabelScore") as IXUILabel;
                    if (null != pLabel)
                    {
                        pLabel.SetText(cMembers[index].CurScore.ToString());
                    }
                }
                else
                {
                    listItem.SetVisible(false);
                }
            }
        }

        private void InitStars(int rankId)
        {
            Game.DataPvp_rank data = Game.DataPvp_rankManager.Instance.GetDataByRankId(rankId);
            if (null != data)
            {
                for (int index = 0; index < uiBehaviour.m_ListStars.Count; ++index)
                {
                    IXUIListItem listItem = uiBehaviour.m_ListStars.GetItemByIndex(index);
                    // Shows StarCount - 1 slots and makes SpriteStar0 visible on the first
                    // StarIndex of them. StarCount 4 with StarIndex 2 shows three slots, two of
                    // them marked.
                    if (index < data.StarCount - 1)
                    {
                        listItem.SetVisible(true);

                        IXUISprite sprStarDim = listItem.GetUIObject("SpriteStar0") as IXUISprite;
                        if (null != sprStarDim)
                        {
                            if (index < data.StarIndex)
                            {
                                sprStarDim.SetVisible(true);
                            }
                            else
                            {
                                sprStarDim.SetVisible(false);
                            }
                        }
                    }
                    else
                    {
                        listItem.SetVisible(false);
                    }
                }
            }
        }

        private void AnimGetStar(int leagueId, Action onFinished = null)
        {
            Game.DataPvp_rank data = Game.DataPvp_rankManager.Instance.GetDataByRankId(leagueId);
            if (null != data)
            {
                // With StarIndex 0 or no table row, nothing plays and onFinished is not invoked.
                if (data.StarIndex >= 1)
                {
                    // The star just earned sits one slot before StarIndex, so StarIndex 3 animates
                    // slot 2.
                    int uiIndex = data.StarIndex - 1;
                    IXUIListItem listItem = uiBehaviour.m_ListStars.GetItemByIndex(uiIndex);
                    IXUISprite starSprite = listItem.GetUIObject("SpriteStar0") as IXUISprite;
                    if (null != starSprite)
                    {
                        Transform tFxTrans = listItem.CachedTransform.Find("league_VFX_newStar");
                        GameObject fxGo = null;
                        if (null != tFxTrans)
                        {
                            fxGo = tFxTrans.gameObject;
                            fxGo.SetActive(true);
                        }

                        // A copy of the star, placed over it at three times its size, shrinks to
                        // normal scale over one second. SetUpdate(true) makes the tween ignore
                        // Unity's time scale. On completion the copy is destroyed and the real
                        // star shown before onFinished runs.
                        GameObject flySpriteObj = GameObject.Instantiate(starSprite.CachedGameObject);
                        flySpriteObj.transform.SetParent(uiBehaviour.m_ListStars.CachedTransform.parent);
                        flySpriteObj.transform.position = starSprite.CachedTransform.position;
                        flySpriteObj.transform.localScale = Vector3.one * 3;
                        flySpriteObj.SetActive(true);

                        Image flySprite = flySpriteObj.GetComponent<Image>();
                        Tweener tweener = flySprite.rectTransform.DOScale(Vector3.one, 1.0f);
                        tweener.SetUpdate(true);
                        tweener.SetEase(Ease.OutExpo);
                        tweener.onComplete = () =>
                        {
                            if (null != fxGo)
                            {
                                fxGo.SetActive(false);
                            }
                            GameObject.Destroy(flySpriteObj);
                            starSprite.SetVisible(true);
                            if (null != onFinished)
                            {
                                onFinished();
                            }
                        };
                    }
                }
            }
        }

        private void OnCharacterDressedUp()
        {
            // Hides the preview if a fight is running once dressing finishes, matching
            // InitGameState.
            if (null == blob)
            {
                return;
            }

            if (RelayGameData.singleton.IsInRelayFight())
            {
                blob.SetActive(false);
            }
        }

        void CloseWin()
        {
            // Input stays disabled through the 0.5-second exit animation and is re-enabled in both
            // branches of the timer callback.
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            m_UIAnimator.Play("Exit");
            TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, () =>
            {
                SetVisible(false);
                // The CP route clears its flag and goes back to the previous panel. Otherwise the
                // main menu panel opens.
                if (isOpenFromCP)
                {
                    isOpenFromCP = false;
                    ALLETOR.GuiManager.GuiPanelManager.Instance.BackToPreviousPanel();
                    UIInputController.Instance.inputEnabled = true;
                }
                else
                {
                    ALLETOR.GuiManager.GuiPanelManager.Instance.OpenPanel("Main Menu Controller Panel", null);
                    UIInputController.Instance.inputEnabled = true;
                }
            });
        }
        #endregion
    }
}
