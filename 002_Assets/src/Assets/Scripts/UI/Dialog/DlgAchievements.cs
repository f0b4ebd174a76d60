/*
 * Controller for the achievements dialog. Show opens it only after AchievementsDataManager is
 * initialized. When isFromCP is true, Show also opens PelviVelPanel and keeps the return button
 * and back-input listener off until that panel's post callback. OnShow counts openings and, apart
 * from the first-ever open, requests an ad every fifth show unless no-ads was bought. CloseWin
 * plays the exit animation and hides the dialog after a short delay.
 */
using Client.UI.UICommon;
using Elvizo;
using Client.GameMain;
using ALLETOR;
using UnityEngine;

using UnityEngine.Events;
using Assets.Plugins.JSDataSDK;

using DlgBase = Client.UI.UICommon.DlgBase<Client.UI.DlgAchievements, DlgAchievementsBehaviour>;
namespace Client.UI
{
    public class DlgAchievements : DlgBase
    {
		/// <summary>
		/// When true, the return button starts disabled and the back listener is added only by
		/// PelviVelPanel's post callback.
		/// </summary>
		public bool openFormCP = false;

        Animator m_UIAnimator;

		public override string fileName { get { return "DlgAchievements"; } }
        public override void Init()
        {
           

            m_UIAnimator = uiBehaviour.GetComponent<Animator>();



        }

		private bool m_showPointEffect = false;
        /// <summary>
        /// Counts shows of this dialog since it was created; unlike the first-open flag, it is not
        /// saved to PlayerPrefs.
        /// </summary>
        private int openTimes =0;
        private const int ShowAdFrequency = 5; 
		protected override void OnShow()
        {
            uiBehaviour.m_ReturnButton.SetEnable(!openFormCP);

            if (!openFormCP){
                UIInputController.Instance.AddInputListener(fileName, CloseWin);
		    }
           
            openTimes++;
            // The PlayerPrefs key marks the first-ever open, which never requests an ad.
            bool firstShow = !PlayerPrefs.HasKey("firstOpenAchievement");
            if (firstShow)
            {
                PlayerPrefs.SetString("firstOpenAchievement", "true");
            }
            else
            {
                if (!SaveManager.Instance.HasBroughtNoAds())
                {
                    // Example: shows 5, 10 and 15 request an ad; the first-ever open still counts
                    // toward openTimes.
                    if (openTimes % ShowAdFrequency == 0)
                    {
                        Debuger.Log(LOGID.GG,"插屏广告-----播放成就插屏广告");
                        MainMenuControllerPanel.isClosePlayInsertGG = true;
                        Assets.Plugins.JSDataSDK.JSData.inst.onSetupSpotAd();
                    }
                }
               
            }

        }

		public override void RegisterEvent()
        {
            uiBehaviour.m_ReturnButton.RegisterClickEventHandler(sender=> { CloseWin(); return true; });
        }
		/// <summary>
		/// Returns without showing anything until the achievement data has been synchronized.
		/// </summary>
		public void Show(bool isFromCP)
        {
            
            if (!AchievementsDataManager.singleton.initialiazed)
				return;
			openFormCP = isFromCP;
            if (openFormCP)
            {
                ALLETOR.GuiManager.GuiPanelManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New()
                    .Post(delegate ()
                    {
                        uiBehaviour.m_ReturnButton.SetEnable(true);
                        UIInputController.Instance.AddInputListener(fileName, CloseWin);
                       
                    }).ToDictionary());
            }
            AudioManager.singleton.PlayNetural();
            SetVisible(true);
            
		}

		void CloseWin()
        {
            // Input stays off during the 0.5 s exit animation so the close cannot be triggered
            // again. The timer callback turns input back on after hiding the dialog and returning
            // to the previous panel.
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            m_UIAnimator.Play("Exit");
            TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, delegate ()
            {
                SetVisible(false);
                ALLETOR.GuiManager.GuiPanelManager.Instance.BackToPreviousPanel();
                UIInputController.Instance.inputEnabled = true;
            });
        }
           
	}
}
