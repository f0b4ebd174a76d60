/*
 * Runs the arena matchmaking screen. OnShow resets the counters, fills the local player's side
 * from the sync manager and rank data, and fills the reward panel from the current arena's row.
 * Update polls for an opponent once every m_duration seconds of unscaled time. The first
 * successful poll fills the right side, marks the arena tutorial done and starts two chained
 * delays: the match-complete animation after 1 s, then the loading overlay 0.3 s later.
 * FixedUpdate counts the elapsed seconds for the timer label and spins the loading sprite. It also
 * offers the close button once the wait passes 20 s with at most one arena member.
 */
namespace Client.UI
{
    using Client;
    using Client.GameMain;
    using Client.UI.UICommon;
    using Game;
    using Elvizo;
    using SmartLocalization;
    using System;
    using UnityEngine;

    public class DlgArenaMatch : DlgBase<DlgArenaMatch, DlgArenaMatchBehaviour>
    {
        /// <summary>
        /// This is the polling interval in seconds, compared against Time.unscaledTime so that
        /// pausing time scale does not stall matchmaking.
        /// </summary>
        private float m_duration = 1f;
        private Animator m_animator;
        private bool isInTutorial;
        private float m_lastRefreshTime;
        /// <summary>
        /// This is 0 until an opponent is found. After that it counts polls and decides when
        /// SendReady is sent.
        /// </summary>
        private int m_refreshedCount;
        private float m_matchTime;
        /// <summary>
        /// Holds the last whole second written to the timer label. Comparing it with curTime limits
        /// label writes to once per second.
        /// </summary>
        private int preTime;
        private int curTime;
        /// <summary>
        /// The two slots are only toggled when both are non-null. Nothing in this class assigns
        /// them.
        /// </summary>
        private GameObject[] m_MatchEffects = new GameObject[2];

        public override string fileName
        {
            get
            {
                return "DlgArenaMatch";
            }
        }

        /// <summary>
        /// Any exception here is logged instead of thrown, so a missing Center node leaves
        /// m_animator unset while the dialog still opens.
        /// </summary>
        public override void Init()
        {
            try
            {
                Transform parent = this.uiBehaviour.transform.Find("Center");
                this.m_animator = parent.GetComponent<Animator>();
                this.uiBehaviour.m_LoadText.SetText(LanguageManager.Instance.GetTextValue("Loading.Loading"));
                this.uiBehaviour.m_FakeLoading.SetVisible(false);
            }
            catch (Exception exception)
            {
                Logger.LogException(exception);
            }
        }

        private bool OnButtonCloseClick(IXUIObject uiObject)
        {
            this.SetVisible(false);
            return true;
        }

        /// <summary>
        /// Setting m_lastRefreshTime to 0 makes the first Update after showing poll at once, as
        /// soon as unscaled time is past m_duration.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            this.m_lastRefreshTime = 0f;
            this.m_refreshedCount = 0;
            this.m_matchTime = 0f;
            this.preTime = 0;
            this.curTime = 0;
            this.uiBehaviour.m_FakeLoading.SetVisible(false);
            this.InitInfo();
            if ((this.m_MatchEffects[0] != null) && (this.m_MatchEffects[1] != null))
            {
                this.m_MatchEffects[0].SetActive(false);
                this.m_MatchEffects[1].SetActive(false);
            }
            if (global::Common.Singleton<GameManager>.singleton.IsShowChineseLogo())
            {
                Sprite sprite = global::Common.Singleton<GameManager>.singleton.LoadSprite("ForIngameCombo/arena_icon_VSC");
                this.uiBehaviour.m_SpriteVS.SetSprite(sprite);
            }
            else
            {
                Sprite sprite2 = global::Common.Singleton<GameManager>.singleton.LoadSprite("ForIngameCombo/arena_icon_VS");
                this.uiBehaviour.m_SpriteVS.SetSprite(sprite2);
            }
            // RefreshOpponentMember turns this effect on when a match is found. Turning it off
            // here, and resetting the scale, keeps a reopened dialog from starting in the matched
            // state.
            this.uiBehaviour.m_SpriteVS.CachedTransform.Find("arena_VFX_playerMatched").gameObject.SetActive(false);
            this.uiBehaviour.m_SpriteVS.CachedTransform.localScale = Vector3.one;
            // The result is cached for the whole visit, so SetVisible and RefreshOpponentMember
            // know whether to hide the tutorial mask.
            this.isInTutorial = global::Common.Singleton<XTutorialManager>.singleton.CheckTutorialStep((uint)ETutorialId.eTutorialId_ArenaPlayMode, 0);
            this.uiBehaviour.m_CloseButton.SetVisible(false);
            if (this.isInTutorial)
            {
                global::Common.Singleton<GameManager>.singleton.ToggleUMengOnceEvent("tutorial_arena_stepMatch_show", true);
            }
            global::Common.Singleton<GameManager>.singleton.ToggleUMengEvent("regular_arena_startMatch");
        }

