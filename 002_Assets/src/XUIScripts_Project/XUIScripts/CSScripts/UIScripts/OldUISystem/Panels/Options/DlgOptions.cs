/*
 * Drives the options dialog: it shows and toggles quality, language, sound, tap-indicator and
 * replay settings, opens the redeem-code dialog and closes itself with an exit animation. Toggle
 * state is not held here; the _sound, _tapIndicator and _replayKit properties read and write
 * SaveManager directly, and each click handler flips a value, refreshes its row and saves the
 * options data. OnShow rebuilds every row from the saved values each time the dialog appears. The
 * isOpenFromCP flag, set by OpenDlgFromCP and cleared on close, decides both whether the return
 * button works and which panel CloseWin returns to.
 */
using ALLETOR.GuiManager;
using UnityEngine;
using UnityEngine.UI;
using Common;
using Client.GameMain;
using UnityEngine.SceneManagement;
using SmartLocalization;
using System.Collections.Generic;
using Client.UI.UICommon;

namespace Client.UI
{
	public class DlgOptions : DlgBase<DlgOptions, DlgOptionsBehaviour>
	{
		/// <summary>
		/// Label colours: off is an orange-red (1, 0.235, 0) and on a yellow-green (0.824, 1, 0),
		/// applied by the three Refresh methods.
		/// </summary>
		public static Color offColor = new Color(1f, 0.23529412f, 0.0f);
		public static Color onColor = new Color(0.8235294f, 1f, 0.0f);
		[HideInInspector]
		public List<SmartCultureInfo> languageList;
		[HideInInspector]
		public List<QualityPreset> qualityList = new List<QualityPreset>();
		/// <summary>
		/// True while the dialog was opened through OpenDlgFromCP; it blocks the return button and
		/// the input-controller listener, and sends CloseWin back to the previous panel instead of
		/// the main menu.
		/// </summary>
		bool isOpenFromCP=false;
		private Animator m_UIAnimator;

	    public bool OpenFromCP
	    {
	        get { return isOpenFromCP; }
            set { isOpenFromCP = value; }
	    }

        public override string fileName
        {
            get { return "DlgOptions"; }
        }

        public override void Init()
        {
            // The Animator on the behaviour's object plays the "Exit" state in CloseWin.
            m_UIAnimator = this.uiBehaviour.GetComponent<Animator>();
            // The replay row is hidden from the start, although its state is still refreshed on
            // every show.
            uiBehaviour.m_ReplayKit.SetVisible(false);
        }

        public override void Reset()
        {
        }

        protected override void OnShow()
        {
            base.OnShow();
            
            UnityGameEntry.Instance.ShowReplaykit(false);
            
            // When opened from CP, the return button is disabled and no CloseWin listener is
            // registered; EnableBack can later add both.
            if (isOpenFromCP == true)
                uiBehaviour.m_ReturnButton.SetEnable(false);
            else
            {
                uiBehaviour.m_ReturnButton.SetEnable(true);
                // Registers CloseWin with the input controller under this dialog's file name, so
                // input routed there can also close the dialog.
                UIInputController.Instance.AddInputListener(fileName, CloseWin);
            }

            // The rows are refreshed from saved values before LanguageInit and QualityInit
            // re-apply the stored language and quality.
            RefreshSoundButton();
            RefreshTapButton();
            RefreshReplayButton();
            LanguageInit();
            QualityInit();
        }

	    /// <summary>
	    /// Sets isOpenFromCP before showing, because OnShow and CloseWin both branch on it.
	    /// </summary>
	    public void OpenDlgFromCP()
	    {
            isOpenFromCP = true;
            SetVisible(true);
	    }

        public override void RegisterEvent()
        {
            uiBehaviour.m_ButtonLanguage.RegisterClickEventHandler(OnLanguageButtonClick);
            uiBehaviour.m_ButtonQuality.RegisterClickEventHandler(OnQualityButtonClick);
            uiBehaviour.m_ButtonReplay.RegisterClickEventHandler(OnReplayButtonClick);
            uiBehaviour.m_ButtonSound.RegisterClickEventHandler(OnSoundButtonClick);
            uiBehaviour.m_ButtonTap.RegisterClickEventHandler(OnTapButtonClick);
            uiBehaviour.m_ReturnButton.RegisterClickEventHandler(OnReturnButtonClick);
            uiBehaviour.m_ButtonRedeem.RegisterClickEventHandler(OnRedeemCode);
        }
		
