/*
 * Drives the account dialog. Init caches the body Animator and the player summary, RegisterEvent
 * wires the buttons and the name field, and each show refreshes the labels from the save and
 * account managers. Show(bool) sets openFormCP; OnShow uses it to start with the close button
 * disabled, and CloseWin uses it to return to the previous panel. Closing plays the "Close"
 * animation, blocks global input for half a second, then hides the dialog. Every visibility change
 * also calls the matching banner hook on RenvoZo.inst, and the first entry sends a one-time
 * analytics event with the account age in days.
 */
namespace Client.UI
{
    using System.Collections.Generic;
    using global::UnityEngine;
    using global::UnityEngine.UI;
    using global::ALLETOR.GuiManager;
    using global::UnityEngine.Events;
    using global::Common;
    using global::Client.GameMain;
    using LuaInterface;
    using UICommon;
    using Assets.Plugins.RenvoZoSDK;

    /// <summary>
    /// Typed by its behaviour, so uiBehaviour exposes the widgets bound in
    /// DlgAccountBehaviour.Init.
    /// </summary>
    public class DlgAccount : DlgBase<DlgAccount, DlgAccountBehaviour>
    {
        /// <summary>
        /// {0} receives the game count and {1} the wins, each inside its own color tag; for
        /// example, 12 games with 5 wins gives "12" followed by "(5wins)". Both the league line and
        /// the arena line use it.
        /// </summary>
        private string m_PVPStringFormat = "<color=#FFC800ff>{0}</color><color=#9BFC1F>({1}wins)</color>";
        private Animator m_Animator;
        private UIPlayerSummary m_SummaryUI;
        private Image m_FBConnectImage = null;
        private Image m_GCConnectImage = null;
        /// <summary>
        /// Set by Show. True makes the close button start disabled and makes CloseWin go back to
        /// the previous panel, and such a close clears it again.
        /// </summary>
        public bool openFormCP = false;

        public override string fileName { get { return "DlgAccount"; } }

        /// <summary>
        /// transform.Find returns null for a missing child, so the prefab must contain Body and
        /// Body/PlayerInfo or GetComponent throws here. The connect buttons are read from
        /// uiBehaviour, so the behaviour's fields must already be bound.
        /// </summary>
        public override void Init()
        {
            m_Animator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
            m_SummaryUI = uiBehaviour.transform.Find("Body/PlayerInfo").GetComponent<UIPlayerSummary>();
            m_FBConnectImage = uiBehaviour.m_FBConnectButton.CachedGameObject.GetComponent<UnityEngine.UI.Image>();
            m_GCConnectImage = uiBehaviour.m_GCConnectButton.CachedGameObject.GetComponent<UnityEngine.UI.Image>();
        }

        protected override void OnShow()
        {
            // In openFormCP mode the close button stays disabled until the Post callback passed to
            // the panel in Show enables it again.
            if (openFormCP)
            {
                uiBehaviour.m_CloseButton.SetEnable(false);
            }
            else
            {
                uiBehaviour.m_CloseButton.SetEnable(true);
            }

            // Hidden on every show, so its click handler below only runs if something else makes
            // it visible.
            uiBehaviour.m_GameCenterButton.SetVisible(false);

            UIInputController.Instance.AddInputListener(fileName, CloseWin);

            // Labels are rebuilt on every show, so counts that changed while the dialog was hidden
            // are picked up.
            this.ShowAccountInfo();

            // Runs as long as the stat "accnt_enter_first" is not recorded as saved. The Days
            // value is GetDays over the current timestamp and the stored account-creation
            // timestamp.
            if (!SaveManager.Instance.IsStatsSaved("accnt_enter_first"))
            {
                Dictionary<string, string> d = new Dictionary<string, string>();
                int timestamp1 = SaveManager.Instance.GetStatsCount("Create_Account_Timestamp");
                int timestamp2 = GameManager.singleton.GetTimestamp();
                d["Days"] = GameManager.singleton.GetDays(timestamp2, timestamp1).ToString();
                GameManager.singleton.ToggleUMengOnceEvent("accnt_enter_first", d, true);
            }
        }

