/*
 * Runs the multiplayer battle lobby dialog. It has a main panel where the player creates a room,
 * quick-joins one or joins one by ID, a room panel that lists the members, and a loading/match
 * overlay. Button handlers send requests through GameNetManager, and replies come back through the
 * FightingDataManager callbacks set in RegisterEvent. Those callbacks switch panels with GoToRoom
 * or GoToMain and redraw the member grid. A once-per-second countdown driven from FixedUpdate uses
 * the single remainTime field for the quick-match timeout, the loading wait and the ready timeout;
 * isInFastMatch, isInLoading and rightButtonType decide which one applies. The bottom-right
 * button's meaning is the RightButton state: UpdateRightDownButton draws it and OnButtonBackGame
 * acts on it.
 */
using Assets.Plugins.JSDataSDK;
using Client;
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using Common;
using static Data;
using Game;
using Elvizo;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using UILib;
using ALLETOR.GuiManager;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using pelvivel;

namespace Client.UI {
	/// <summary>
	/// Dialog singleton on DlgBase; uiBehaviour, typed by DlgFightMainBehaviour, supplies the
	/// widget fields used throughout.
	/// </summary>
	public class DlgFightMain : DlgBase<DlgFightMain, DlgFightMainBehaviour> {
		/// <summary>
		/// States of the bottom-right button. UpdateRightDownButton draws each one;
		/// OnButtonBackGame acts on BackGame, Ready and Start, while Hide has no click action.
		/// </summary>
		enum RightButton {
			Start,

			Ready,

			BackGame,

			Hide
		}

		/// <summary>
		/// True while the arena match still has time left. It blocks creating, quick-joining and
		/// joining a room.
		/// </summary>
		private bool isInGame;
		/// <summary>
		/// True while the room-search panel is shown instead of the room panel. Title, button
		/// drawing and the room-left reply all branch on it.
		/// </summary>
		private bool isInMainPanel = true;

		/// <summary>
		/// Set by OpenDlgFromCP. It disables the back button in OnShow and makes CloseWin return to
		/// the previous panel; CloseWin clears it.
		/// </summary>
		private bool isOpenFromCP;

		private bool isReceiveMsg;

		/// <summary>
		/// Accumulator for FixedUpdate: fixed-step deltas are subtracted until it reaches zero,
		/// then OnSecondElapsed fires and it resets to one second. It starts at zero, so the first
		/// tick after remainTime becomes non-negative fires at once.
		/// </summary>
		private float time;

		/// <summary>
		/// Set by StartGame while the match-start overlay waits. It is cleared when the countdown
		/// expires, and OnReconectFail does nothing while it is set.
		/// </summary>
		private bool isInLoading;
		/// <summary>
		/// True while a quick match is searching; each countdown tick repeats the FastMatch
		/// request.
		/// </summary>
		private bool isInFastMatch;
		/// <summary>
		/// Recomputed by RefreshMembers. When false, the Start button is greyed and not
		/// interactable.
		/// </summary>
		private bool isAllReady = true;
		/// <summary>
		/// Whether the local player is the owner in the last member list. It decides kick buttons,
		/// the leave confirmation, and Start versus Ready.
		/// </summary>
		private bool isHomeOwner;

		private GameObject panel_CenterMain;
		private GameObject panel_CenterRoom;
		private GameObject panel_FastJoinLoading;

		/// <summary>
		/// Shared countdown in seconds. A negative value stops ticking. Each tick above zero shows
		/// the value and subtracts one, and reaching exactly zero runs the timeout action once
		/// before it drops to -1. For example, 30 from StartGame shows 30 down to 1, then hides the
		/// overlay on the next tick.
		/// </summary>
		private float remainTime = 0;

		/// <summary>
		/// Makes sure the ready countdown starts only once per room. The join and quick-join
		/// handlers reset it.
		/// </summary>
		private bool isInReadRemainTime;

		/// <summary>
		/// Current meaning of the bottom-right button; OnShow and GoToMain reset it.
		/// </summary>
		private RightButton rightButtonType = RightButton.BackGame;

		public override string fileName {
			get { return "DlgFightMain"; }
		}

		public bool OpenFromCP {
			get { return isOpenFromCP; }
			set { isOpenFromCP = value; }
		}

		public override ECanvasLayer CanvasLayer {
			get { return ECanvasLayer.eNormal; }
		}

		/// <summary>
		/// Caches the three panels by child name before base.Init. The names must match the prefab
		/// hierarchy or Find returns null and .gameObject throws.
		/// </summary>
		public override void Init() {
			panel_CenterMain = uiBehaviour.transform.Find("CenterMain").gameObject;
			panel_CenterRoom = uiBehaviour.transform.Find("CenterRoom").gameObject;
			panel_FastJoinLoading = uiBehaviour.transform.Find("DlgMatch").gameObject;

			base.Init();
		}

		/// <summary>
		/// Resets the dialog to the main panel each time it shows. It then decides from the arena
		/// match's remaining time whether the bottom-right button offers a return to the match or
		/// is hidden.
		/// </summary>
		protected override void OnShow() {
			base.OnShow();

			// In real-fight mode, asks ServerField to send the remaining match time.
			if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
				AbsBehaviour<ServerField>.Instance.SendLeftTime();
			}

			//进入界面时，如果是从CP游戏界面打开，不可返回，否则，可返回
			if (isOpenFromCP) {
				uiBehaviour.m_BtnLeftDown.CachedGameObject.GetComponent<Button>().interactable = false;
			}
			else {
				uiBehaviour.m_BtnLeftDown.CachedGameObject.GetComponent<Button>().interactable = true;
				// The keyed input listener for CloseWin is added only when going back is allowed.
				UIInputController.Instance.AddInputListener(fileName, CloseWin);
			}

			isInLoading = false;
			isInMainPanel = true;
			uiBehaviour.m_TextTitle.SetText(GameManager.singleton.GetUniformString("text_main_battle"));
			panel_CenterRoom.SetActive(false);
			panel_CenterMain.SetActive(true);

			// All listeners are removed before OnButtonBack is added. Repeated shows then do not
			// stack handlers, and the OnButtonBackMain handler set by GoToRoom is replaced.
			uiBehaviour.m_BtnLeftDown.CachedGameObject.GetComponent<Button>().onClick.RemoveAllListeners();
			uiBehaviour.m_BtnLeftDown.CachedGameObject.GetComponent<Button>().onClick.AddListener(OnButtonBack);


			HideRemainText();
			UpdateTitle();
			panel_FastJoinLoading.SetActive(false);

			JSData.inst.onSetupShowBannerAd();
			Debuger.Log(LOGID.GG, "Banner广告---open---- 关闭快速加入界面，下方展示Banner");
			uiBehaviour.m_BtnCloseFastMatch.SetVisible(false);