		/// <summary>
		/// Performs the same enabling as OnShow's non-CP branch, for a dialog that was opened from
		/// CP without a working return button.
		/// </summary>
		public void EnableBack()
		{
            uiBehaviour.m_ReturnButton.SetEnable(true);
            UIInputController.Instance.AddInputListener(fileName, CloseWin);
        }

		void LanguageInit()
		{
            languageList = LanguageManager.Instance.GetSupportedLanguages();
			// Resolves the saved language code to a culture entry; the label is set from it, and
			// LanguageManager is switched to it so the active language matches the saved one each
			// time the dialog opens.
			var currLanguage = LanguageManager.Instance.GetCultureInfo(SaveManager.Instance.GetLanguageCode("en"));
			int currIndex = languageList.IndexOf(currLanguage);
            
            uiBehaviour.m_StateButtonLanguage.SetText(currLanguage.nativeName);
            
			LanguageManager.Instance.ChangeLanguage(currLanguage);
		}

		void QualityInit()
		{
			// Clearing first keeps the list from accumulating duplicate presets, since this runs
			// on every show and after every language change.
			qualityList.Clear();

			// Enum.GetValues returns the presets sorted by underlying value, so the list order
			// follows the enum's numeric order.
			foreach (QualityPreset val in System.Enum.GetValues(typeof(QualityPreset)))
			{
				qualityList.Add(val);
				Debuger.Log(LOGID.Old, "QualityList " + val);
			}

			Debuger.Log(LOGID.Old, "QualityList " + qualityList.Count);
			var currQuality = QualityManager.Instance.GetQuality().preset;
			int currIndex = qualityList.IndexOf(currQuality);

			try
			{
                // The text key is "text_option_quality" plus the upper-cased first letter of the
                // preset name; a preset named, for example, "Low" gives "text_option_qualityL".
                uiBehaviour.m_StateButtonQuality.SetText(Singleton<GameManager>.singleton.GetUniformString("text_option_quality" + currQuality.ToString().Substring(0, 1).ToUpper()));
			}
			catch (System.Exception)
			{
                // If building or looking up the localized key throws, the raw enum name is shown
                // instead.
                uiBehaviour.m_StateButtonQuality.SetText(currQuality.ToString());
			}
            
			// Re-applies the quality that is already current, so the applied setting and the label
			// agree after each show.
			QualityManager.Instance.SetQuality(currQuality);
		}

		private bool OnLanguageButtonClick(IXUIObject iXUIButton)
		{
			var currLanguage = LanguageManager.Instance.GetCultureInfo(SaveManager.Instance.GetLanguageCode("en"));
			// If the saved language is not in the list, IndexOf gives -1, which becomes 0 below,
			// so the first supported language is chosen.
			int currIndex = languageList.IndexOf(currLanguage);

			currIndex++;
			// Cycles forward and wraps: with three languages and the current one at index 2, the
			// index becomes 3, which is not below Count, so languages[0] is used.
			var nextLanguage = currIndex < languageList.Count ? languageList[currIndex] : languageList[0];

            uiBehaviour.m_StateButtonLanguage.SetText(nextLanguage.nativeName);

			Logger.Log("SET LANGUAGE TO " + nextLanguage.englishName, Color.yellow);
			// The new code is stored, sent to the server and applied locally, in that order,
			// before the labels are rebuilt.
			SaveManager.Instance.ChangeLanguage(nextLanguage.languageCode);
            Singleton<GameNetManager>.singleton.SendLanguageSetting(nextLanguage.languageCode);
            LanguageManager.Instance.ChangeLanguage(nextLanguage);
            // Quality and the three toggle rows are rebuilt so their label text is fetched again
            // after the language change.
            QualityInit();
            
			RefreshSoundButton();
			RefreshTapButton();
			RefreshReplayButton();

			// Every click handler ends by saving the options data, so a change persists even if
			// the dialog is never closed normally.
			SaveManager.Instance.Save(SaveDataType.OptionsSaveData, false);

			return true;
		}

