/*
 * Plays the league promotion screen. Each show first displays the badge of the previous rank and
 * turns it edge-on. It then swaps in the current rank's badge, turns it back face-on and sets the
 * Animator's ShowInfo flag. The relay game data singleton supplies both ranks. Its last rank and
 * score are overwritten with the current ones once the badge is set up, so the next show starts
 * from the new rank.
 */
using UnityEngine;

using UILib;
using DG.Tweening;

namespace Client.UI
{
    public class DlgLeagueUp : UICommon.DlgBase<DlgLeagueUp, DlgLeagueUpBehaviour>
    {
        public DlgLeagueUp() { }

        public override string fileName
        {
            get
            {
                return "DlgLeagueUp";
            }
        }

        Animator m_animator;

        const string SHOW_INFO = "ShowInfo";
        /// <summary>
        /// Length of the whole flip; each of the two rotation halves takes half of it, 0.3 s with
        /// this value.
        /// </summary>
        float m_animDuration = 0.6f;

        public override void Init()
        {
            // The Animator may be missing from Center, so every use below checks it for null.
            m_animator = uiBehaviour.m_Center.CachedTransform.GetComponent<Animator>();

            // With shareOpen 1 the share button shows only for the one listed channel, with 0 it
            // shows, and any other value leaves it as it was.
            if(Assets.Plugins.JSDataSDK.JSData.shareOpen == 1) {
                uiBehaviour.m_BtnShare.SetVisible(false);
                if (msyandroidCallback.channelID == "gamegsappch009") {
                    uiBehaviour.m_BtnShare.SetVisible(true);
                }
            }
            else if(Assets.Plugins.JSDataSDK.JSData.shareOpen == 0) {
                uiBehaviour.m_BtnShare.SetVisible(true);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();

            InitInfo();
        }

        public override void Reset() { }

        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnBack.RegisterClickEventHandler(OnButtonBackClick);
            uiBehaviour.m_BtnShare.RegisterClickEventHandler((UICommon.IXUIObject sender) =>
            {
                AudioManager.singleton.PlayNetural();
                DlgShare.singleton.Show(SharedGameFunction.rankUp);
                return true;
            });
        }

        private bool OnButtonBackClick(UICommon.IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNegative();
            SetVisible(false);
            return true;
        }

        private void InitInfo()
        {
            if (null != m_animator)
            {
                // Clears ShowInfo so that it stays false until this show's flip has finished.
                m_animator.SetBool(SHOW_INFO, false);
            }

            // Must read LastLeagueRankId before it is overwritten below; otherwise the first half
            // of the flip would already show the new badge.
            InitBadge((int)Common.Singleton<GameMain.RelayGameData>.singleton.LastLeagueRankId);
            RefreshBadge();

            uiBehaviour.m_BtnBack.SetVisible(false);
            uiBehaviour.m_BtnShare.SetVisible(false);
            uiBehaviour.m_SpriteInfo.SetVisible(false);

            Common.Singleton<GameMain.RelayGameData>.singleton.LastLeagueRankId = Common.Singleton<GameMain.RelayGameData>.singleton.LeagueRankId;
            Common.Singleton<GameMain.RelayGameData>.singleton.LastLeagueScore = Common.Singleton<GameMain.RelayGameData>.singleton.LeagueScore;
        }

        /// <summary>
        /// Only the icon and name depend on rankId; the labels always show the current score and
        /// GetRequiredScore(LeagueRankId + 1), e.g. rank 4 gives GetRequiredScore(5). An unknown
        /// rankId changes nothing.
        /// </summary>
        private void InitBadge(int rankId)
        {
            Game.DataPvp_rank dataPvp_rank = Game.DataPvp_rankManager.Instance.GetDataByRankId(rankId);
            if (dataPvp_rank != null)
            {
                Sprite sp = Client.GameMain.GameManager.singleton.LoadSprite(dataPvp_rank.Icon);
                uiBehaviour.m_SpriteBadge.SetSprite(sp);

                uiBehaviour.m_LabelBadgeName.SetText(Client.GameMain.GameManager.singleton.GetUniformString(dataPvp_rank.Name));
                uiBehaviour.m_LabelCurPoint.SetText(Common.Singleton<GameMain.RelayGameData>.singleton.LeagueScore.ToString());
                uiBehaviour.m_LabelNextPoint.SetText(Common.Singleton<GameMain.RelayGameData>.singleton.GetRequiredScore((int)Common.Singleton<GameMain.RelayGameData>.singleton.LeagueRankId + 1).ToString());
            }
        }

        private void RefreshBadge()
        {
            AnimRotateBadge(-90);
        }

        private void AfterHideBadge()
        {
            InitBadge((int)Common.Singleton<GameMain.RelayGameData>.singleton.LeagueRankId);
            AnimRotateBadge(0, 270, false);
        }

        private void FinishedAnimBadge()
        {
            if(null != m_animator)
            {
                m_animator.SetBool(SHOW_INFO, true);
            }
        }

        /// <summary>
        /// Snaps the badge's local Y rotation to start, keeping X and Z, then tweens it to end. The
        /// first call turns it from 0 to -90, which leaves it edge-on, and AfterHideBadge then
        /// tweens the new badge from 270 to 0. Since 270 and -90 are the same angle, the turn
        /// carries on without a jump.
        /// </summary>
        private void AnimRotateBadge(int end, int start = 0, bool isHide = true)
        {
            RectTransform rect = uiBehaviour.m_SpriteBadge.CachedTransform as RectTransform;
            rect.localEulerAngles = new Vector3(rect.localEulerAngles.x, start, rect.localEulerAngles.z);
            Vector3 destination = new Vector3(rect.localEulerAngles.x,  end, rect.localEulerAngles.z);
            
            DG.Tweening.Tweener tweener = rect.DOLocalRotate(destination, m_animDuration / 2, true);
            // Independent update lets the tween run even while Time.timeScale is zero.
            tweener.SetUpdate(true);
            tweener.SetEase(Ease.Unset);
            tweener.onComplete = () =>
            {
                if(isHide)
                {
                    AfterHideBadge();
                }
                else
                {
                    FinishedAnimBadge();
                }
            };
        }
    }
}