			// Truncated to whole seconds. A value at or below zero means there is no match to
			// return to, so the button is hidden.
			FightingDataManager.instance.backGameTime = (int)ArenaGameData.singleton.RemainTime();
			Debuger.Log(LOGID.DlgFightMain, "LW    OnShow------------- 剩余游戏时长：" + FightingDataManager.instance.backGameTime);
			if (FightingDataManager.instance.backGameTime <= 0) {
				isInGame = false;
				rightButtonType = RightButton.Hide;
				//如果不在游戏中，中途退出游戏
				if (PlayerPrefs.GetInt("roomID") != 0) {
					Debuger.LogError(LOGID.DlgFightMain, "不在游戏中，中途退出游戏 退出游戏房间");
					GameNetManager.singleton.LeaveRoom(PvpSyncManager.singleton.MyID, PlayerPrefs.GetInt("roomID"));

				}


			}
			else {
				isInGame = true;
				rightButtonType = RightButton.BackGame;
				// Starts the countdown so OnSecondElapsed refreshes the match-time label every
				// second.
				remainTime = FightingDataManager.instance.backGameTime;

			}


			InitInfo();
			UpdateRightDownButton();
		}

		/// <summary>
		/// Marks the dialog as opened from the CP screen, then shows it. The flag locks the back
		/// button in OnShow and changes where CloseWin navigates.
		/// </summary>
		public void OpenDlgFromCP() {
			isOpenFromCP = true;
			SetVisible(true);
		}

		/// <summary>
		/// Ties the reconnect subscriptions and the banner calls to visibility: handlers are added
		/// when shown and removed when hidden, before base.SetVisible runs.
		/// </summary>
		public override void SetVisible(bool bIsVisible) {
			if (bIsVisible) {
				GameNetManager.singleton.OnReconectFail += OnReconectFail;
				GameNetManager.singleton.OnReconectSuc += OnReconectSuc;
				JSData.inst.onSetupShowBannerAd();
				Debuger.Log(LOGID.GG, "Banner广告---open---- 打开多人对战界面，下方展示Banner");
			}
			else {
				GameNetManager.singleton.OnReconectFail -= OnReconectFail;
				GameNetManager.singleton.OnReconectSuc -= OnReconectSuc;
				JSData.inst.onSetupCloseBannerAd();
				Debuger.Log(LOGID.GG, "Banner广告---close---- 关闭多人对战，下方展示Banner");
			}
			base.SetVisible(bIsVisible);
		}

		/// <summary>
		/// Asks the server to refresh the room whose ID FightingDataManager holds.
		/// </summary>
		public void RequestFreshPanel() {
			Debuger.Log(LOGID.DlgFightMain, "LW    Refresh-------------");
			GameNetManager.singleton.RefreshRoom(FightingDataManager.instance.roomID);
		}

		public void EnableBack() {
			uiBehaviour.m_BtnLeftDown.CachedGameObject.GetComponent<Button>().interactable = true;
		}

		/// <summary>
		/// Wires the buttons and the data callbacks. The FightingDataManager callbacks are assigned
		/// with =, so they replace any earlier handler rather than adding to it.
		/// </summary>
		public override void RegisterEvent() {
			Debuger.LogError(LOGID.DlgFightMain, "---------------------------is register -------------------");
			// OnShow and GoToMain later clear and re-add the listeners on this button.
			uiBehaviour.m_BtnLeftDown.CachedGameObject.GetComponent<Button>().onClick.AddListener(OnButtonBack);


			uiBehaviour.m_BtnCreateRoom.RegisterClickEventHandler(OnButtonCreateRoom);
			uiBehaviour.m_BtnFastJoinRoom.RegisterClickEventHandler(OnButtonFastJoinRoom);
			uiBehaviour.m_BtnJoinRoom.RegisterClickEventHandler(OnButtonJoinRoom);
			uiBehaviour.m_BtnRightDown.RegisterClickEventHandler(OnButtonBackGame);

			FightingDataManager.instance.onMatchRes = OnMatchRes;
			FightingDataManager.instance.onMembersListUpdated = RefreshMembers;
			uiBehaviour.m_BtnCloseFastMatch.RegisterClickEventHandler(OnButtonCloseFastMatch);
		}

		/// <summary>
		/// Cancels the quick match only locally; this method sends nothing to the server. Returns
		/// true to mark the click handled.
		/// </summary>
		bool OnButtonCloseFastMatch(IXUIObject iXUIButton) {
			isInFastMatch = false;
			panel_FastJoinLoading.SetActive(false);
			JSData.inst.onSetupShowBannerAd();
			Debuger.Log(LOGID.GG, "Banner广告---open---- 关闭快速加入界面，下方展示Banner");
			uiBehaviour.m_BtnCloseFastMatch.SetVisible(false);

			return true;
		}

		/// <summary>
		/// After a successful reconnect, leaves any room still recorded in PlayerPrefs.
		/// </summary>
		void OnReconectSuc() {
			//如果不在游戏中，中途退出游戏
			if (PlayerPrefs.GetInt("roomID") != 0) {
				Debuger.LogError(LOGID.DlgFightMain, "不在游戏中，中途退出游戏 退出游戏房间");
				GameNetManager.singleton.LeaveRoom(PvpSyncManager.singleton.MyID, PlayerPrefs.GetInt("roomID"));

			}
		}

		/// <summary>
		/// Ignored while the match-start overlay is waiting. Otherwise GoToMain leaves the room and
		/// OnShow redraws the dialog as if freshly opened.
		/// </summary>
		void OnReconectFail() {
			if (isInLoading) return;

			GoToMain();
			OnShow();
		}