		private bool OnQualityButtonClick(IXUIObject iXUIButton)
		{
			var currQuality = QualityManager.Instance.GetQuality().preset;
			int currIndex = qualityList.IndexOf(currQuality);

            currIndex--;
            // Cycles backward and wraps: at index 0 the index becomes -1, so the last preset in
            // the list is chosen; an unknown current preset (IndexOf -1, then -2) also lands on
            // the last one.
            var previousQuality = currIndex >= 0 ? qualityList[currIndex] : qualityList[qualityList.Count - 1];

            uiBehaviour.m_StateButtonQuality.SetText(Singleton<GameManager>.singleton.GetUniformString("text_option_quality" + previousQuality.ToString().Substring(0, 1).ToUpper()));
			
			Debuger.Log(LOGID.Old, "SET QUALITY TO " + previousQuality.ToString());
			Logger.Log("SET QUALITY TO " + previousQuality.ToString(), Color.yellow);
            QualityManager.Instance.SetQuality(previousQuality);

			SaveManager.Instance.Save(SaveDataType.OptionsSaveData, false);

			return true;
		}

		private bool OnReplayButtonClick(IXUIObject iXUIButton)
		{
			// The toggle goes through the _replayKit property; when ReplayKit is unavailable the
			// setter ignores the write, so the row keeps reading off.
			if(!_replayKit)
			{
				Logger.Log("Set Replay Kit to ON", Color.green);
                _replayKit = true;
            }
			else
			{
				Logger.Log("Set Replay Kit to OFF", Color.red);
                _replayKit = false;
            }

            RefreshReplayButton();

			SaveManager.Instance.Save(SaveDataType.OptionsSaveData, false);
			return true;
		}

		private bool OnSoundButtonClick(IXUIObject iXUIButton)
		{
			if(!_sound)
			{
				Logger.Log("Set Master Volume to ON", Color.green);
                _sound = true;
            }
			else
			{
				Logger.Log("Set Master Volume to OFF", Color.red);
                _sound = false;
            }

            // The row is redrawn from the property just written, so the label, colour and ban icon
            // reflect what SaveManager now holds.
            RefreshSoundButton();

            {
                // Reports the new sound state as the string "True" or "False" under the "IsOn" key
                // with the toggle event.
                Dictionary<string, string> ToggleType = new Dictionary<string, string>();
                ToggleType["IsOn"] = _sound.ToString();
                DataStatisticsManager.singleton.ToggleUMengEvent("settings_BGM_tap", ToggleType);
            }
            
            SaveManager.Instance.Save(SaveDataType.OptionsSaveData, false);

			return true;
		}

		private bool OnTapButtonClick(IXUIObject iXUIButton)
		{
			if(!_tapIndicator)
			{
				Logger.Log("Set Tap Indicator to ON", Color.green);
                _tapIndicator = true;
            }
			else
			{
				Logger.Log("Set Tap Indicator to OFF", Color.red);
                _tapIndicator = false;
            }

            RefreshTapButton();

            SaveManager.Instance.Save(SaveDataType.OptionsSaveData, false);
            return true;
		}

        private bool OnReturnButtonClick(IXUIObject iXUIButton)
        {
            CloseWin();
            return true;
        }

        private bool OnRedeemCode(IXUIObject iXUIButton) 
		{
            // While a login is in progress the redeem dialog opens straight away; only when
            // neither logging in nor logged in is a network-failure prompt shown, whose button
            // starts a server reconnect.
            if (Singleton<GameNetManager>.singleton.IsLoginning)
            {
                DlgRedeemCode.singleton.Load();
                DlgRedeemCode.singleton.SetState(false);

                DlgRedeemCode.singleton.SetTitle(Singleton<GameManager>.singleton.GetUniformString("text_option_code"));
                // The prompt is a hard-coded string here, unlike the localized title key above.
                DlgRedeemCode.singleton.SetContent("请输入兑换码\n（注意区分大小写）");
                // Passes null as the OK callback, so this call registers no OK action for the
                // redeem dialog.
                DlgRedeemCode.singleton.SetOnBtnOKClick(null);
                
                DlgRedeemCode.singleton.SetVisible(true);

                Logger.Log("RedeemCodePanel ON", Color.green);
                AudioManager.singleton.PlayNetural();
                return true;
            }
			if(!Singleton<GameNetManager>.singleton.IsLogin)
			{
				NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", Singleton<GameNetManager>.singleton.ConnectToServerWithTips, "WeakNetwork");
				Logger.Log("RedeemCodePanel ON", Color.red);
				return true;
			}

            // When logged in, the redeem dialog is opened the same way as in the logging-in branch
            // above.
            DlgRedeemCode.singleton.Load();
            DlgRedeemCode.singleton.SetState(false);

            DlgRedeemCode.singleton.SetTitle(Singleton<GameManager>.singleton.GetUniformString("text_option_code"));
            DlgRedeemCode.singleton.SetContent("请输入兑换码\n（注意区分大小写）");
            DlgRedeemCode.singleton.SetOnBtnOKClick(null);
           
            DlgRedeemCode.singleton.SetVisible(true);

			AudioManager.singleton.PlayNetural();
			Logger.Log("RedeemCodePanel ON", Color.green);
			return true;
		}

