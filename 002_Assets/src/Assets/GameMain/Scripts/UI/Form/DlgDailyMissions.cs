/*
 * Runs the daily missions dialog. Init caches the UIDailyMissions view and the Animator from the
 * behaviour. Show opens the panel only once mission data is initialized. OnShow may request an
 * interstitial ad, and CloseWin plays the exit animation before going back. The return button is
 * disabled in OnShow and is enabled again only in the post callback of the panel opened by Show,
 * which also registers the input listener. UI input is blocked during the half-second exit.
 */
using UnityEngine;
using UnityEngine.Events;
using ALLETOR.GuiManager;
using Assets.Plugins.JSDataSDK;
using Client.UI.UICommon;

namespace Client.UI
{
    public class DlgDailyMissions : DlgBase<DlgDailyMissions, DlgDailyMissionsBehaviour>
    {
        private Animator mAnimator;
        private UIDailyMissions mUI;
        /// <summary>
        /// Counts opens of this instance only and is never saved, unlike the first-open PlayerPrefs
        /// key, so it starts again from zero each run.
        /// </summary>
        private int openTimes = 0;
        private const int ShowAdFrequency = 5;

        public override string fileName
        {
            get
            {
                return "DlgDailyMissions";
            }
        }

        public override void Init()
        {
            mUI = uiBehaviour.GetComponent<UIDailyMissions>();
            mAnimator = uiBehaviour.GetComponent<Animator>();
        }

        public override void GetFocus()
        {
            mUI.SstParticles(true);
        }

        public override void LostFocus()
        {
            mUI.SstParticles(false);
        }

        protected override void OnShow()
        {
            uiBehaviour.m_ReturnButton.SetEnable(false);
            openTimes++;
            // The very first open only stores the key and shows no ad. After that, if the no-ads
            // purchase has not been made, an ad plays whenever the count is a multiple of 5, for
            // example on the 5th and 10th opens.
            if (!PlayerPrefs.HasKey("firstOpenDailyMission"))
            {
                PlayerPrefs.SetString("firstOpenDailyMission", "true");
            }
            else
            {
                if (!SaveManager.Instance.HasBroughtNoAds())
                {
                    if (openTimes % ShowAdFrequency == 0)
                    {
                        Debuger.Log(LOGID.GG, "插屏广告-----播放任务插屏广告");
                        // The static flag is set before the ad request is made.
                        MainMenuControllerPanel.isClosePlayInsertGG = true;
                        JSData.inst.onSetupSpotAd();
                    }
                }
            }
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_ReturnButton.RegisterClickEventHandler((click) =>
            {
                CloseWin();
                return true;
            });
        }

        public void Show()
        {
            // Returns without opening anything or playing sound while the mission data is not
            // ready.
            if (!MissionsDataManager.singleton.initialiazed)
            {
                return;
            }
            GuiPanelManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New().Post(() =>
            {
                uiBehaviour.m_ReturnButton.SetEnable(true);
                UIInputController.Instance.AddInputListener(fileName, new UIInputController.InputListener(CloseWin));
            }).ToDictionary());
            AudioManager.singleton.PlayNetural();
            SetVisible(true);
        }

        public void ShowNextDayRewards()
        {
            mUI.nextDayAnimation.SetActive(true);
        }
        
        private void CloseWin()
        {
            // Input stays off while the Exit animation plays and is turned back on only in the
            // timer callback, after the dialog is hidden and the previous panel is restored.
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            mAnimator.Play("Exit");
            TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, () =>
            {
                SetVisible(false);
                GuiPanelManager.Instance.BackToPreviousPanel();
                UIInputController.Instance.inputEnabled = true;
            });
        }
    }
}