		/// <summary>
		/// Ticks only while remainTime is non-negative. Inside FixedUpdate, Unity's Time.deltaTime
		/// returns the fixed step, so about one second of fixed steps passes between
		/// OnSecondElapsed calls.
		/// </summary>
		public override void FixedUpdate() {
			if (remainTime >= 0) {
				time -= Time.deltaTime;

				if (time <= 0) {
					OnSecondElapsed();
					time = 1f;
				}
			}
			base.FixedUpdate();
		}
		/// <summary>
		/// Re-checks the end-of-match notice whenever the dialog regains focus.
		/// </summary>
		public override void GetFocus() {
			base.GetFocus();
			InitInfo();
		}
		/// <summary>
		/// Consumes NotifyGameEnd by resetting it, so the end dialog opens at most once per notice,
		/// and only when no arena fight is still running in real-fight mode.
		/// </summary>
		public void InitInfo() {
			if (ArenaGameData.singleton.NotifyGameEnd) {
				ArenaGameData.singleton.NotifyGameEnd = false;
				if (!ArenaGameData.singleton.IsInArenaFight()) {
					Debuger.Log(LOGID.DlgFightMain, "结束了比赛");

					if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
						DlgRelayEnds.singleton.SetVisible(true);
					}
				}
			}
		}

		/// <summary>
		/// Runs once per second from FixedUpdate. It handles the remainTime timeout when the value
		/// is exactly zero, and otherwise updates the visible countdown for whichever mode is
		/// active.
		/// </summary>
		public void OnSecondElapsed() {
			// Checked on every tick regardless of remainTime: once the arena match has no time
			// left, the back-to-game button is withdrawn.
			if (ArenaGameData.singleton.RemainTime() <= 0 && rightButtonType == RightButton.BackGame) {
				rightButtonType = RightButton.Hide;
				UpdateRightDownButton();
				isInGame = false;
				FightingDataManager.instance.backGameTime = 0;
			}
			// The countdown has just expired. Dropping to -1 makes this branch run only once and
			// stops FixedUpdate ticking.
			if (remainTime == 0) {
				remainTime -= 1;
				if (isInLoading) {
					panel_FastJoinLoading.SetActive(false);
					isInLoading = false;

					if (GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_RealFight)) {
						Debuger.Log(LOGID.DlgFightMain, "调用匹配结果通知方法");
					}

				}
				else if (isInFastMatch) {
					MatchFail();
				}
				else {
					switch (rightButtonType) {
						// When the ready window runs out, ready is sent automatically through the
						// click handler. A new button object is passed because OnButtonBackGame
						// ignores its argument.
						case RightButton.Ready:
							OnButtonBackGame(new UILib.XUIButton());
							break;
						case RightButton.BackGame:
							rightButtonType = RightButton.Hide;
							UpdateRightDownButton();
							isInGame = false;
							FightingDataManager.instance.backGameTime = 0;
							break;
					}

				}
			}
			else {
				// While searching or loading, the overlay shows the whole seconds left and is kept
				// active.
				if (isInFastMatch || isInLoading) {
					uiBehaviour.m_TextFastJoinRemainTime.SetText(((int)remainTime).ToString());
					panel_FastJoinLoading.SetActive(true);

					JSData.inst.onSetupCloseBannerAd();
					Debuger.Log(LOGID.GG, "Banner广告---open---- 快速加入界面 关闭banner，下方展示Banner");
					if (isInFastMatch) {
						// The cancel button appears once 20 or fewer seconds remain. With a
						// quickMatchTime of 30, that is the eleventh tick.
						if (remainTime <= 20) {
							uiBehaviour.m_BtnCloseFastMatch.CachedGameObject.SetActive(true);
						}
						// The quick-match request is sent again on every tick of the search.
						GameNetManager.singleton.FastMatch();
					}


					remainTime -= 1;
				}
				else {
					// On the lobby panels, BackGame shows the match's remaining time and Ready
					// shows the auto-ready countdown; other states only count down.
					switch (rightButtonType) {
						case RightButton.BackGame:
							GameManager.singleton.RefreshGameTime(uiBehaviour.m_TextRightDownRemainTime, ArenaGameData.singleton.RemainTime());
							uiBehaviour.m_TextRightDownRemainTime.CachedTransform.parent.gameObject.SetActive(true);
							break;
						case RightButton.Ready:
							uiBehaviour.m_TextRightDownRemainTime.SetText(((int)remainTime).ToString());
							uiBehaviour.m_TextRightDownRemainTime.CachedTransform.parent.gameObject.SetActive(true);
							break;
					}
					remainTime -= 1;
				}



			}
		}

		/// <summary>
		/// Handles the server replies forwarded by FightingDataManager. Every reply first hides the
		/// common loading overlay. Ec 0 on 2001, 2004 or 2005 opens the room panel, Ec 10000 on
		/// 2007 returns to the main panel, and 2003 and 2006 are only logged.
		/// </summary>
		private void OnMatchRes(int msgID, int Ec) {
			DlgCommonLoading.singleton.SetVisible(false);
			switch (msgID) {
				case 2001:
					Debuger.Log(LOGID.DlgFightMain, "LW创建房间 ，msg：" + Ec);
					if (Ec == 0) {
						GoToRoom();
					}
					break;

				case 2003:
					Debuger.Log(LOGID.DlgFightMain, "LW 准备，Ec：" + Ec);
					break;

				case 2004:
					// A quick-match success also clears the search state and the overlay before
					// the room opens, so the countdown stops resending FastMatch.
					Debuger.Log(LOGID.DlgFightMain, "LW 快速匹配房间，Ec：" + Ec);
					if (Ec == 0) {
						isInFastMatch = false;
						panel_FastJoinLoading.SetActive(false);
						JSData.inst.onSetupShowBannerAd();
						Debuger.Log(LOGID.GG, "Banner广告---open---- 关闭快速加入界面，下方展示Banner");
						uiBehaviour.m_BtnCloseFastMatch.SetVisible(false);

						GoToRoom();
					}
					break;

				case 2005:
					Debuger.Log(LOGID.DlgFightMain, "LW 加入指定房间，Ec：" + Ec);
					if (Ec == 0) {
						GoToRoom();
					}
					break;
				case 2007:
					Debuger.Log(LOGID.DlgFightMain, "LW 退出房间，Ec：" + Ec);
					if (Ec == 10000) {
						// Already on the search panel, there is no room view to close.
						if (isInMainPanel) {
							Debuger.Log(LOGID.DlgFightMain, "LW 当前是寻找房间界面   不能关闭，Ec：" + Ec);
							break;
						}
						// The tip appears only while the dialog is visible, but the return to the
						// main panel happens either way.
						if (IsVisible())
						NotifyController.Instance.NotifyTip("当前房间已解散！", false);

						DlgCommonLoading.singleton.SetVisible(false);
						isReceiveMsg = true;
						GoToMain();
					}
					break;
				case 2006:
					Debuger.Log(LOGID.DlgFightMain, "LW 开始游戏，Ec：" + Ec);
					break;
			}
		}

		/// <summary>
		/// Starts or rejoins a real-fight match and always returns true. It is refused during a
		/// relay fight. With no arena fight running, it needs a connected network and opens the
		/// start overlay with a 30 second wait; otherwise it resets the arena data and reloads the
		/// level.
		/// </summary>
		private bool StartGame() {
			Debuger.Log(LOGID.DlgFightMain, "这个是我添加的真实比赛模式");
			if (RelayGameData.singleton.IsInRelayFight()) {
				AudioManager.singleton.PlayNegative();
				NotifyController.Instance.NotifyTip("Still_In_Relay");
				return true;
			}
			// Both the current and the last PvP mode are set before either branch, so the match
			// request below is sent with real-fight mode.
			GameManager.singleton.CurrentGameMode = EGameMode.eGameMode_RealFight;
			GameManager.singleton.LastPvpMode = EGameMode.eGameMode_RealFight;
			AudioManager.singleton.PlayPositive();
			if (!ArenaGameData.singleton.IsInArenaFight()) {

				// Without a connection, an OK dialog offering a reconnect is shown and nothing is
				// sent.
				if (NetworkMgr.Instance.NetState != netState.Connected) {
					NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", GameManager.singleton.TryReconnect, "WeakNetwork");

					return true;
				}
				ArenaGameData.singleton.Clear();
				AbsBehaviour<ServerField>.Instance.allUserInfo.Clear();
				GameNetManager.singleton.SendMatchTest(GameManager.singleton.CurrentGameMode);

				// The start list is cleared first, then refilled from the current room members.
				ClearStartListData();
				RefreshStartMembers();
				isInLoading = true;
				// Loading window: when it reaches zero, OnSecondElapsed hides the overlay and
				// clears isInLoading.
				remainTime = 30f;
				uiBehaviour.m_TextMatching.CachedGameObject.SetActive(false);
				uiBehaviour.m_ListStartPos.CachedTransform.parent.gameObject.SetActive(true);
				uiBehaviour.m_TextFastJoinTitle.SetText(GameManager.singleton.GetUniformString("text_global_loading"));
			}
			else {
				// Match still running: the cached user info and arena state are reset and the
				// level reloads to rejoin it.
				AbsBehaviour<ServerField>.Instance.allUserInfo.Clear();
				ArenaGameData.singleton.Reset();
				PvpSyncManager.singleton.ReloadLevel();
			}

			return true;
		}

		/// <summary>
		/// Ends a quick-match search that timed out, hides the overlay and the cancel button, and
		/// reports that no room was found.
		/// </summary>
		private void MatchFail() {
			isInFastMatch = false;
			panel_FastJoinLoading.SetActive(false);

			JSData.inst.onSetupShowBannerAd();
			Debuger.Log(LOGID.GG, "Banner广告---open---- 关闭快速加入界面，下方展示Banner");
			uiBehaviour.m_BtnCloseFastMatch.SetVisible(false);
			NotifyController.Instance.NotifyOKDlg("title_global_popTitle", "text_battle_noroom");
		}

		/// <summary>
		/// Shared handler for the bottom-right button, and the target of the ready auto-click. Like
		/// the other room buttons, it returns false and only notifies while login is in progress or
		/// not done.
		/// </summary>
		private bool OnButtonBackGame(IXUIObject iXUIButton) {
			if (GameNetManager.singleton.IsLoginning) {
				NotifyController.Instance.NotifyTip("正在登录中......");
				return false;
			}
			else if (!GameNetManager.singleton.IsLogin) {
				NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", ()=> { GameNetManager.singleton.ConnectToServerWithTips(); }, "WeakNetwork");
				return false;
			}

			switch (rightButtonType) {
				case RightButton.BackGame:
					Debuger.Log(LOGID.DlgFightMain, "OnButtonBackGame");
					// Rejoining needs at least 5 seconds of match time; with 4 left, only the
					// cannot-join tip shows.
					if (ArenaGameData.singleton.RemainTime() >= 5) {
						StartGame();
					}
					else {
						NotifyController.Instance.NotifyTip("text_battle_cantjoin");
					}
					break;
				case RightButton.Ready:
					Debuger.Log(LOGID.DlgFightMain, "OnButtonReady");
					// Stops the ready countdown first, so the timeout cannot click ready a second
					// time.
					HideRemainText();
					GameNetManager.singleton.Ready();
					break;
				case RightButton.Start:
					Debuger.Log(LOGID.DlgFightMain, "OnButtonStart");
					GameNetManager.singleton.StartGame();
					break;
			}
			return true;
		}

		/// <summary>
		/// Setting -1 stops FixedUpdate ticking, and the timer label's parent is hidden.
		/// </summary>
		private void HideRemainText() {

			remainTime = -1;
			uiBehaviour.m_TextRightDownRemainTime.CachedTransform.parent.gameObject.SetActive(false);
		}


		/// <summary>
		/// The owner must confirm in an OK/Cancel dialog, and GoToMain runs only on OK; other
		/// players leave at once.
		/// </summary>
		private void OnButtonBackMain() {
			Debuger.Log(LOGID.DlgFightMain, "OnButtonBackMain");
			if (isHomeOwner) {
				DlgOKCancel.singleton.Load();
				DlgOKCancel.singleton.SetTitle(GameManager.singleton.GetUniformString("title_global_popTitle"));
				DlgOKCancel.singleton.SetContent(GameManager.singleton.GetUniformString("text_battle_quit"));
				DlgOKCancel.singleton.SetOnBtnOKClick(() => {
					GoToMain();
				});
				DlgOKCancel.singleton.SetVisible(true);
			}
			else {
				GoToMain();
			}
		}

		/// <summary>
		/// Refused while logging in, offline, or while a match is running. The common loading
		/// overlay stays up until OnMatchRes hides it.
		/// </summary>
		private bool OnButtonCreateRoom(IXUIObject iXUIButton) {
			if (GameNetManager.singleton.IsLoginning) {
				NotifyController.Instance.NotifyTip("正在登录中......");
				return false;
			}
			else if (!GameNetManager.singleton.IsLogin) {
				NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", () => { GameNetManager.singleton.ConnectToServerWithTips(); }, "WeakNetwork");
				return false;
			}
			if (isInGame) {
				NotifyController.Instance.NotifyTip(GameManager.singleton.GetUniformString("text_battle_tips1"));
				return false;
			}
			Debuger.Log(LOGID.DlgFightMain, "OnButtonCreateRoom");
			GameNetManager.singleton.CreateRoom();
			DlgCommonLoading.singleton.SetVisible(true);


			return true;
		}

		/// <summary>
		/// Starts a quick-match search lasting quickMatchTime seconds. The overlay becomes active
		/// on the next countdown tick, not here, so it can appear up to a second later.
		/// </summary>
		private bool OnButtonFastJoinRoom(IXUIObject iXUIButton) {
			if (GameNetManager.singleton.IsLoginning) {
				NotifyController.Instance.NotifyTip("正在登录中......");
				return false;
			}
			else if (!GameNetManager.singleton.IsLogin) {
				NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", () => { GameNetManager.singleton.ConnectToServerWithTips(); }, "WeakNetwork");
				
				return false;
			}
			if (isInGame) {
				NotifyController.Instance.NotifyTip(GameManager.singleton.GetUniformString("text_battle_tips1"));
				return false;
			}
			// Reset so that the first member list for the new room starts the ready countdown
			// again.
			isInReadRemainTime = false;
			Debuger.Log(LOGID.DlgFightMain, "OnButtonFastJoinRoom");
			remainTime = FightingDataManager.instance.quickMatchTime;
			uiBehaviour.m_TextFastJoinTitle.SetText(GameManager.singleton.GetUniformString("title_battle_search"));

			uiBehaviour.m_TextMatching.CachedGameObject.SetActive(true);
			// The overlay shows the matching text instead of the start member list used by
			// StartGame.
			uiBehaviour.m_ListStartPos.CachedTransform.parent.gameObject.SetActive(false);
			GameNetManager.singleton.FastMatch();
			isInFastMatch = true;
			return true;
		}

		/// <summary>
		/// Opens the room-code dialog; on OK, the text is parsed as an integer room ID and a join
		/// is requested behind the loading overlay.
		/// </summary>
		private bool OnButtonJoinRoom(IXUIObject iXUIButton) {
			if (GameNetManager.singleton.IsLoginning) {
				NotifyController.Instance.NotifyTip("正在登录中......");
				return false;
			}
			else if (!GameNetManager.singleton.IsLogin) {
				NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", () => { GameNetManager.singleton.ConnectToServerWithTips(); }, "WeakNetwork");
				return false;
			}
			if (isInGame) {
				NotifyController.Instance.NotifyTip(GameManager.singleton.GetUniformString("text_battle_tips1"));
				return false;
			}
			isInReadRemainTime = false;
			Debuger.Log(LOGID.DlgFightMain, "OnButtonJoinRoom");

			DlgRedeemCode.singleton.Load();
			DlgRedeemCode.singleton.SetState(true);
			DlgRedeemCode.singleton.SetTitle(GameManager.singleton.GetUniformString("title_battle_join"));
			DlgRedeemCode.singleton.SetContent(GameManager.singleton.GetUniformString("text_battle_inputroom"));
			DlgRedeemCode.singleton.SetOnBtnOKClick((roomID) => {
				DlgCommonLoading.singleton.SetVisible(true);
				GameNetManager.singleton.JoinRoom(int.Parse(roomID));
			});
			DlgRedeemCode.singleton.SetVisible(true);
			return true;
		}

		/// <summary>
		/// Locks input, plays the negative sound, then after a 0.5 second "UIExit" timer hides the
		/// dialog. It returns to the previous panel if opened from CP, and opens the main menu
		/// panel otherwise. Input is re-enabled inside the timer in both branches.
		/// </summary>
		void CloseWin() {

			UIInputController.Instance.inputEnabled = false;
			AudioManager.singleton.PlayNegative();
			TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, () => {
				this.SetVisible(false);
				if (isOpenFromCP) {

					isOpenFromCP = false;

					GuiPanelManager.Instance.BackToPreviousPanel();

					UIInputController.Instance.inputEnabled = true;
				}
				else {
					GuiPanelManager.Instance.OpenPanel("Main Menu Controller Panel", null);

					UIInputController.Instance.inputEnabled = true;
				}
			});
		}

		private void OnButtonBack() {
			Debuger.Log(LOGID.DlgFightMain, "OnButtonBack");
			CloseWin();


		}

		/// <summary>
		/// Shows the room panel. isInMainPanel is cleared first because the title and button
		/// drawing read it; the back button then leads to OnButtonBackMain instead of closing the
		/// dialog.
		/// </summary>
		private void GoToRoom() {
			isInMainPanel = false;
			UpdateTitle();
			UpdateRightDownButton();
			panel_CenterMain.SetActive(false);
			panel_CenterRoom.SetActive(true);

			uiBehaviour.m_BtnLeftDown.CachedGameObject.GetComponent<Button>().onClick.RemoveAllListeners();
			uiBehaviour.m_BtnLeftDown.CachedGameObject.GetComponent<Button>().onClick.AddListener(OnButtonBackMain);
		}

		/// <summary>
		/// Always sends a leave request for the room ID held in FightingDataManager. It restores
		/// the search panel and back handler, stops the countdown and resets the button to
		/// BackGame; UpdateRightDownButton then turns that into Hide when backGameTime is zero or
		/// below.
		/// </summary>
		private void GoToMain() {
			isInMainPanel = true;
			GameNetManager.singleton.LeaveRoom(PvpSyncManager.singleton.MyID, FightingDataManager.instance.roomID);
			Debuger.LogError(LOGID.DlgFightMain, "返回到主界面了， 退出游戏房间");
			uiBehaviour.m_TextTitle.SetText(GameManager.singleton.GetUniformString("text_main_battle"));
			panel_CenterRoom.SetActive(false);
			panel_CenterMain.SetActive(true);
			uiBehaviour.m_BtnLeftDown.CachedGameObject.GetComponent<Button>().onClick.RemoveAllListeners();
			uiBehaviour.m_BtnLeftDown.CachedGameObject.GetComponent<Button>().onClick.AddListener(OnButtonBack);

			HideRemainText();
			rightButtonType = RightButton.BackGame;
			UpdateRightDownButton();
			UpdateTitle();
		}


		/// <summary>
		/// The main panel shows the battle title; the room panel shows the room label followed by
		/// ":" and the current room ID.
		/// </summary>
		private void UpdateTitle() {
			if (isInMainPanel) {
				uiBehaviour.m_TextTitle.SetText(GameManager.singleton.GetUniformString("text_main_battle"));
			}
			else {
				uiBehaviour.m_TextTitle.SetText(GameManager.singleton.GetUniformString("battle_room_name") + ":" + FightingDataManager.instance.roomID);
			}
		}

		private void UpdateRoom() {
		}

		/// <summary>
		/// Draws the button for rightButtonType. BackGame and Hide draw only on the main panel, and
		/// Ready and Start only on the room panel, so a state for the other panel leaves the
		/// widgets unchanged. BackGame with no match time left switches the state to Hide and
		/// redraws once; the Hide case does not recurse.
		/// </summary>
		private void UpdateRightDownButton() {
			switch (rightButtonType) {
				case RightButton.BackGame:
					if (isInMainPanel) {

						uiBehaviour.m_BtnPlayGame.CachedTransform.parent.parent.gameObject.SetActive(true);
						Debuger.LogError(LOGID.DlgFightMain, "LW  BackGame");
						uiBehaviour.m_TextRightDownButton.CachedGameObject.SetActive(false);
						uiBehaviour.m_SpriteBackGame.CachedGameObject.SetActive(true);
						uiBehaviour.m_BtnPlayGame.CachedGameObject.SetActive(false);
						uiBehaviour.m_BtnRightDown.CachedGameObject.GetComponent<Button>().interactable = true;
						if (FightingDataManager.instance.backGameTime <= 0) {
							rightButtonType = RightButton.Hide;
							UpdateRightDownButton();
						}
					}


					break;
				// Hides the whole button group and the timer label.
				case RightButton.Hide:
					if (isInMainPanel) {
						uiBehaviour.m_BtnPlayGame.CachedTransform.parent.parent.gameObject.SetActive(true);
						Debuger.LogError(LOGID.DlgFightMain, "LW  Hide");
						uiBehaviour.m_BtnPlayGame.CachedTransform.parent.parent.gameObject.SetActive(false);
						uiBehaviour.m_TextRightDownRemainTime.CachedTransform.parent.gameObject.SetActive(false);
					}

					break;
				case RightButton.Ready:
					if (!isInMainPanel) {
						uiBehaviour.m_BtnPlayGame.CachedTransform.parent.parent.gameObject.SetActive(true);
						Debuger.LogError(LOGID.DlgFightMain, "LW  Ready");
						uiBehaviour.m_TextRightDownButton.CachedGameObject.SetActive(true);
						uiBehaviour.m_SpriteBackGame.CachedGameObject.SetActive(false);
						uiBehaviour.m_BtnPlayGame.CachedGameObject.SetActive(false);
						uiBehaviour.m_TextRightDownButton.SetText(GameManager.singleton.GetUniformString("text_battle_ready1"));
					}
					break;
				case RightButton.Start:
					if (!isInMainPanel) {
						uiBehaviour.m_BtnPlayGame.CachedTransform.parent.parent.gameObject.SetActive(true);
						uiBehaviour.m_TextRightDownButton.CachedGameObject.SetActive(false);
						uiBehaviour.m_SpriteBackGame.CachedGameObject.SetActive(false);
						uiBehaviour.m_BtnPlayGame.CachedGameObject.SetActive(true);

						Debuger.LogError(LOGID.DlgFightMain, "LW  start");
						// Greying is visual only. RefreshMembers sets the button's interactable
						// flag from the same isAllReady value.
						if (!isAllReady) {
							uiBehaviour.m_BtnPlayGame.Color = Color.gray;
							uiBehaviour.m_BtnPlayGame.CachedTransform.GetChild(0).gameObject.SetActive(false);
							uiBehaviour.m_BtnPlayGame.CachedTransform.Find("sefe").GetChild(0).gameObject.SetActive(false);
							uiBehaviour.m_BtnPlayGame.CachedTransform.Find("sefe").GetComponent<Image>().color = Color.gray;
						}
						else {
							uiBehaviour.m_BtnPlayGame.Color = Color.white;
							uiBehaviour.m_BtnPlayGame.CachedTransform.GetChild(0).gameObject.SetActive(true);
							uiBehaviour.m_BtnPlayGame.CachedTransform.Find("sefe").GetChild(0).gameObject.SetActive(true);
							uiBehaviour.m_BtnPlayGame.CachedTransform.Find("sefe").GetComponent<Image>().color = Color.white;
						}

					}
					break;
			}
		}

		/// <summary>
		/// Runs when the member list updates. It clears the grid, then lets the first member's
		/// DissRoom and Start flags act for the whole room. Otherwise it recomputes the owner and
		/// readiness, fills each slot by Position, and derives the button state from the local
		/// player's row before drawing it.
		/// </summary>
		private void RefreshMembers() {

			DlgCommonLoading.singleton.SetVisible(false);

			isReceiveMsg = true;
			UpdateTitle();
			ClearListData();

			var roomMembers = FightingDataManager.instance.roomMembers;
			if (roomMembers.Count > 0) {
				// Only element 0 is checked for the dissolve and start flags. A dissolved room
				// returns the owner directly, while others must acknowledge the kicked dialog
				// first.
				if (roomMembers[0].DissRoom) {
					if (isHomeOwner) {
						GoToMain();
					}
					else {
						NotifyController.Instance.NotifyOKDlg("title_global_popTitle", "text_battle_kicked", () => { GoToMain(); });
					}
					return;
				}

				if (roomMembers[0].Start) {
					StartGame();
					return;
				}

				// A member who has not left and is not ready makes isAllReady false. So do one or
				// zero ready members: ready A and B gives true, while ready A alone, or A and B
				// ready with C not ready, gives false.
				isAllReady = true;
				int readyOtherCount = 0;
				List<RoomMemberCreate> memberList = roomMembers;
				for (int i = 0; i < memberList.Count; i++) {
					// Ownership comes from the last member flagged HomeOwner in the list.
					if (memberList[i].HomeOwner) {
						if (memberList[i].Id == PvpSyncManager.singleton.MyID) {
							isHomeOwner = true;
						}
						else {
							isHomeOwner = false;
						}
					}

					if (!memberList[i].Ready && !memberList[i].GoutRoom) {
						Debuger.LogError(LOGID.DlgFightMain, "玩家xxx没有准备："+ memberList[i].Name);
						isAllReady = false;
					}

					if (memberList[i].Ready && !memberList[i].GoutRoom) {
						readyOtherCount++;
					}
				}

				if (readyOtherCount <= 1)
					isAllReady = false;

				Debuger.Log(LOGID.DlgFightMain, "房间成员变动 刷新列表！！！");

				for (int i = 0; i < roomMembers.Count; i++) {
					RoomMemberCreate realTimeBuffUpdate = roomMembers[i];
					// Position is 1-based: Position 1 fills grid item 0.
					int realGridIndex = (int)realTimeBuffUpdate.Position - 1;
					// Members who left get no slot. If the local player left, the stored room ID
					// is cleared. When already on the main panel, the whole loop ends here;
					// otherwise a kicked dialog leads to GoToMain.
					if (realTimeBuffUpdate.GoutRoom) {
						if (realTimeBuffUpdate.Id == PvpSyncManager.singleton.MyID) {
						    PlayerPrefs.SetInt("roomID", 0);
							if (isInMainPanel) break;
							NotifyController.Instance.NotifyOKDlg("title_global_popTitle", "text_battle_kicked", () => { GoToMain(); });

						}
					}
					else {

						IXUIListItem gridItem = uiBehaviour.m_ListMatchPos.GetItemByIndex(realGridIndex);
						IXUISprite spriteHead = gridItem.GetUIObject("SpriteMatchItem/SpriteHeadIcon") as IXUISprite;
						DataItem data = DataItemManager.Instance.GetDataByItemId((int)realTimeBuffUpdate.Avatar);
						if (data == null) {
							Logger.LogError("can find avatar item with key " + realTimeBuffUpdate.Avatar);
						}
						Sprite icon = data != null ? GameManager.singleton.LoadSprite(data.Icon) : null;
						if (data != null) spriteHead.SetSprite(icon);
						spriteHead.SetVisible(true);
                        // With TapIndicator on, each drawn head icon plays the AudioSource under
                        // it.
                        if (SaveManager.Instance.TapIndicator)
                        {
                            var temp = spriteHead.CachedTransform.GetComponentInChildren<AudioSource>();
                            temp.Play();
                        }

						IXUISprite spriteFlag = gridItem.GetUIObject("SpriteMatchItem/Ready") as IXUISprite;
						if (realTimeBuffUpdate.Ready) {
							spriteFlag.SetVisible(true);
						}
						else {
							spriteFlag.SetVisible(false);
						}
						IXUIButton btnKick = gridItem.GetUIObject("SpriteMatchItem/BtnKick") as IXUIButton;
						// The member ID is stored in the button's Tip, and the handler reads it
						// back from the sender as a ulong to request that member's removal.
						if (isHomeOwner) {
							btnKick.Tip = "" + realTimeBuffUpdate.Id;
							btnKick.RegisterClickEventHandler((IXUIObject IXUIButton) => {
								DlgOKCancel.singleton.Load();
								DlgOKCancel.singleton.SetTitle(GameManager.singleton.GetUniformString("title_global_popTitle"));
								DlgOKCancel.singleton.SetContent(GameManager.singleton.GetUniformString("text_battle_kick"));
								DlgOKCancel.singleton.SetOnBtnOKClick(() => {
									GameNetManager.singleton.LeaveRoom(ulong.Parse(IXUIButton.Tip), FightingDataManager.instance.roomID);
									Debuger.LogError(LOGID.DlgFightMain, "被房主请出房间了， 退出游戏房间");
								});
								DlgOKCancel.singleton.SetVisible(true);
								return true;
							});
							btnKick.BindClickHandler();
							btnKick.SetVisible(true);
						}

						IXUILabel labelUserName = gridItem.GetUIObject("SpriteName/LabelName") as IXUILabel;
						if (labelUserName != null) {
							labelUserName.SetText(StringTruncat(realTimeBuffUpdate.Name, 15, "......"));
						}
						IXUISprite spriteLegue = gridItem.GetUIObject("SpriteLeague") as IXUISprite;
						spriteLegue.SetVisible(true);
						IXUISprite spriteGlue = gridItem.GetUIObject("SpriteLeague/LeagueIcon") as IXUISprite;
						if (spriteGlue != null) {
							DataPvp_rank currentLeague = DataPvp_rankManager.Instance.GetDataByRankId((int)realTimeBuffUpdate.Rank);
							icon = GameManager.singleton.LoadSprite(currentLeague.Icon);
							spriteGlue.SetSprite(icon);

							IXUIList listStars = gridItem.GetUIObject("SpriteLeague/ListStars") as IXUIList;
							if (listStars != null) {
								InitStars(currentLeague, listStars);
							}

						}


						IXUISprite spriteMatchItem = gridItem.GetUIObject("SpriteMatchItem") as IXUISprite;
						spriteMatchItem.Alpha = 1;
						IXUISprite spriteName = gridItem.GetUIObject("SpriteName") as IXUISprite;
						spriteName.Alpha = 1;
						// The local player's row is highlighted and its kick button hidden. The
						// owner gets Start, enabled only when all are ready. A guest gets Ready,
						// disabled once ready; while not ready, the readyTime countdown starts
						// once per room.
						if (realTimeBuffUpdate.Id == PvpSyncManager.singleton.MyID) {
							btnKick.SetVisible(false);
							labelUserName.Color = RelayGameData.selfGreen;
							IXUISprite spriteHeaderSelf = gridItem.GetUIObject("SpriteMatchItem/SpriteHeadSelf") as IXUISprite;
							spriteHeaderSelf.SetVisible(true);
							if (isHomeOwner) {
								rightButtonType = RightButton.Start;
								if (isAllReady) {
									uiBehaviour.m_BtnRightDown.CachedGameObject.GetComponent<Button>().interactable = true;
								}
								else {
									uiBehaviour.m_BtnRightDown.CachedGameObject.GetComponent<Button>().interactable = false;
								}
							}
							else {
								rightButtonType = RightButton.Ready;
								if (realTimeBuffUpdate.Ready) {
									uiBehaviour.m_BtnRightDown.CachedGameObject.GetComponent<Button>().interactable = false;
								}
								else {
									uiBehaviour.m_BtnRightDown.CachedGameObject.GetComponent<Button>().interactable = true;
									if (!isInReadRemainTime) {
										isInReadRemainTime = true;
										remainTime = FightingDataManager.instance.readyTime;
									}
								}

							}
						}
					}
				}

			}
			// Drawn after the loop so the button reflects the rightButtonType chosen from the
			// local player's row.
			UpdateRightDownButton();
		}

		/// <summary>
		/// Resets every slot of the room grid to empty: icons, flags and kick buttons hidden, name
		/// blank and white, and slot sprites at half alpha.
		/// </summary>
		private void ClearListData() {
			Debuger.Log(LOGID.DlgFightMain, "清空列表信息！！！ 有人员变动---");

			for (int i = 0; i < uiBehaviour.m_ListMatchPos.Count; i++) {
				IXUIListItem gridItem = uiBehaviour.m_ListMatchPos.GetItemByIndex(i);
				IXUISprite spriteHead = gridItem.GetUIObject("SpriteMatchItem/SpriteHeadIcon") as IXUISprite;
				IXUISprite spriteHeadSelf = gridItem.GetUIObject("SpriteMatchItem/SpriteHeadSelf") as IXUISprite;
				IXUISprite spriteMatchItem = gridItem.GetUIObject("SpriteMatchItem") as IXUISprite;
				IXUISprite spriteName = gridItem.GetUIObject("SpriteName") as IXUISprite;
				IXUISprite spriteLegue = gridItem.GetUIObject("SpriteLeague") as IXUISprite;
				IXUISprite spriteFlag = gridItem.GetUIObject("SpriteMatchItem/Ready") as IXUISprite;
				IXUIButton btnKick = gridItem.GetUIObject("SpriteMatchItem/BtnKick") as IXUIButton;
				IXUISprite spriteNationalFlag = gridItem.GetUIObject("SpriteMatchItem/SpriteNationalFlag/SpriteNationalFlagIcon") as IXUISprite;
				spriteNationalFlag.SetVisible(false);
				IXUILabel labelName = gridItem.GetUIObject("SpriteName/LabelName") as IXUILabel;
				if (labelName != null) {
					labelName.SetText(string.Empty);
					labelName.Color = Color.white;
				}

				spriteHead.SetVisible(false);
				spriteHeadSelf.SetVisible(false);
				spriteFlag.SetVisible(false);
				btnKick.SetVisible(false);

				spriteMatchItem.Color = Color.white;
				spriteLegue.SetVisible(false);

				spriteName.Alpha = .5f;
				spriteMatchItem.Alpha = .5f;
			}
		}


		/// <summary>
		/// Shows StarCount - 1 star slots and fills those whose index is below StarIndex. With
		/// StarCount 4 and StarIndex 2, slots 0 to 2 show, stars 0 and 1 are lit, and slot 3 is
		/// hidden. A null league leaves the list unchanged.
		/// </summary>
		private void InitStars(DataPvp_rank currentLeague, IXUIList starList) {
			if (currentLeague != null) {

				for (int i = 0; i < starList.Count; i++) {
					IXUIListItem gridItem = starList.GetItemByIndex(i);
					if (i < currentLeague.StarCount - 1) {
						gridItem.SetVisible(true);
						IXUISprite starItem = gridItem.GetUIObject("SpriteStar0") as IXUISprite;
						if (starItem != null) {
							if (i < currentLeague.StarIndex) {
								starItem.SetVisible(true);
							}
							else {
								starItem.SetVisible(false);
							}
						}
					}
					else {
						gridItem.SetVisible(false);
					}
				}
			}
		}

		/// <summary>
		/// Fills the start list shown on the loading overlay from the room members, by the same
		/// 1-based Position as the room grid, and activates only those slots. It has no readiness,
		/// kick or button logic.
		/// </summary>
		private void RefreshStartMembers() {
			List<RoomMemberCreate> roomMembers = FightingDataManager.instance.roomMembers;
			if (roomMembers.Count > 0) {

				if (0 < roomMembers.Count) {
					for (int i = 0; i < roomMembers.Count; i++) {
						RoomMemberCreate realTimeBuffUpdate = roomMembers[i];


						int realGridIndex = (int)realTimeBuffUpdate.Position - 1;

						IXUIListItem gridItem = uiBehaviour.m_ListStartPos.GetItemByIndex(realGridIndex);
						gridItem.CachedGameObject.SetActive(true);
						IXUISprite spriteHead = gridItem.GetUIObject("SpriteMatchItem/SpriteHeadIcon") as IXUISprite;
						DataItem data = DataItemManager.Instance.GetDataByItemId((int)realTimeBuffUpdate.Avatar);
						if (data == null) {
							Logger.LogError("can find avatar item with key " + realTimeBuffUpdate.Avatar);
						}
						Sprite icon = data != null ? GameManager.singleton.LoadSprite(data.Icon) : null;
						if (data != null) spriteHead.SetSprite(icon);
						spriteHead.SetVisible(true);

                        if (SaveManager.Instance.TapIndicator)
                        {
                            var temp = spriteHead.CachedTransform.GetComponentInChildren<AudioSource>();
                            temp.Play();
                        }

						IXUISprite spriteNationalFlag = gridItem.GetUIObject("SpriteMatchItem/SpriteNationalFlag/SpriteNationalFlagIcon") as IXUISprite;
						DataItem dataFlag = DataItemManager.Instance.GetDataByItemId((int)realTimeBuffUpdate.Flag);
						Sprite iconFlag;

						// When the member's flag item is missing, the icon falls back to the fixed
						// item ID 21029; when that is also missing, the sprite is left as it was.
						if (dataFlag != null) {
							iconFlag = GameManager.singleton.LoadSprite(dataFlag.Icon);
							if (null != iconFlag)
								spriteNationalFlag.SetSprite(iconFlag);
						}
						else {
							dataFlag = DataItemManager.Instance.GetDataByItemId(21029);
							if (dataFlag != null) {
								iconFlag = GameManager.singleton.LoadSprite(dataFlag.Icon);
								if (null != iconFlag)
									spriteNationalFlag.SetSprite(iconFlag);
							}
						}

						spriteNationalFlag.SetVisible(true);

						spriteNationalFlag.SetVisible(false);
						IXUILabel labelUserName = gridItem.GetUIObject("SpriteName/LabelName") as IXUILabel;
						if (labelUserName != null) {
							labelUserName.SetText(StringTruncat(realTimeBuffUpdate.Name, 15, "......"));
						}

						IXUISprite spriteLegue = gridItem.GetUIObject("SpriteLeague") as IXUISprite;
						spriteLegue.SetVisible(true);

						IXUISprite spriteGlue = gridItem.GetUIObject("SpriteLeague/LeagueIcon") as IXUISprite;
						if (spriteGlue != null) {
							DataPvp_rank currentLeague = DataPvp_rankManager.Instance.GetDataByRankId((int)realTimeBuffUpdate.Rank);
							icon = GameManager.singleton.LoadSprite(currentLeague.Icon);
							spriteGlue.SetSprite(icon);

							IXUIList listStars = gridItem.GetUIObject("SpriteLeague/ListStars") as IXUIList;
							if (listStars != null) {
								InitStars(currentLeague, listStars);
							}

						}


						IXUISprite spriteMatchItem = gridItem.GetUIObject("SpriteMatchItem") as IXUISprite;
						spriteMatchItem.Alpha = 1;
						IXUISprite spriteName = gridItem.GetUIObject("SpriteName") as IXUISprite;
						spriteName.Alpha = 1;
						if (realTimeBuffUpdate.Id == PvpSyncManager.singleton.MyID) {
							labelUserName.Color = RelayGameData.selfGreen;

							IXUISprite spriteHeaderSelf = gridItem.GetUIObject("SpriteMatchItem/SpriteHeadSelf") as IXUISprite;
							spriteHeaderSelf.SetVisible(true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Cuts oldStr to maxLength characters and appends endWith; shorter strings return
		/// unchanged. For example, a 20-character name with max 15 gives its first 15 characters
		/// plus "......". Null or empty input returns only endWith, because a null string
		/// concatenates as empty, and it does so before the maxLength check runs.
		/// </summary>
		public static string StringTruncat(string oldStr, int maxLength, string endWith) {
			if (string.IsNullOrEmpty(oldStr)) {
				return oldStr + endWith;
			}

			if (maxLength < 1)
				throw new Exception("返回的字符串长度必须大于[0] ");

			if (oldStr.Length > maxLength) {
				string newStr = oldStr.Substring(0, maxLength);
				if (string.IsNullOrEmpty(endWith)) {
					return newStr;
				}
				return newStr + endWith;
			}
			else {
				return oldStr;
			}
		}

		/// <summary>
		/// Deactivates and blanks every start-list slot; RefreshStartMembers then reactivates only
		/// the occupied ones.
		/// </summary>
		private void ClearStartListData() {
			for (int i = 0; i < uiBehaviour.m_ListStartPos.Count; i++) {
				IXUIListItem gridItem = uiBehaviour.m_ListStartPos.GetItemByIndex(i);
				gridItem.CachedGameObject.SetActive(false);

				IXUISprite spriteHead = gridItem.GetUIObject("SpriteMatchItem/SpriteHeadIcon") as IXUISprite;
				IXUISprite spriteHeadSelf = gridItem.GetUIObject("SpriteMatchItem/SpriteHeadSelf") as IXUISprite;
				IXUISprite spriteMatchItem = gridItem.GetUIObject("SpriteMatchItem") as IXUISprite;
				IXUISprite spriteName = gridItem.GetUIObject("SpriteName") as IXUISprite;
				IXUISprite spriteLegue = gridItem.GetUIObject("SpriteLeague") as IXUISprite;
				IXUISprite spriteNationalFlag = gridItem.GetUIObject("SpriteMatchItem/SpriteNationalFlag/SpriteNationalFlagIcon") as IXUISprite;
				spriteNationalFlag.SetVisible(false);
				IXUILabel labelName = gridItem.GetUIObject("SpriteName/LabelName") as IXUILabel;
				if (labelName != null) {
					labelName.SetText(string.Empty);
					labelName.Color = Color.white;
				}

				spriteHead.SetVisible(false);
				spriteHeadSelf.SetVisible(false);

				spriteMatchItem.Color = Color.white;
				spriteLegue.SetVisible(false);

				spriteName.Alpha = .5f;
				spriteMatchItem.Alpha = .5f;
			}
		}
	}
}