		private void RefreshSoundButton()
		{
            // The ban icon is shown exactly when the option is off, alongside the "off" text and
            // offColor.
            uiBehaviour.m_BanIconButtonSound.SetVisible(!_sound);
			if(_sound)
			{
                uiBehaviour.m_StateButtonSound.SetText(Singleton<GameManager>.singleton.GetUniformString("text_option_on"));
                uiBehaviour.m_StateButtonSound.Color = onColor;
            }
			else
			{
                uiBehaviour.m_StateButtonSound.SetText(Singleton<GameManager>.singleton.GetUniformString("text_option_off"));
                uiBehaviour.m_StateButtonSound.Color = offColor;
            }
		}

		private void RefreshTapButton()
		{
            uiBehaviour.m_BanIconButtonTap.SetVisible(!_tapIndicator);
			if(_tapIndicator)
			{
                uiBehaviour.m_StateButtonTap.SetText(Singleton<GameManager>.singleton.GetUniformString("text_option_on"));
                uiBehaviour.m_StateButtonTap.Color = onColor;
            }
			else
			{
                uiBehaviour.m_StateButtonTap.SetText(Singleton<GameManager>.singleton.GetUniformString("text_option_off"));
                uiBehaviour.m_StateButtonTap.Color = offColor;
            }
		}

		private void RefreshReplayButton()
		{
            uiBehaviour.m_BanIconButtonReplay.SetVisible(!_replayKit);
            if (_replayKit)
			{
                uiBehaviour.m_StateButtonReplay.SetText(Singleton<GameManager>.singleton.GetUniformString("text_option_on"));
                uiBehaviour.m_StateButtonReplay.Color = onColor;
            }
			else
			{
                uiBehaviour.m_StateButtonReplay.SetText(Singleton<GameManager>.singleton.GetUniformString("text_option_off"));
                uiBehaviour.m_StateButtonReplay.Color = offColor;
            }
		}

		private void CloseWin()
		{
            // Input is disabled for the whole exit sequence and re-enabled in both branches of the
            // timer callback, so no new input reaches the UI while the panel animates out.
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            m_UIAnimator.Play("Exit");
            // Hides the dialog 0.5 s after the Exit animation starts, under the timer name
            // "UIExit".
            TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, () =>
            {
                this.SetVisible(false);
			    // A CP-opened dialog clears its flag and returns to the previous panel; otherwise
			    // the main menu panel is opened.
			    if (isOpenFromCP) {
				    isOpenFromCP = false;
				    GuiPanelManager.Instance.BackToPreviousPanel();
                    UIInputController.Instance.inputEnabled = true;
			    } else {
				    GuiPanelManager.Instance.OpenPanel("Main Menu Controller Panel", null);
                    UIInputController.Instance.inputEnabled = true;
                }
            });
		}

		private bool _sound
		{
			// Any positive master volume reads as on; the setter writes exactly 1 or 0, so
			// toggling off and on again always restores a volume of 1.
			get{ return SaveManager.Instance.MasterVolume > 0 ? true : false; }
			set{ SaveManager.Instance.MasterVolume = value ? 1 : 0; }
		}

		private bool _tapIndicator
		{
			get{ return SaveManager.Instance.TapIndicator; }
			set{ SaveManager.Instance.TapIndicator = value; }
		}

		private bool _replayKit
		{
			get
			{
                // Without ReplayKit support the option always reads false, whatever value is
                // saved.
                if (!XPlugin.XPluginAPI.instance.IsReplayKitAvailable())
                    return false;
                return SaveManager.Instance.IsShowRelayKit;
            }
			set
			{
                // Writes are dropped when ReplayKit is unavailable, so the saved value only
                // changes on devices that support it.
                if (!XPlugin.XPluginAPI.instance.IsReplayKitAvailable())
                    return;
                Debug.Log("ReplayKitUI value" + value);
                Debug.Log(UnityGameEntry.Instance.replaykitObj.activeSelf);
                SaveManager.Instance.IsShowRelayKit = value;
            }
		}
	}
}
