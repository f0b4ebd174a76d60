/*
 * Shows the player's relay league score and the table of rank tiers. OnShow fills the view through
 * InitInfo, which reads RelayGameData for the score and current rank id and DataPvp_rankManager
 * for the tier rows. The list item whose tier contains the current rank gets the selected
 * background and a star row. CloseWin can be reached from the close button or from the input
 * listener registered under fileName. It blocks input, plays the "Close" animation and hides the
 * dialog half a second later. Init must run before CloseWin, because it caches the Animator that
 * CloseWin plays.
 */
using Client.GameMain;
using Client.UI.UICommon;
using Game;
using UnityEngine;
using UnityEngine.UI;

namespace Client.UI
{
    public class DlgRelayInfo : DlgBase<DlgRelayInfo, DlgRelayInfoBehaviour>
    {
        private Animator mAnimator;

        #region implement of UIBase

        public override string fileName
        {
            get { return "DlgRelayInfo"; }
        }

        public override void Init()
        {
            // Caches the Animator on the Body child so CloseWin can play its close animation on
            // it.
            mAnimator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
        }
         
        protected override void OnShow()
        {
            base.OnShow();

            InitInfo();

            // Registers CloseWin with the input controller under the dialog's fileName, giving a
            // second route to close besides the button.
            UIInputController.Instance.AddInputListener(fileName, CloseWin);
        }

        public override void Reset()
        {
        }

        #endregion

        #region implement of IXUIDlg

        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnClose.RegisterClickEventHandler(OnButtonCloseClick);
        }

        #endregion

        #region Events
        private bool OnButtonCloseClick(IXUIObject uiObject)
        {
            CloseWin();

            return true;
        }

        #endregion

        #region Data

        private void CloseWin()
        {
            // Input stays disabled from here until the delayed callback hides the dialog, so
            // nothing else is handled while the Close animation runs.
            UIInputController.Instance.inputEnabled = false;

            AudioManager.singleton.PlayNegative();
            mAnimator.Play("Close");
            // The 0.5 second delay lets the Close animation play before SetVisible(false) hides
            // the dialog and input is turned back on.
            TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
            {
                SetVisible(false);

                UIInputController.Instance.inputEnabled = true;
            });
        }

        /// <summary>
        /// 初始化信息
        /// </summary>
        private void InitInfo()
        {
            InitPointInfo();
            InitLeagueInfo();
        }

        /// <summary>
        /// 初始化积分信息
        /// </summary>
        private void InitPointInfo()
        {
            uiBehaviour.m_LabelCurPoint.SetText(RelayGameData.singleton.LeagueScore.ToString());
            // Rank ids below 29 show the score required for LeagueRankId + 1, so rank 12 shows
            // GetRequiredScore(13); at 29 or above the whole next-point sprite is hidden.
            if (RelayGameData.singleton.LeagueRankId < 29)
            {
                uiBehaviour.m_NextPoint.SetVisible(true);
                uiBehaviour.m_LabelNextPoint.SetText(
                    RelayGameData.singleton.GetRequiredScore(
                        (int) RelayGameData.singleton.LeagueRankId + 1).ToString());
            }
            else
            {
                uiBehaviour.m_NextPoint.SetVisible(false);
            }
        }

        /// <summary>
        /// 初始化段位信息
        /// </summary>
        private void InitLeagueInfo()
        {
            // Tier rows for star index 0 are paired with list items by position, and items past
            // the end of the data are hidden.
            var leagues = DataPvp_rankManager.Instance.GetDataListByStarIndex(0);
            DataPvp_rank league = null;
            for (int i = 0; i < uiBehaviour.m_ListLeagues.Count; i++)
            {
                var diaigutou = uiBehaviour.m_ListLeagues.GetItemByIndex(i);
                if (i < leagues.Count)
                {
                    league = leagues[i];
                    diaigutou.SetVisible(true);
                    var leagueSelect = diaigutou.GetUIObject("ItemBg/ListStars") as IXUIList;
                    var leagueCilected = diaigutou.GetUIObject("ItemBg/CurrentIcon") as IXUISprite;
                    var bg = diaigutou.GetUIObject("ItemBg/Bg") as IXUISprite;
                    var bgSelect = diaigutou.GetUIObject("ItemBg/BgSelect") as IXUISprite;

                    // A tier covers rank ids from RankId to RankId + StarCount - 1; with RankId 10
                    // and StarCount 3, current ranks 10, 11 and 12 select this item.
                    if (league.RankId <= RelayGameData.singleton.LeagueRankId &&
                        league.RankId + league.StarCount > RelayGameData.singleton.LeagueRankId)
                    {
                        // The star row is driven by the row for the exact current rank id, not by
                        // the tier's first row.
                        var currentLeague = DataPvp_rankManager.Instance.GetDataByRankId((int) RelayGameData.singleton.LeagueRankId);
                        if (currentLeague != null && leagueSelect != null)
                        {
                            leagueSelect.SetVisible(true);
                            InitStars(currentLeague, leagueSelect);
                        }
                        bg.SetVisible(false);
                        bgSelect.SetVisible(true);
                    }
                    else
                    {
                        if (leagueSelect != null)
                        {
                            leagueSelect.SetVisible(false);
                        }
                        bg.SetVisible(true);
                        bgSelect.SetVisible(false);
                    }

                    // Icon, name and score are filled for every visible item, whether or not it is
                    // the current tier.
                    var leagueIcon= diaigutou.GetUIObject("ItemBg/LeagueIcon") as IXUISprite;
                    if (leagueIcon != null)
                    {
                        var icon = GameManager.singleton.LoadSprite(league.Icon);
                        leagueIcon.SetSprite(icon);
                    }
                    var leagueName = diaigutou.GetUIObject("LabelName") as IXUILabel;
                    if (leagueName != null)
                    {
                        leagueName.SetText(GameManager.singleton.GetUniformString(league.Name));
                    }
                    var leagueScore = diaigutou.GetUIObject("LabelScore") as IXUILabel;
                    if (leagueScore != null)
                    {
                        leagueScore.SetText(league.Score.ToString());
                    }
                }
                else
                {
                    diaigutou.SetVisible(false);
                }
            }
        }

        /// <summary>
        /// 初始化段数
        /// </summary>
        private void InitStars(DataPvp_rank currentLeague, IXUIList starList)
        {
            if (currentLeague != null)
            {
                for (int i = 0; i < starList.Count; i++)
                {
                    var star = starList.GetItemByIndex(i);
                    // Only the first StarCount - 1 slots are shown, and of those, slots below
                    // StarIndex get their star sprite lit; StarCount 4 and StarIndex 2 shows three
                    // slots with the first two lit.
                    if (i < currentLeague.StarCount - 1)
                    {
                        star.SetVisible(true);
                        var starSprite = star.GetUIObject("SpriteStar0") as IXUISprite;
                        if (starSprite != null)
                        {
                            if (i < currentLeague.StarIndex)
                            {
                                starSprite.SetVisible(true);
                            }
                            else
                            {
                                starSprite.SetVisible(false);
                            }
                        }
                    }
                    else
                    {
                        star.SetVisible(false);
                    }
                }
            }
        }
        #endregion
    }
}