        public override void RegisterEvent()
        {
            this.uiBehaviour.m_CloseButton.RegisterClickEventHandler(
                (sender) =>
                {
                    CloseWin();
                    return true;
                });

            // Both avatar buttons act the same way: they play the neutral sound, open
            // DlgSelectAvatar and log "accnt_avatar_tap".
            this.uiBehaviour.m_ModifyAvatarButton.RegisterClickEventHandler(
                (sender) =>
                {
                    AudioManager.singleton.PlayNetural();
                    DlgSelectAvatar.singleton.SetVisible(true);
                    GameManager.singleton.ToggleUMengEvent("accnt_avatar_tap");
                    return true;
                });

            this.uiBehaviour.m_AvatarModifyButton.RegisterClickEventHandler(
                (sender) =>
                {
                    Debuger.Log(LOGID.Old, "进入头像");
                    AudioManager.singleton.PlayNetural();
                    DlgSelectAvatar.singleton.SetVisible(true);
                    GameManager.singleton.ToggleUMengEvent("accnt_avatar_tap");
                    return true;
                });

            // IsNullOrEmpty is tested before Trim so that a null string never reaches Trim; "   "
            // passes the first test but trims to empty and is rejected. A rejected edit, or any
            // edit while not logged in, restores the current playerName. An accepted one goes out
            // through SendModifyName and the field is cleared.
            this.m_SummaryUI.inputField.onEndEdit.AddListener(delegate(string str)
            {
                if (string.IsNullOrEmpty(str) || !GameNetManager.singleton.IsLogin || str.Trim() == string.Empty)
                {
                    AudioManager.singleton.PlayNegative();
                    NotifyController.Instance.NotifyTip("text_errorGlobal_emptyName", true);
                    m_SummaryUI.inputField.text = AccountDataManager.singleton.playerName;
                    return;
                }
                AudioManager.singleton.PlayNetural();
                GameNetManager.singleton.SendModifyName(str);
                m_SummaryUI.inputField.text = string.Empty;
                GameManager.singleton.ToggleUMengEvent("accnt_nickname_tap");
            });

            // Both connect buttons only play the negative sound and show the same tip.
            this.uiBehaviour.m_FBConnectButton.RegisterClickEventHandler(
                (sender) =>
                    {
                        AudioManager.singleton.PlayNegative();
                        NotifyController.Instance.NotifyTip("text_purchasing_sPopEmgnc", true);
                        return true;
                    });

            this.uiBehaviour.m_GCConnectButton.RegisterClickEventHandler(
                (sender) =>
                    {
                        AudioManager.singleton.PlayNegative();
                        NotifyController.Instance.NotifyTip("text_purchasing_sPopEmgnc", true);
                        return true;
                    });

            this.uiBehaviour.m_GameCenterButton.RegisterClickEventHandler(
                (sender) =>
                    {
                        // When the user is already authenticated, the achievements UI opens at
                        // once. Otherwise a loading dialog covers the login, and its callback
                        // hides that dialog whatever islogin is, without opening achievements, so
                        // a second tap is needed.
                        if (UnityEngine.Social.localUser.authenticated)
                        {
                            XPlugin.XPluginAPI.instance.GameCenter_ShowAchievementsUI();
                        }
                        else
                        {
                            DlgCommonLoading.singleton.SetVisible(true);
                            XPlugin.XPluginAPI.instance.GameCenter_Login(delegate(bool islogin)
                            {
                                DlgCommonLoading.singleton.SetVisible(false);
                            });
                        }
                        Debuger.Log(LOGID.Old, "OpenGameCenter");
                        return true;
                    });
        }

        /// <summary>
        /// Collection lines are owned/total; for example, 7 owned of 20 characters shows "7/20".
        /// </summary>
        private void ShowAccountInfo()
        {
            uiBehaviour.m_PlayerID.SetText("ID:" + AccountDataManager.singleton.playerId);
            uiBehaviour.m_MapRecordLabel.SetText("Stage " + SaveDataManager.singleton.PVESave.recordedStageIndex);
            uiBehaviour.m_CharactersCollectedLabel.SetText(SaveManager.Instance.OwnedCharactersCount + "/" + Game.DataCharacterManager.Instance.Count);
            uiBehaviour.m_AccessoriesCollectedLabel.SetText(SaveManager.Instance.OwnedAccessoriesCount + "/" + Game.DataEquipmentManager.Instance.Count);
            uiBehaviour.m_AchievementsLabel.SetText(AchievementsDataManager.singleton.completedAchievementsCount + "/" + Game.DataAchievementManager.Instance.Count);
            uiBehaviour.m_SignInLabel.SetText(SaveDataManager.singleton.PVPSave.loginDays.ToString());
            uiBehaviour.m_LeagueGamesLabel.SetText(string.Format(m_PVPStringFormat, SaveDataManager.singleton.PVPSave.leagueGamesCount, SaveDataManager.singleton.PVPSave.victoriousLeagueGamesCount));
            uiBehaviour.m_ArenaGamesLabel.SetText(string.Format(m_PVPStringFormat, SaveDataManager.singleton.PVPSave.fightGamesCount, SaveDataManager.singleton.PVPSave.victoriousFightGamesCount));
        }

        /// <summary>
        /// The flag is stored before SetVisible(true) so that OnShow and CloseWin see the mode of
        /// this opening. In that mode it also opens PelviVelPanel with a Post callback that enables
        /// the close button again.
        /// </summary>
        public void Show(bool isFormCP)
        {
            openFormCP = isFormCP;
            if(openFormCP)
            {
                 GuiPanelManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New().Post(() =>
                 {
                     uiBehaviour.m_CloseButton.SetEnable(true);
                 }).ToDictionary());
            }
            AudioManager.singleton.PlayNetural();
            SetVisible(true);
        }

        /// <summary>
        /// The base runs first, then the banner is shown on true and closed on false, so every hide
        /// path, including the timer in CloseWin, also closes the banner.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        { 
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {
                Debuger.Log(LOGID.GG,"Banner广告---open---- 打开账户界面，下方展示Banner");
                RenvoZo.inst.onSetupShowBannerAd();
            }
            else
            {
                Debuger.Log(LOGID.GG, "Banner广告---close---- 打开账户界面，下方展示Banner");
                RenvoZo.inst.onSetupCloseBannerAd();
            }
        }

        public void CloseWin()
        {
            // While the name field has focus, a close request is ignored so an edit in progress
            // isn't cut off.
            if (m_SummaryUI.inputField.isFocused) return;

            // Global input stays off until the 0.5 s timer fires, blocking further taps while
            // "Close" plays; both timer branches turn it back on.
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            m_Animator.Play("Close");
            TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
            {
                SetVisible(false);
                // Clearing openFormCP means a later opening that bypasses Show(bool) starts in the
                // normal mode.
                if(openFormCP)
                {
                    openFormCP = false;
                    GuiPanelManager.Instance.BackToPreviousPanel();
                    UIInputController.Instance.inputEnabled = true;
                }
                else
                {
                    UIInputController.Instance.inputEnabled = true;
                }
            });
        }
    }
}
