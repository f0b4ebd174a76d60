/*
 * Runs a matchmaking wait screen that fills player slots one at a time. OnShow resets the counters
 * and timer, clears every slot and reads whether tutorial step 6 is active. Update then calls
 * RefreshMembers at random intervals of 0.1 to 1 second, and each call reveals one player from
 * PvpSyncManager's position-player table. FixedUpdate counts whole elapsed seconds, may show the
 * close button, and spins the loading icons. The shared m_refreshedCount acts as both the reveal
 * index and a tick counter. At 8 it registers tutorial 6 as completed, and at 10 it sends ready
 * and hides the tutorial mask.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.UI.UICommon;
using Client.GameMain;
using SmartLocalization;
using Assets.Plugins.JSDataSDK;

namespace Client.UI
{
    public class DlgMatch : DlgBase<DlgMatch, DlgMatchBehaviour>
    {
        public override string fileName
        {
            get { return "DlgMatch"; }
        }

        /// <summary>
        /// Unscaled time of the last member refresh. Update compares it with m_duration to pace the
        /// slot reveals.
        /// </summary>
        private float m_lastRefreshTime = 0f;
        /// <summary>
        /// Wait before the next refresh. It starts at 1 second and is re-rolled after each refresh.
        /// OnShow does not reset it, so a reopened dialog keeps the last rolled value.
        /// </summary>
        private float m_duration = 1f;

        /// <summary>
        /// Index of the next player to reveal, and also a count of refresh ticks. It keeps rising
        /// after all players are shown, so that the 8 and 10 milestones in RefreshMembers are still
        /// reached.
        /// </summary>
        private int m_refreshedCount = 0;

        private List<int> m_posList = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8 };
        private int m_posIndex = 1;

        /// <summary>
        /// Seconds accumulated in FixedUpdate while the dialog is visible. preTime and curTime hold
        /// its floored value, so the label changes only once per whole second.
        /// </summary>
        private float m_matchTime = 0f;
        private int preTime = 0;
        private int curTime = 0;

        /// <summary>
        /// Read once in OnShow. It decides whether closing the dialog or reaching tick 10 also
        /// hides the tutorial mask.
        /// </summary>
        private bool isInTutorial = false;

        public override void Init()
        {
        }

        protected override void OnShow()
        {
            base.OnShow();

            // With the timestamp at 0, the first Update refresh fires as soon as unscaled time
            // exceeds the current m_duration.
            m_lastRefreshTime = 0f;

            m_refreshedCount = 0;

            m_matchTime = 0f;
            preTime = 0;
            curTime = 0;
            uiBehaviour.m_LabelMatchTime.SetText("0");

            uiBehaviour.m_LabelTitle.SetText(GameManager.singleton.GetUniformString("title_league_matchingScreen"));

            ListShuffler.Shuffle(m_posList);
            m_posIndex = 1;

            InitSelf();
            // This first refresh runs with the counter at 0. If the table is still empty, it
            // resets every slot to the blank, half-transparent state.
            RefreshMembers();

            isInTutorial = XTutorialManager.singleton.CheckTutorialStep(6, 0);
            // The close button stays hidden until FixedUpdate finds that more than 20 seconds have
            // passed with at most one player.
            uiBehaviour.m_CloseButton.SetVisible(false);
            if (isInTutorial)
            {
                GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_stepMatch_show", true);
            }

            GameManager.singleton.ToggleUMengEvent("regular_lg_startMatch");

        }

        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {

            }
            else
            {
                // Whenever the dialog is hidden during the tutorial, for example through the close
                // button, the tutorial mask is hidden with it.
                if (isInTutorial)
                {
                    DlgTutorialMask.singleton.SetVisible(false);
                }
            }
        }

        public override void Update()
        {
            base.Update();

            // Refreshes on unscaled time, so changes to Time.timeScale do not slow the reveals.
            // Each refresh rolls a new random wait, which makes players appear at an irregular
            // pace.
            if (Time.unscaledTime - m_lastRefreshTime > m_duration)
            {
                m_duration = UnityEngine.Random.Range(0.1f, 1f);
                m_lastRefreshTime = Time.unscaledTime;
                RefreshMembers();
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (!IsVisible())
            {
                return;
            }

            //更新匹配用时
            m_matchTime += Time.deltaTime;
            // Flooring turns fractional time into whole seconds. For example, 2.97 gives 2 and
            // leaves the label alone, while 3.01 gives 3, differs from preTime and updates the
            // label.
            curTime = Mathf.FloorToInt(m_matchTime);
            if (preTime != curTime)
            {
                uiBehaviour.m_LabelMatchTime.SetText(curTime.ToString());
                preTime = curTime;

                // This check runs only on a second change. A value above 20 means the button
                // appears at 21 seconds if the table holds one player or none.
                if (curTime > 20 && PvpSyncManager.singleton.GetPvpPositionPlayers().Count <= 1)
                {
                    if (!uiBehaviour.m_CloseButton.IsVisible())
                    {
                        uiBehaviour.m_CloseButton.SetVisible(true);
                    }
                }
            }

            UpdateLoadingCircle();
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_CloseButton.RegisterClickEventHandler(OnButtonCloseClick);
        }

        private bool OnButtonCloseClick(IXUIObject uiObject)
        {
            SetVisible(false);

            return true;
        }

        #region 动态匹配动画

        /// <summary>
        /// 动态匹配动画
        /// </summary>
        private void UpdateLoadingCircle()
        {
            //更新loading转圈...
            for (int i = 0; i < uiBehaviour.m_ListMatchPos.Count; i++)
            {
                IXUIListItem m_ListMatchPosItem = uiBehaviour.m_ListMatchPos.GetItemByIndex(i);
                IXUISprite m_SpriteHeadLoading = m_ListMatchPosItem.GetUIObject("SpriteMatchItem/SpriteHeadLoading") as IXUISprite;

                if (m_SpriteHeadLoading != null)
                {
                    // Rotates each slot's loading sprite 10 degrees per fixed step. The spin speed
                    // therefore follows the fixed timestep rate, not the frame rate.
                    m_SpriteHeadLoading.CachedTransform.Rotate(new Vector3(0f, 0f, -10f), Space.Self);
                }
            }
        }
        #endregion

        #region

        private void InitSelf()
        {
        }

        private void RefreshMembers()
        {
            // At tick 8 the tutorial is registered as completed, and the code falls through to
            // normal slot handling. At tick 10 the ready logic runs and then returns early.
            // Because that branch increments to 11, it runs only once per showing.
            if (m_refreshedCount == 8)
            {
                SaveManager.Instance.RegisterTutorialCompleted(6, true);
            }
            else if (m_refreshedCount == 10)
            {
                // In real-fight mode no ready message is sent from here. The tutorial mask is
                // still hidden and the counter still advances.
                if(GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight))
                {
                    //真人战斗，不发准备
                }
                else
                {
                    GameNetManager.singleton.SendReady();
                }

                if (isInTutorial)
                {
                    DlgTutorialMask.singleton.SetVisible(false);
                }
                m_refreshedCount++;
                return;
            }

            var list = PvpSyncManager.singleton.GetPvpPositionPlayers();
            List<Elvizo.CombatMember> values = new List<Elvizo.CombatMember>(list.Values);
            // While the table is empty the counter never moves, so neither milestone fires until
            // players arrive.
            if (list.Count > 0)
            {
                // The counter doubles as an index into a fresh copy of the table's values, so each
                // tick reveals the next member in enumeration order.
                if (m_refreshedCount < values.Count)
                {
                    var item = values[m_refreshedCount];
                    m_refreshedCount++;
                    // Position is 1-based and the list is 0-based, so a member at Position 3 fills
                    // slot index 2.
                    var pos = (int)item.Position - 1;
                    IXUIListItem items = uiBehaviour.m_ListMatchPos.GetItemByIndex(pos);

                    IXUISprite m_SpriteHeadIcon = items.GetUIObject("SpriteMatchItem/SpriteHeadIcon") as IXUISprite;
                    var itemData = Game.DataItemManager.Instance.GetDataByItemId((int)item.Avatar);
                    // A missing avatar item is logged, but the head icon is still made visible
                    // with whatever sprite it already had.
                    if (itemData == null)
                    {
                        Logger.LogError("can find avatar item with key " + item.Avatar);
                    }
                    Sprite image = null;
                    if (itemData != null)
                    {
                        image = GameManager.singleton.LoadSprite(itemData.Icon);
                        m_SpriteHeadIcon.SetSprite(image);
                    }
                    m_SpriteHeadIcon.SetVisible(true);

                    // When the TapIndicator setting is on, each revealed player plays the audio
                    // source found under its head icon.
                    if (SaveManager.Instance.TapIndicator)
                    {
                        AudioSource audio = m_SpriteHeadIcon.CachedTransform.GetComponentInChildren<AudioSource>();
                        audio.Play();
                    }

                    IXUISprite m_SpriteNationalFlagIcon = items.GetUIObject("SpriteMatchItem/SpriteNationalFlag/SpriteNationalFlagIcon") as IXUISprite;
                    var flagItem = Game.DataItemManager.Instance.GetDataByItemId((int)item.Flag);
                    if (flagItem != null)
                    {
                        Sprite flagSp = GameManager.singleton.LoadSprite(flagItem.Icon);
                        if (null != flagSp)
                        {
                            m_SpriteNationalFlagIcon.SetSprite(flagSp);
                        }
                    }
                    else
                    {
                        // When the member's flag id has no item data, the icon from the fixed item
                        // id 21029 is used instead.
                        flagItem = Game.DataItemManager.Instance.GetDataByItemId(21029);
                        if (flagItem != null)
                        {
                            Sprite flagSp = GameManager.singleton.LoadSprite(flagItem.Icon);
                            if (null != flagSp)
                            {
                                m_SpriteNationalFlagIcon.SetSprite(flagSp);
                            }
                        }
                    }
                    m_SpriteNationalFlagIcon.SetVisible(true);
                    m_SpriteNationalFlagIcon.SetVisible(false);

                    IXUILabel m_SpriteNameLabel = items.GetUIObject("SpriteName/LabelName") as IXUILabel;
                    if (m_SpriteNameLabel != null)
                    {
                        m_SpriteNameLabel.SetText(item.Name);
                    }

                    IXUISprite _spriteLeague = items.GetUIObject("SpriteLeague") as IXUISprite;
                    _spriteLeague.SetVisible(true);

                    IXUISprite m_SpriteLeagueIcon = items.GetUIObject("SpriteLeague/LeagueIcon") as IXUISprite;
                    if (m_SpriteLeagueIcon != null)
                    {
                        // If the rank has no data, the league icon is left unchanged, and
                        // InitStars receives null and changes no stars.
                        var currentLeague = Game.DataPvp_rankManager.Instance.GetDataByRankId((int)item.Rank);
                        if (currentLeague != null)
                        {
                            image = GameManager.singleton.LoadSprite(currentLeague.Icon);
                            m_SpriteLeagueIcon.SetSprite(image);
                        }

                        IXUIList m_ListStar = items.GetUIObject("SpriteLeague/ListStars") as IXUIList;
                        if (m_ListStar != null)
                        {
                            InitStars(currentLeague, m_ListStar);
                        }
                    }

                    // Restores full opacity on the slot and name, which the empty-table branch
                    // sets to 0.5.
                    IXUISprite m_MatchItem = items.GetUIObject("SpriteMatchItem") as IXUISprite;
                    m_MatchItem.Alpha = 1f;

                    IXUISprite m_NameItem = items.GetUIObject("SpriteName") as IXUISprite;
                    m_NameItem.Alpha = 1f;

                    // The local player's slot is marked with the green self colour on the name and
                    // with the self head marker.
                    if (item.Id == PvpSyncManager.singleton.MyID)
                    {
                        m_SpriteNameLabel.Color = RelayGameData.selfGreen;
                        IXUISprite m_SpriteHeadSelf = items.GetUIObject("SpriteMatchItem/SpriteHeadSelf") as IXUISprite;
                        m_SpriteHeadSelf.SetVisible(true);
                    }
                }
                else
                {
                    // Once every member is shown, ticks only advance the counter. With 3 players,
                    // ticks 0–2 reveal them and ticks 3–7 count up to 8. Tick 8 registers the
                    // tutorial, tick 9 counts on, and tick 10 sends ready.
                    m_refreshedCount++;
                }
            }
            else
            {
                //清空
                for (int i = 0; i < uiBehaviour.m_ListMatchPos.Count; i++)
                {
                    IXUIListItem items = uiBehaviour.m_ListMatchPos.GetItemByIndex(i);
                    IXUISprite m_SpriteHeadIcon = items.GetUIObject("SpriteMatchItem/SpriteHeadIcon") as IXUISprite;
                    IXUISprite m_SpriteHeadSelf = items.GetUIObject("SpriteMatchItem/SpriteHeadSelf") as IXUISprite;
                    IXUISprite m_MatchItem = items.GetUIObject("SpriteMatchItem") as IXUISprite;
                    IXUISprite m_NameItem = items.GetUIObject("SpriteName") as IXUISprite;
                    IXUISprite m_SpriteLeague = items.GetUIObject("SpriteLeague") as IXUISprite;
                    IXUISprite m_SpriteNationalFlagIcon = items.GetUIObject("SpriteMatchItem/SpriteNationalFlag/SpriteNationalFlagIcon") as IXUISprite;
                    m_SpriteNationalFlagIcon.SetVisible(false);
                    IXUILabel m_SpriteNameLabel = items.GetUIObject("SpriteName/LabelName") as IXUILabel;
                    if (m_SpriteNameLabel != null)
                    {
                        m_SpriteNameLabel.SetText(string.Empty);
                        m_SpriteNameLabel.Color = Color.white;
                    }

                    m_SpriteHeadIcon.SetVisible(false);
                    m_SpriteHeadSelf.SetVisible(false);
                    m_MatchItem.Color = Color.white;
                    m_SpriteLeague.SetVisible(false);
                    m_NameItem.Alpha = 0.5f;
                    m_MatchItem.Alpha = 0.5f;
                }
            }
        }

        /// <summary>
        /// Shows the first StarCount - 1 star items and turns on the filled sprite for those below
        /// StarIndex. For example, StarCount 4 and StarIndex 2 show items 0–2, fill items 0 and 1,
        /// and hide item 3 and beyond.
        /// </summary>
        private void InitStars(Game.DataPvp_rank currentLeague, IXUIList starList)
        {
            if (currentLeague != null)
            {
                for (int i = 0; i < starList.Count; i++)
                {
                    IXUIListItem item = starList.GetItemByIndex(i);

                    if (i < currentLeague.StarCount - 1)
                    {
                        item.SetVisible(true);
                        IXUISprite icon = item.GetUIObject("SpriteStar0") as IXUISprite;

                        if (icon != null)
                        {
                            if (i < currentLeague.StarIndex)
                            {
                                icon.SetVisible(true);
                            }
                            else
                            {
                                icon.SetVisible(false);
                            }
                        }
                    }
                    else
                    {
                        item.SetVisible(false);
                    }
                }
            }
        }
        #endregion
    }
}
