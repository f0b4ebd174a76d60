/*
 * Drives the in-game HUD for relay mode: the match clock with a final 30-second countdown, the
 * current and best score, the remaining relay count, and a progress bar that shows the player's
 * best score against markers for the other members. Update runs at most every 0.2 s and moves the
 * bar window and the member markers. FixedUpdate runs at most once a second; it syncs dirty data
 * to the server, updates the clock, finishes the game when time runs out and shows network-loss
 * warnings. The bar covers a 100-point window that starts at m_baseIndex * UNIT, and it slides
 * forward one UNIT, with a one-second animation, when the best score reaches the window's end.
 * m_memberScores caches each member's displayed score, ranks and marker positions are read from
 * it, and other members' cached scores step toward their real score by one point per refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.UI.UICommon;
using Client.GameMain;
using DG.Tweening;
using Elvizo;
using pelvivel;

namespace Client.UI
{
    public class DlgRelayIngame : DlgBase<DlgRelayIngame, DlgRelayIngameBehaviour>
    {
        public override string fileName
        {
            get
            {
                return "DlgRelayIngame";
            }
        }

        public override uint Type
        {
            get
            {
                return 16u;
            }
        }

        /// <summary>
        /// Reused by ProcessRankList and returned from it, so its contents stay valid only until
        /// the next call.
        /// </summary>
        private List<CombatMember> result = new List<CombatMember>(8);

        /// <summary>
        /// Set once the clock reaches zero, so FinishGame runs a single time per showing; OnShow
        /// clears it.
        /// </summary>
        private bool outOfTime;
        private float m_gameTime = 300f; // 游戏时间
        /// <summary>
        /// Unscaled time of the last FixedUpdate pass that did work, used to limit that work to
        /// once a second.
        /// </summary>
        private float m_lastFixedUpdateTime;
        /// <summary>
        /// Last rank index shown for the player; -1 makes the first rank refresh after OnShow
        /// always rewrite the rank labels and sprites.
        /// </summary>
        private int m_rankIndex = -1;
        /// <summary>
        /// True while a delayed hide of the relay panel is pending, so only one is scheduled at a
        /// time.
        /// </summary>
        private bool hiding;
        /// <summary>
        /// Lets the network-failure popup appear only once per showing, while the banner is still
        /// toggled on every pass.
        /// </summary>
        private bool m_hasShownNetworkErr;

        public override void Init()
        {
            // Animator on the player's progress bar; StartAnimation drives its slide through it.
            m_ProgressAnim = uiBehaviour.m_ProgressSelf.CachedTransform.GetComponent<Animator>();
            // Transform.Find returns null for a missing path, so reading gameObject then throws;
            // the exception is logged and the effect field stays null, which every later use
            // checks.
            try
            {
                ingameTagFX = uiBehaviour.transform.Find("Bottom/ProgressSelf/Handle Slide Area/HandleEnd/league_VFX_mileStnRechd").gameObject;
                ingameTagMidFX = uiBehaviour.transform.Find("Bottom/ProgressSelf/Handle Slide Area/HandleMiddle/league_VFX_mileStnRechd").gameObject;
            }
            catch (System.Exception ex)
            {
                Logger.LogException(ex);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();

            if (ingameTagFX != null)
            {
                ingameTagFX.SetActive(false);
            }

            if (ingameTagMidFX != null)
            {
                ingameTagMidFX.SetActive(false);
            }

            // Per-match state is reset so a reused dialog does not carry the finished flag, a
            // stuck animation flag or a stale rank into the new match.
            outOfTime = false;
            m_isInAnim = false;
            m_rankIndex = -1;

            // The clock label is filled at once instead of waiting for the first once-a-second
            // FixedUpdate pass.
            m_gameTime = RelayGameData.singleton.RemainTime();
            GameManager.singleton.RefreshGameTime(uiBehaviour.m_LabelTime, m_gameTime);

            // With more than 30 s left the countdown label is hidden; FixedUpdate turns it on once
            // the remaining time drops to 30 s.
            if (RelayGameData.singleton.RemainTime() > 30f && uiBehaviour.m_Label_countDownTime.IsVisible())
            {
                uiBehaviour.m_Label_countDownTime.SetVisible(false);
            }

            m_hasShownNetworkErr = false;
            // Clearing the cached scores before InitProgress means ProcessRankList finds no cached
            // entries on this pass and keeps every member.
            m_memberScores.Clear();
            InitProgress();

            // When the league-mode tutorial step is current, the tutorial is recorded as completed
            // as soon as the dialog shows.
            isInTutorial = XTutorialManager.singleton.CheckTutorialStep((uint)ETutorialId.eTutorialId_LeagueMode, 0);

            if (isInTutorial)
            {
                GameManager.singleton.IsIngameTutorial = isInTutorial;
                SaveManager.Instance.RegisterTutorialCompleted((uint)ETutorialId.eTutorialId_LeagueMode, true);
                GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_stepInGm_show", true);
            }

            // The start event is skipped when rejoining a match already in progress.
            if (!GameController.Instance.IsPvpReEnter)
            {
                GameManager.singleton.ToggleUMengEvent("regular_lg_startGame");
            }

            // Exactly one of the two rank-number sprites is visible, picked by the same logo
            // setting that picks the rank suffix sprites.
            uiBehaviour.m_SpriteRankNum.SetVisible(!GameManager.singleton.IsShowChineseLogo());
            uiBehaviour.m_SpriteRankNumCn.SetVisible(GameManager.singleton.IsShowChineseLogo());
        }

        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            // Handlers are attached on show and detached on hide, so relay and stat events update
            // the HUD only while it is visible; detaching is skipped when the game controller no
            // longer exists.
            if (bIsVisible)
            {
                GameController.Instance.ballController.onBallRelay += OnBallRelay;
                GameController.Instance.playStatsController.onPlayStatsChanged += OnStatsChanged;
            }
            else if (null != GameController.Instance)
            {
                GameController.Instance.ballController.onBallRelay -= OnBallRelay;
                GameController.Instance.playStatsController.onPlayStatsChanged -= OnStatsChanged;
            }
        }

        /// <summary>
        /// Called on each play-stats change; refreshes the score labels and the remaining relay
        /// count together.
        /// </summary>
        private void OnStatsChanged()
        {
            RefreshCurrentScore(RelayGameData.singleton.RelayScore);
            RefreshRemainRelayCount(GameController.Instance.ballController.GetRemainRelayCount());
        }

        private float m_lastUpdateTime;

        public override void Update()
        {
            base.Update();

            // Unscaled time keeps this 0.2 s throttle working when the time scale is changed or
            // set to zero.
            if (Time.unscaledTime - m_lastUpdateTime < 0.2f)
            {
                return;
            }
            m_lastUpdateTime = Time.unscaledTime;

            RefreshProgress();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Everything below runs at most once per second of unscaled time, however often
            // FixedUpdate fires.
            if (Time.unscaledTime - m_lastFixedUpdateTime < 1f)
            {
                return;
            }
            this.m_lastFixedUpdateTime = Time.unscaledTime;

            // Syncing comes before the visibility check, so dirty data is still sent while the
            // dialog is hidden.
            SynsDataToServer();

            if (!IsVisible())
            {
                return;
            }

            GameManager.singleton.RefreshGameTime(uiBehaviour.m_LabelTime, RelayGameData.singleton.RemainTime());
            // The label shows the remaining seconds rounded up, e.g. 12.3 s shows "13"; it is
            // shown while that value is above zero and hidden once it reaches zero.
            if (RelayGameData.singleton.RemainTime() <= 30f) // 倒计时
            {
                if (Mathf.CeilToInt(RelayGameData.singleton.RemainTime()) > 0)
                {
                    if (!uiBehaviour.m_Label_countDownTime.IsVisible())
                    {
                        uiBehaviour.m_Label_countDownTime.SetVisible(true);
                    }
                }
                else if (Mathf.CeilToInt(RelayGameData.singleton.RemainTime()) == 0)
                {
                    if (uiBehaviour.m_Label_countDownTime.IsVisible())
                    {
                        uiBehaviour.m_Label_countDownTime.SetVisible(false);
                    }
                }
                uiBehaviour.m_Label_countDownTime.SetText(Mathf.CeilToInt(RelayGameData.singleton.RemainTime()).ToString());
            }

            // In the last five seconds each pass sends a data sync and tries to reconnect if the
            // connection is down, ahead of finishing the game.
            if (RelayGameData.singleton.RemainTime() < 5f) // 游戏结束
            {
                GameManager.singleton.SendDataSyns();

                if (NetworkMgr.Instance.NetState != netState.Connected)
                {
                    GameNetManager.singleton.ConnectToServer(false); // 重连
                }

                // outOfTime keeps FinishGame from being called again on later passes once the
                // clock has reached zero.
                if (RelayGameData.singleton.RemainTime() <= 0f)
                {
                    if (false == outOfTime)
                    {
                        outOfTime = true;
                        if (GameController.Instance != null)
                        {
                            GameController.Instance.FinishGame();
                        }
                    }
                }
            }

            // The popup, with a reconnect callback, appears once per showing and only in the
            // Photographing game state of relay mode; the error banner is shown whenever the
            // connection is down and hidden once it is back.
            if (NetworkMgr.Instance.NetState != netState.Connected)
            {
                if (GameStateManager.singleton.IsCurrentGameState(Common.EnumGameState.Photographing) && GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay) && !m_hasShownNetworkErr)
                {
                    NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", GameManager.singleton.TryReconnect, "WeakNetwork");
                    m_hasShownNetworkErr = true;
                }

                if (!uiBehaviour.m_NetworkErr.IsVisible())
                {
                    uiBehaviour.m_NetworkErr.SetVisible(true);
                }
            }
            else if (uiBehaviour.m_NetworkErr.IsVisible())
            {
                uiBehaviour.m_NetworkErr.SetVisible(false);
            }
        }

        private void SynsDataToServer()
        {
            // Dirty is cleared before sending, so anything that marks the data dirty again is sent
            // on the next once-a-second pass.
            if (RelayGameData.singleton.Dirty)
            {
                RelayGameData.singleton.Dirty = false;
                GameManager.singleton.SendDataSyns();
            }
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
        }

        private Animator m_ProgressAnim;
        private bool m_isInAnim;
        /// <summary>
        /// Animator bool that plays the bar's slide; OnAnimationEnd sets it back to false.
        /// </summary>
        private const string IS_SLIDE = "IsSlide";
        private const string SLIDE_STATE = "SlideLeft";
        /// <summary>
        /// Points between two tag labels; the bar spans two units, which is why positions are
        /// divided by 100.
        /// </summary>
        private const int UNIT = 50;
        /// <summary>
        /// The 1-based rank is appended to this path, e.g. rank index 0 loads
        /// "ItemIcons/Numbers/league_number_1".
        /// </summary>
        private const string RANK_NUM_PREFIX = "ItemIcons/Numbers/league_number_";

        /// <summary>
        /// Plays the slide and the end-of-bar effect, and sets m_isInAnim so RefreshProgress does
        /// nothing until OnAnimationEnd runs one second later; nothing happens if the animator is
        /// missing.
        /// </summary>
        protected void StartAnimation()
        {
            if (m_ProgressAnim != null)
            {
                m_isInAnim = true;

                if (ingameTagFX != null)
                {
                    ingameTagFX.SetActive(true);
                }

                m_ProgressAnim.SetBool(IS_SLIDE, true);
                UnityGameEntry.Instance.StartCoroutine(WaitForAnimToFinish(m_ProgressAnim, SLIDE_STATE, IS_SLIDE, OnAnimationEnd));
            }
        }
        
        /// <summary>
        /// Runs after the wait: hides the effect, writes the tag labels for the already advanced
        /// m_baseIndex and resets the slide bool so the next slide can play.
        /// </summary>
        private void OnAnimationEnd()
        {
            m_isInAnim = false;

            if (ingameTagFX != null)
            {
                ingameTagFX.SetActive(false);
            }

            SetTagLabel();
            m_ProgressAnim.SetBool(IS_SLIDE, false);
        }

        /// <summary>
        /// Tag labels show the window's start, middle and end scores, e.g. m_baseIndex 3 gives 150,
        /// 200 and 250.
        /// </summary>
        private void SetTagLabel()
        {
            uiBehaviour.m_LabelStart.SetText((m_baseIndex * UNIT).ToString());
            uiBehaviour.m_LabelMiddle.SetText(((m_baseIndex + 1) * UNIT).ToString());
            uiBehaviour.m_LabelEnd.SetText(((m_baseIndex + 2) * UNIT).ToString());
        }

        /// <summary>
        /// Waits one second of scaled time, then invokes the callback.
        /// </summary>
        protected System.Collections.IEnumerator WaitForAnimToFinish(Animator anim, string finishState, string openParameterId, System.Action onAnmationEnded)
        {            
            yield return new WaitForSeconds(1f);
            onAnmationEnded();
        }

        /// <summary>
        /// Number of UNIT steps at the window's start; the bar window runs from m_baseIndex * UNIT
        /// to (m_baseIndex + 2) * UNIT.
        /// </summary>
        private int m_baseIndex;
        private bool isInTutorial;
        private GameObject ingameTagFX;
        private GameObject ingameTagMidFX;

        /// <summary>
        /// Chooses the window so a best score of 100 or more lands in its second half: best 130
        /// gives index 2, m_baseIndex 1, labels 50/100/150 and bar value (130 - 50) / 100 = 0.8;
        /// best 70 gives index 1, m_baseIndex 0 and value 0.7.
        /// </summary>
        private void InitProgress()
        {
            m_baseIndex = 0;
            int index = (int)RelayGameData.singleton.BestScore / UNIT;
            if (index >= 2)
            {
                m_baseIndex = index - 1;
            }

            SetTagLabel();
            uiBehaviour.m_ProgressSelf.Value = (RelayGameData.singleton.BestScore - UNIT * m_baseIndex) / 100f;
            InitProgressRank();
        }

        /// <summary>
        /// Lays out the member list when the dialog shows: members are sorted by current score,
        /// passed through ProcessRankList, and list slot i shows entry i. The player's rank is its
        /// index in that sorted list, the other members' markers are placed straight at their
        /// current score without stepping, and every score is cached in m_memberScores.
        /// </summary>
        private void InitProgressRank()
        {
            Dictionary<ulong, CombatMember> membersMap = RelayGameData.singleton.GetRelayMembers();
            List<CombatMember> rankList = new List<CombatMember>(membersMap.Values);
            rankList.Sort(RelayGameData.SortByCurScore);
            rankList = ProcessRankList(rankList);

            for (int i = 0; i < uiBehaviour.m_ListProgressRank.Count; i++)
            {
                IXUIListItem item = uiBehaviour.m_ListProgressRank.GetItemByIndex(i);

                // Null entries from ProcessRankList and slots past the member count are hidden;
                // the player's own slot is hidden too, since the player is drawn by the separate
                // self icon and bar.
                if (i < rankList.Count && rankList[i] != null)
                {
                    if (rankList[i].Id == PvpSyncManager.singleton.MyID)
                    {
                        // The player's cached score is the best score rather than CurScore,
                        // matching the self bar.
                        m_memberScores[rankList[i].Id] = RelayGameData.singleton.BestScore;
                        int rank = i;
                        // Rank labels and sprites are reloaded only when the rank changes.
                        if (m_rankIndex != rank)
                        {
                            uiBehaviour.m_LabelSelfRank.SetText((rank + 1).ToString());
                            uiBehaviour.m_LabelSelfAnimRank.SetText((rank + 1).ToString());

                            m_rankIndex = rank;
                            Sprite rankImage = GameManager.singleton.LoadSprite(RANK_NUM_PREFIX + (m_rankIndex + 1));
                            uiBehaviour.m_SpriteRankNum.SetSprite(rankImage);
                            uiBehaviour.m_SpriteRankNumCn.SetSprite(rankImage);
                            // The suffix sprite follows the rank: indexes 0, 1 and 2 load the
                            // "st", "nd" and "rd" sprites, 3 or more loads "th", each with a "cn"
                            // variant when the Chinese logo is shown.
                            if (m_rankIndex == 0)
                            {
                                if (GameManager.singleton.IsShowChineseLogo())
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_stcn");
                                }
                                else
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_st");
                                }
                            }
                            else if (m_rankIndex == 1)
                            {
                                if (GameManager.singleton.IsShowChineseLogo())
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_ndcn");
                                }
                                else
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_nd");
                                }
                            }
                            else if (m_rankIndex == 2)
                            {
                                if (GameManager.singleton.IsShowChineseLogo())
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_rdcn");
                                }
                                else
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_rd");
                                }
                            }
                            else if (m_rankIndex >= 3)
                            {
                                if (GameManager.singleton.IsShowChineseLogo())
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_thcn");
                                }
                                else
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_th");
                                }
                            }
                            uiBehaviour.m_SpriteRankIcon.SetSprite(rankImage);
                            uiBehaviour.m_SpriteRankIconCn.SetSprite(rankImage);
                        }

                        Sprite headIconSprite = GetAvatarSprite(rankList[i].Avatar);
                        uiBehaviour.m_SpriteSelfIcon.SetSprite(headIconSprite);
                        uiBehaviour.m_SpriteSelfAnimIcon.SetSprite(headIconSprite);

                        item.SetVisible(false);
                    }
                    else
                    {
                        m_memberScores[rankList[i].Id] = rankList[i].CurScore;
                        item.SetVisible(true);

                        IXUILabel label = item.GetUIObject("SpriteHead/LabelRank") as IXUILabel;
                        IXUISprite headIconSprite = item.GetUIObject("SpriteHead/HeadMask/SpriteHeadIcon") as IXUISprite;
                        Sprite avatarSprite = GetAvatarSprite(rankList[i].Avatar);
                        headIconSprite.SetSprite(avatarSprite);
                        
                        int rank = i;
                        label.SetText((rank + 1).ToString());

                        // Markers above the window's end are pinned to the right edge 15 units
                        // out; markers below its start, possible only once m_baseIndex is at least
                        // 1, are pinned to the left edge 15 units out; the rest are anchored at
                        // the score's fraction of the window, e.g. m_baseIndex 1 and score 90
                        // gives (90 - 50) / 100 = 0.4.
                        if (rankList[i].CurScore > (m_baseIndex + 2) * UNIT)
                        {
                            (item.CachedTransform as RectTransform).anchorMin = new Vector2(1, 0);
                            (item.CachedTransform as RectTransform).anchorMax = new Vector2(1, 1);
                            (item.CachedTransform as RectTransform).anchoredPosition = new Vector2(15, 0);
                        }
                        else if (m_baseIndex >= 1 && rankList[i].CurScore < m_baseIndex * UNIT)
                        {
                            (item.CachedTransform as RectTransform).anchorMin = new Vector2(0, 0);
                            (item.CachedTransform as RectTransform).anchorMax = new Vector2(0, 1);
                            (item.CachedTransform as RectTransform).anchoredPosition = new Vector2(-15, 0);
                        }
                        else
                        {
                            (item.CachedTransform as RectTransform).anchorMin = new Vector2((rankList[i].CurScore - UNIT * m_baseIndex) / 100f, 0);
                            (item.CachedTransform as RectTransform).anchorMax = new Vector2((rankList[i].CurScore - UNIT * m_baseIndex) / 100f, 1);
                            (item.CachedTransform as RectTransform).anchoredPosition = Vector2.zero;
                        }
                    }
                }
                else
                {
                    item.SetVisible(false);
                }
            }
        }

        public static Color selfColor = new Color(149f / 255f, 242f / 255f, 30f / 255f);
        
        /// <summary>
        /// Displayed score per member id: the player's entry holds BestScore, and the others trail
        /// their real score through the stepping in AnimMemberProgress. Ranks are computed from
        /// this map, not from the live scores.
        /// </summary>
        private Dictionary<ulong, uint> m_memberScores = new Dictionary<ulong, uint>();
        /// <summary>
        /// Avatar sprites keyed by avatar item id, so each icon is loaded once.
        /// </summary>
        private Dictionary<uint, Sprite> m_cachedAvatarSprite = new Dictionary<uint, Sprite>();

        /// <summary>
        /// Called every 0.2 s, and it does nothing while the slide plays. When best score / UNIT
        /// exceeds m_baseIndex + 1, the best score has reached the window's end, so the slide
        /// starts and the window moves forward one UNIT, e.g. m_baseIndex 0 and best 100 gives
        /// index 2 and the window becomes 50 to 150. The bar and the markers are redrawn on a later
        /// pass.
        /// </summary>
        private void RefreshProgress()
        {
            if (m_isInAnim)
            {
                return;
            }
            int index = (int)RelayGameData.singleton.BestScore / UNIT;
            if (index > m_baseIndex + 1)
            {
                StartAnimation();
                m_baseIndex++;
                return;
            }

            // The subtraction is done in long, so a best score below the window's start gives a
            // negative value instead of wrapping.
            uiBehaviour.m_ProgressSelf.Value = ((long)RelayGameData.singleton.BestScore - UNIT * m_baseIndex) / 100f;
            RefreshProgressRank();
        }

        /// <summary>
        /// Builds the display list in the input's order from the cached scores. In each run of
        /// consecutive members above the window's end only the last keeps its entry, and in each
        /// run below the window's start (m_baseIndex at least 1) only the first does; the rest
        /// become null, leaving one marker per run at each pinned edge. Members with no cached
        /// score are always kept. E.g. window 50 to 150 and cached scores 200, 180, 120, 30, 20
        /// give null, 180, 120, 30, null, and the nulls keep list slots aligned with positions.
        /// </summary>
        private List<CombatMember> ProcessRankList(List<CombatMember> listPlayers)
        {
            result.Clear();
            ulong id = 0;
            for (int i = 0; i < listPlayers.Count; i++)
            {
                id = listPlayers[i].Id;
                if (m_memberScores.ContainsKey(id))
                {
                    if (m_memberScores[id] > (m_baseIndex + 2) * UNIT)
                    {
                        if (i + 1 < listPlayers.Count && m_memberScores.ContainsKey(listPlayers[i + 1].Id) && m_memberScores[listPlayers[i + 1].Id] > (m_baseIndex + 2) * UNIT)
                        {
                            result.Add(null);
                        }
                        else
                        {
                            result.Add(listPlayers[i]);
                        }

                    }
                    else if (m_baseIndex >= 1 && m_memberScores[id] < m_baseIndex * UNIT)
                    {
                        if (i >= 1 && m_memberScores.ContainsKey(listPlayers[i - 1].Id) && m_memberScores[listPlayers[i - 1].Id] < m_baseIndex * UNIT)
                        {
                            result.Add(null);
                        }
                        else
                        {
                            result.Add(listPlayers[i]);
                        }
                    }
                    else
                    {
                        result.Add(listPlayers[i]);
                    }
                }
                else
                {
                    result.Add(listPlayers[i]);
                }
            }
            return result;
        }
        
        /// <summary>
        /// Returns the cached sprite for an avatar id; a missing or null entry is loaded from the
        /// data item's Icon and stored.
        /// </summary>
        private Sprite GetAvatarSprite(uint avatar)
        {
            Sprite headIconSprite = null;
            if (m_cachedAvatarSprite.ContainsKey(avatar))
            {
                headIconSprite = m_cachedAvatarSprite[avatar];
            }

            if (null == headIconSprite)
            {
                Game.DataItem data = Game.DataItemManager.Instance.GetDataByItemId((int)avatar);
                headIconSprite = GameManager.singleton.LoadSprite(data.Icon);
                m_cachedAvatarSprite[avatar] = headIconSprite;
            }
            return headIconSprite;
        }

        /// <summary>
        /// Called every 0.2 s from RefreshProgress. It does the same layout as InitProgressRank,
        /// but ranks come from GetTempRank over the cached scores, and a member whose cached score
        /// differs from CurScore is moved by AnimMemberProgress one step per call instead of
        /// jumping.
        /// </summary>
        private void RefreshProgressRank()
        {
            Dictionary<ulong, CombatMember> membersMap = RelayGameData.singleton.GetRelayMembers();
            List<CombatMember> rankList = new List<CombatMember>(membersMap.Values);
            rankList.Sort(RelayGameData.SortByCurScore);
            rankList = ProcessRankList(rankList);
            for (int i = 0; i < uiBehaviour.m_ListProgressRank.Count; i++)
            {
                IXUIListItem item = uiBehaviour.m_ListProgressRank.GetItemByIndex(i);

                if (i < rankList.Count && rankList[i] != null)
                {
                    if (rankList[i].Id == PvpSyncManager.singleton.MyID)
                    {
                        // The player's cached score is updated before ranking, so the player's
                        // rank follows the current best score.
                        m_memberScores[rankList[i].Id] = RelayGameData.singleton.BestScore;
                        int currentID = GetTempRank(rankList[i].Id);
                        if (m_rankIndex != currentID)
                        {
                            uiBehaviour.m_LabelSelfRank.SetText((currentID + 1).ToString());
                            uiBehaviour.m_LabelSelfAnimRank.SetText((currentID + 1).ToString());

                            m_rankIndex = currentID;
                            Sprite rankImage = GameManager.singleton.LoadSprite(RANK_NUM_PREFIX + (m_rankIndex + 1));
                            uiBehaviour.m_SpriteRankNum.SetSprite(rankImage);
                            uiBehaviour.m_SpriteRankNumCn.SetSprite(rankImage);
                            if (m_rankIndex == 0)
                            {
                                if (GameManager.singleton.IsShowChineseLogo())
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_stcn");
                                }
                                else
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_st");
                                }
                            }
                            else if (m_rankIndex == 1)
                            {
                                if (GameManager.singleton.IsShowChineseLogo())
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_ndcn");
                                }
                                else
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_nd");
                                }
                            }
                            else if (m_rankIndex == 2)
                            {
                                if (GameManager.singleton.IsShowChineseLogo())
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_rdcn");
                                }
                                else
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_rd");
                                }
                            }
                            else if (m_rankIndex >= 3)
                            {
                                if (GameManager.singleton.IsShowChineseLogo())
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_thcn");
                                }
                                else
                                {
                                    rankImage = GameManager.singleton.LoadSprite("ItemIcons/Numbers/league_number_th");
                                }
                            }
                            uiBehaviour.m_SpriteRankIcon.SetSprite(rankImage);
                            uiBehaviour.m_SpriteRankIconCn.SetSprite(rankImage);
                        }

                        Sprite headIconSprite = GetAvatarSprite(rankList[i].Avatar);
                        uiBehaviour.m_SpriteSelfIcon.SetSprite(headIconSprite);
                        uiBehaviour.m_SpriteSelfAnimIcon.SetSprite(headIconSprite);

                        item.SetVisible(false);
                    }
                    else
                    {
                        item.SetVisible(true);

                        IXUILabel label = item.GetUIObject("SpriteHead/LabelRank") as IXUILabel;
                        IXUISprite headIconSprite = item.GetUIObject("SpriteHead/HeadMask/SpriteHeadIcon") as IXUISprite;
                        Sprite avatarSprite = GetAvatarSprite(rankList[i].Avatar);
                        headIconSprite.SetSprite(avatarSprite);
                        // Missing or stale cache entries take the stepping path; members that have
                        // caught up are placed directly, with the same edge rules as
                        // InitProgressRank.
                        if (!m_memberScores.ContainsKey(rankList[i].Id) || (m_memberScores.ContainsKey(rankList[i].Id) && m_memberScores[rankList[i].Id] != rankList[i].CurScore))
                        {
                            int currentID = AnimMemberProgress(rankList[i], item.CachedTransform as RectTransform);
                            label.SetText((currentID + 1).ToString());
                        } 
                        else
                        {
                            int currentID = GetTempRank(rankList[i].Id);
                            label.SetText((currentID + 1).ToString());
                            if (rankList[i].CurScore > (m_baseIndex + 2) * UNIT)
                            {
                                (item.CachedTransform as RectTransform).anchorMin = new Vector2(1, 0);
                                (item.CachedTransform as RectTransform).anchorMax = new Vector2(1, 1);
                                (item.CachedTransform as RectTransform).anchoredPosition = new Vector2(15, 0);
                            }
                            else if (m_baseIndex >= 1 && rankList[i].CurScore < m_baseIndex * UNIT)
                            {
                                (item.CachedTransform as RectTransform).anchorMin = new Vector2(0, 0);
                                (item.CachedTransform as RectTransform).anchorMax = new Vector2(0, 1);
                                (item.CachedTransform as RectTransform).anchoredPosition = new Vector2(-15, 0);
                            }
                            else
                            {
                                (item.CachedTransform as RectTransform).anchorMin = new Vector2((rankList[i].CurScore - UNIT * m_baseIndex) / 100f, 0);
                                (item.CachedTransform as RectTransform).anchorMax = new Vector2((rankList[i].CurScore - UNIT * m_baseIndex) / 100f, 1);
                                (item.CachedTransform as RectTransform).anchoredPosition = Vector2.zero;
                            }
                        }
                    }
                }
                else
                {
                    item.SetVisible(false);
                }
            }
        }

        /// <summary>
        /// Raises a member's cached score by one point per call until it reaches CurScore and
        /// anchors the marker at that score's fraction of the window, e.g. cached 40, CurScore 43
        /// and m_baseIndex 0 put the marker at 0.41, 0.42 and 0.43 over three refreshes. A new
        /// member starts from zero. When the cached score is not below CurScore, x stays 0 and the
        /// marker is anchored at the bar's left end. Returns the member's rank from GetTempRank.
        /// </summary>
        private int AnimMemberProgress(CombatMember member, RectTransform tran)
        {
            int currentID = 7;
            float x = 0;
            if (!m_memberScores.ContainsKey(member.Id))
            {
                m_memberScores[member.Id] = 0;
            }
            if (m_memberScores[member.Id] < member.CurScore)
            {
                m_memberScores[member.Id]++;
                x = (m_memberScores[member.Id] - UNIT * m_baseIndex) / 100f;

                tran.anchorMin = new Vector2(x, 0);
                tran.anchorMax = new Vector2(x, 1);
                tran.anchoredPosition = Vector2.zero;
            }
            else
            {
                tran.anchorMin = new Vector2(x, 0);
                tran.anchorMax = new Vector2(x, 1);
                tran.anchoredPosition = Vector2.zero;
            }
            currentID = GetTempRank(member.Id);
            return currentID;
        }

        /// <summary>
        /// Scratch list of cached scores in descending order, reused so rank lookups do not
        /// allocate a new list.
        /// </summary>
        private List<uint> sortedList = new List<uint>(8);

        /// <summary>
        /// Fills sortedList with every cached score in descending order.
        /// </summary>
        private void SortTempList()
        {
            sortedList.Clear();
            foreach (uint p in m_memberScores.Values)
            {
                sortedList.Add(p);
            }
            sortedList.Sort(compare);
        }

        /// <summary>
        /// The rank is the index of the first cached score equal to the member's in descending
        /// order, so tied members share the better rank: scores 120, 90, 90, 40 give both 90s index
        /// 1, shown as "2". The member must already be in m_memberScores, because the indexer
        /// throws for a missing id.
        /// </summary>
        private int GetTempRank(ulong id)
        {
            int currentID = 7;
            sortedList.Clear();
            foreach (uint p in m_memberScores.Values)
            {
                sortedList.Add(p);
            }
            sortedList.Sort(compare);
            for (int i = 0; i < sortedList.Count; i++)
            {
                if (m_memberScores[id] == sortedList[i])
                {
                    return i;
                }
            }
            return currentID;
        }

        /// <summary>
        /// Sorts in descending order: a positive result places a after b when b is larger.
        /// </summary>
        private int compare(uint a, uint b)
        {
            return (int)b - (int)a;
        }

        /// <summary>
        /// The current score comes from the caller; the best score label is read from RelayGameData
        /// on each call.
        /// </summary>
        private void RefreshCurrentScore(uint score)
        {
            uiBehaviour.m_LabelScore.SetText(score.ToString());
            uiBehaviour.m_LabelBestScore.SetText(RelayGameData.singleton.BestScore.ToString());
        }

        /// <summary>
        /// A positive count shows the relay panel at once; at zero a visible panel is hidden after
        /// a 2 s delay, and the hiding flag keeps repeated zero updates from queuing more delayed
        /// hides.
        /// </summary>
        private void RefreshRemainRelayCount(int count)
        {
            uiBehaviour.m_LabelRelayCount.SetText(count.ToString());
            if (count > 0)
            {
                if (!uiBehaviour.m_Relay.IsVisible())
                {
                    uiBehaviour.m_Relay.SetVisible(true);
                }
            }
            else if (uiBehaviour.m_Relay.IsVisible())
            {
                if (!hiding)
                {
                    hiding = true;
                    Tweener tweener = null;
                    GameManager.singleton.AnimDelayCall(out tweener, () =>
                    {
                        uiBehaviour.m_Relay.SetVisible(false);
                        hiding = false;
                    }, 2f);
                }
            }
        }

        /// <summary>
        /// Scores a relay 0.5 s after it happens: 10 points times the score multiplier, e.g.
        /// multiplier 3 gives 30, is added to the relay score total, the mission progress and the
        /// saved best score, and the relay count goes up by one.
        /// </summary>
        private void OnBallRelay(int index)
        {
            TimerManager.Instance.AddDelayTimer("OnBallRelay_DlgRelayInGame", 0.5f, () => 
            {
                int getScore = 10 * SpellsAndEffectsManager.instance.scoreTotalMultiply;
                RelayGameData.singleton.addedScoreByRelay += getScore;
                MissionsDataManager.singleton.OnPointsAdded(getScore);
                SaveDataManager.singleton.PVPSave.UpdateBestScore(getScore);
                RelayGameData.singleton.RelayCount += 1;
            });
        }

        /// <summary>
        /// Hides the relay panel at once and clears the hiding flag.
        /// </summary>
        private void StopRelayDisplay()
        {
            uiBehaviour.m_Relay.SetVisible(false);
            hiding = false;
        }
    }
}