        /// <summary>
        /// Hiding the dialog during the tutorial also hides the tutorial mask, so the mask does not
        /// stay over the screen after the dialog closes.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {
            }
            else if (this.isInTutorial)
            {
                DlgTutorialMask.singleton.SetVisible(false);
            }
        }

        public override void Update()
        {
            base.Update();
            // Example with m_duration 1: show at unscaled time 10.0 polls at once, because 10.0 -
            // 0 > 1. The next poll comes on the first frame after 11.0.
            if ((Time.unscaledTime - this.m_lastRefreshTime) > this.m_duration)
            {
                this.m_lastRefreshTime = Time.unscaledTime;
                this.RefreshOpponentMember();
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (this.IsVisible())
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so m_matchTime
                // advances by one step per call.
                this.m_matchTime += Time.deltaTime;
                this.curTime = Mathf.FloorToInt(this.m_matchTime);
                if (this.preTime != this.curTime)
                {
                    this.uiBehaviour.m_LabelMatchTime.SetText(this.curTime.ToString());
                    this.preTime = this.curTime;
                    // The test runs only when the whole second changes and needs curTime > 20. At
                    // 20.9 s it is 20 and fails; at 21.0 s the label reads 21 and the button
                    // appears if the member count is still at most 1.
                    if (((this.curTime > 20) && (global::Common.Singleton<ArenaGameData>.singleton.GetArenaMembers().Count <= 1)) && !this.uiBehaviour.m_CloseButton.IsVisible())
                    {
                        this.uiBehaviour.m_CloseButton.SetVisible(true);
                    }
                }
                if (this.uiBehaviour.m_SpriteMatchLoading != null)
                {
                    // The sprite turns -10 degrees about its local z axis per fixed step. At 50
                    // steps per second that is 500 degrees per second.
                    this.uiBehaviour.m_SpriteMatchLoading.CachedTransform.Rotate(0f, 0f, -10f, Space.Self);
                }
            }
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            this.uiBehaviour.m_CloseButton.RegisterClickEventHandler(new ButtonClickEventHandler(this.OnButtonCloseClick));
        }

        private void InitInfo()
        {
            // The avatar id indexes the item table. If no row exists, item 20000's icon is used,
            // so the head icon is always set from some row.
            DataItem dataByItemId = DataItemManager.Instance.GetDataByItemId((int)global::Common.Singleton<PvpSyncManager>.singleton.Avatar);
            Logger.LogError("Avatar " + (int)global::Common.Singleton<PvpSyncManager>.singleton.Avatar);
            if (dataByItemId == null)
            {
                dataByItemId = DataItemManager.Instance.GetDataByItemId(20000);
            }
            Sprite sprite = global::Common.Singleton<GameManager>.singleton.LoadSprite(dataByItemId.Icon);
            this.uiBehaviour.m_SpriteLeftHeadIcon.SetSprite(sprite);
            this.uiBehaviour.m_SpriteLeftHeadIcon.SetVisible(true);
            this.uiBehaviour.m_LabelLeftName.SetText(global::Common.Singleton<PvpSyncManager>.singleton.Name);
            // The rank badge is only replaced when a rank row exists. Otherwise the sprite from
            // the previous show stays.
            DataPvp_rank dataByRankId = DataPvp_rankManager.Instance.GetDataByRankId((int)global::Common.Singleton<RelayGameData>.singleton.LeagueRankId);
            if (dataByRankId != null)
            {
                Sprite sprite2 = global::Common.Singleton<GameManager>.singleton.LoadSprite(dataByRankId.Icon);
                this.uiBehaviour.m_SpriteLeftBadgeIcon.SetSprite(sprite2);
            }
            this.uiBehaviour.m_SpriteRightHeadIcon.SetVisible(false);
            this.uiBehaviour.m_SpriteRightFlagIcon.SetVisible(false);
            // The opponent side starts empty: icons hidden and the name shown as "--" until
            // RefreshOpponentMember finds someone.
            this.uiBehaviour.m_LabelRightName.SetText("--");
            DataPvp_arena dataByArenaId = DataPvp_arenaManager.Instance.GetDataByArenaId((int)global::Common.Singleton<ArenaGameData>.singleton.ArenaMode);
            if (dataByArenaId != null)
            {
                DataItem dataByItemType = DataItemManager.Instance.GetDataByItemType(dataByArenaId.CostType);
                if (dataByItemType != null)
                {
                    Sprite sprite3 = global::Common.Singleton<GameManager>.singleton.LoadSprite(dataByItemType.Icon);
                    this.uiBehaviour.m_SpriteRewardIcon.SetSprite(sprite3);
                }
                // The reward count is coloured by the arena's cost type, the same type used above
                // to pick the icon.
                this.uiBehaviour.m_LabelRewardCount.SetText(dataByArenaId.Rewards.ToString());
                this.uiBehaviour.m_LabelRewardCount.Color = PublicMethods.GetColorWithCostType(dataByArenaId.CostType);
            }
            this.uiBehaviour.m_SpriteLeftFlagIcon.SetVisible(false);
            this.uiBehaviour.m_LabelMatchTime.SetText("0");
        }

        private void RefreshOpponentMember()
        {
            // Trace after a match: the finding poll leaves the count at 1. The next polls move it
            // 1→2 and then 2→3. The poll after that sees 3 and sends ready, then makes it 4. With
            // a 1 s interval, ready is first sent about 3 s after the match. It is then sent again
            // on every later poll unless the game mode is RealFight.
            if (this.m_refreshedCount >= 1)
            {
                if ((this.m_refreshedCount >= 3) && !global::Common.Singleton<GameManager>.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
                {
                    global::Common.Singleton<GameNetManager>.singleton.SendReady();
                }
                this.m_refreshedCount++;
            }
            else
            {
                CombatMember opponentMember = global::Common.Singleton<ArenaGameData>.singleton.GetOpponentMember();
                if (opponentMember != null)
                {
                    this.uiBehaviour.m_SpriteVS.CachedTransform.Find("arena_VFX_playerMatched").gameObject.SetActive(true);
                    // The arena tutorial is recorded as completed the moment an opponent is found,
                    // not when the fight starts.
                    SaveManager.Instance.RegisterTutorialCompleted((uint)ETutorialId.eTutorialId_ArenaPlayMode, true);
                    DataItem dataByItemId = DataItemManager.Instance.GetDataByItemId((int)opponentMember.Avatar);
                    if (dataByItemId == null)
                    {
                        dataByItemId = DataItemManager.Instance.GetDataByItemId(20000);
                    }
                    Sprite sprite = global::Common.Singleton<GameManager>.singleton.LoadSprite(dataByItemId.Icon);
                    this.uiBehaviour.m_SpriteRightHeadIcon.SetSprite(sprite);
                    this.uiBehaviour.m_SpriteRightHeadIcon.SetVisible(true);
                    DataItem dataByItemId2 = DataItemManager.Instance.GetDataByItemId((int)opponentMember.Flag);
                    // The flag lookup is wrapped so that a missing flag item is logged with the
                    // flag id. The name and rank badge below are still filled in.
                    try
                    {
                        Sprite sprite2 = global::Common.Singleton<GameManager>.singleton.LoadSprite(dataByItemId2.Icon);
                        if (sprite2 != null)
                        {
                            this.uiBehaviour.m_SpriteRightFlagIcon.SetSprite(sprite2);
                        }
                    }
                    catch (Exception exception)
                    {
                        Logger.LogError(exception.ToString() + "  " + opponentMember.Flag);
                    }
                    this.uiBehaviour.m_SpriteRightFlagIcon.SetVisible(true);
                    this.uiBehaviour.m_SpriteRightFlagIcon.SetVisible(false);
                    this.uiBehaviour.m_LabelRightName.SetText(opponentMember.Name);
                    DataPvp_rank dataByRankId = DataPvp_rankManager.Instance.GetDataByRankId((int)opponentMember.Rank);
                    if (dataByRankId != null)
                    {
                        Sprite sprite3 = global::Common.Singleton<GameManager>.singleton.LoadSprite(dataByRankId.Icon);
                        this.uiBehaviour.m_SpriteRightBadgeIcon.SetSprite(sprite3);
                        this.uiBehaviour.m_SpriteRightBadgeIcon.SetVisible(true);
                    }
                    // Moving the count to 1 means no later poll returns to this branch, so the
                    // timers below are scheduled once per show.
                    this.m_refreshedCount++;
                    if ((this.m_MatchEffects[0] != null) && (this.m_MatchEffects[1] != null))
                    {
                        this.m_MatchEffects[0].SetActive(true);
                        this.m_MatchEffects[1].SetActive(true);
                    }
                    // ShowMatchSuccess runs 1 s later through TimerManager under the key
                    // MatchAnimDelay.
                    TimerManager.Instance.AddDelayTimer("MatchAnimDelay", 1f, new TimerManager.TimerManagerHandler(this.ShowMatchSuccess));
                    if (this.isInTutorial)
                    {
                        DlgTutorialMask.singleton.SetVisible(false);
                    }
                }
            }
        }

        private void ShowFakeLoading()
        {
            Debuger.Log(LOGID.Old, "FakeLoading", new object[0]);
            this.uiBehaviour.m_FakeLoading.SetVisible(true);
        }

        /// <summary>
        /// This is the second link in the delay chain: it plays the Center animator's
        /// match-complete state, then schedules ShowFakeLoading 0.3 s later, about 1.3 s after the
        /// match was found.
        /// </summary>
        private void ShowMatchSuccess()
        {
            Debuger.Log(LOGID.Old, "Matchsucces", new object[0]);
            this.m_animator.Play("ArenaMatch_Matchcomplete");
            TimerManager.Instance.AddDelayTimer("MatchFakeLoading", 0.3f, new TimerManager.TimerManagerHandler(this.ShowFakeLoading));
        }
    }
}
