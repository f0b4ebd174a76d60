/*
 * Drives the in-game GUI from the game controller's events. Once level data is set, it wires the
 * panels and popups so that game input is switched off while they animate or stay open, and back
 * on afterwards. On game end it routes the outcome. PVP mode is ignored. Tutorial sections are
 * logged and either advance with a restart or show a retry popup. Normal stages revive, fire
 * on-death spells or open the result panel. A blanket animation covers the screen until the game
 * is initialized, and again when the game ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client.GameMain;
using UnityEngine;
using UnityEngine.UI;
using Common;
using SmartLocalization;
using ALLETOR.GuiManager;

public class IngameGuiManager : GuiPanelManager {

	/// <summary>
	/// Full-screen cover: it is activated in Awake, lifted with the GameInitialized trigger and
	/// shown again with GameEnded.
	/// </summary>
	public Animator blanketAnimator;
	/// <summary>
	/// Set for daily challenges. Start reads it, so it only has an effect if level data was set
	/// before Start runs.
	/// </summary>
	public bool needBlanketForMoar = false;

	protected override void Awake () {
		base.Awake();
		GameController.Instance.onLevelDataSetEvent += onLevelDataSetEvent;

		// The tutorial popup is wired in every mode. The in-game panel and the generic popup are
		// wired in onLevelDataSetEvent, and only outside the tutorial.
		AddGameInputControllerPopups<TutorialPopup> ("TutorialPopup");

		blanketAnimator.gameObject.SetActive (true);
		// This is a global setting, and nothing here resets it when the scene is left.
		Application.targetFrameRate = 30;
	}

	private void onLevelDataSetEvent()
	{
		if (!GameController.Instance.IsTutorial)
		{
			AddGameInputControllerPanels <IngameGuiPanel> ("Ingame/Ingame Panel");

			AddGameInputControllerPopups<GenericMessagePopup> ("GenericPopup");
		}
		if (GameController.Instance.IsDailyChallenge) { needBlanketForMoar = true; }
	}

	protected override void Start () {
		base.Start();
		// Normally the blanket lifts as soon as the initially open panel starts opening. For daily
		// challenges it waits for the controller's onInitialized event instead.
		if (!needBlanketForMoar) {
			((GuiAnimatorControlledByPanel)GetLoadedPanelWithId(initiallyOpen.id).panel).onPreOpenedAction.AddListener(() => { blanketAnimator.SetTrigger("GameInitialized"); });
		} else {
			GameController.Instance.onInitialized += () => { blanketAnimator.SetTrigger("GameInitialized"); };
		}
		GameController.Instance.onGameEnded += OnGameEnded;
		GameController.Instance.onGameWillRestart += OnGameWillRestart;
	}

	public void BlanketGameEnded ()
	{
		blanketAnimator.gameObject.SetActive (true);
		blanketAnimator.SetTrigger ("GameEnded");
	}

	private IEnumerator SetEnableGameInputIEnumerator ()
	{
		// After a restart, input returns at once. On a first start it comes back 0.5 seconds
		// later.
		yield return new WaitForSeconds (GameController.Instance.IsRestarted ? 0f : 0.5f);

		// Rechecks the controller, because frames pass between scheduling this and enabling input.
		if (GameController.Instance != null) GameController.Instance.inputController.inputEnaled = true;
	}

	private void SetEnableGameInput ()
	{
		StartCoroutine (SetEnableGameInputIEnumerator ());
	}

	private void SetDisableGameInput ()
	{
		if (GameController.Instance != null) GameController.Instance.inputController.inputEnaled = false;
	}

	/// <summary>
	/// A panel disables input when it starts opening or closing, and enables it once opening has
	/// finished. As a result, input is on while the panel is shown and off while it animates.
	/// </summary>
	private void AddGameInputControllerPanels<PanelType> (string id) where PanelType : ElvizoPanel
	{
		((GuiAnimatorControlledByPanel)((PanelType)GetLoadedPanelWithId(id).panel)).onPreOpenedAction.AddListener (SetDisableGameInput);
		((GuiAnimatorControlledByPanel)((PanelType)GetLoadedPanelWithId(id).panel)).onPreWillClosedAction.AddListener (SetDisableGameInput);
		((GuiAnimatorControlledByPanel)((PanelType)GetLoadedPanelWithId(id).panel)).onPostOpenedAction.AddListener (SetEnableGameInput);
	}

	/// <summary>
	/// A popup disables input from the start of opening until its close callback runs, so play
	/// stays frozen for as long as the popup is up.
	/// </summary>
	private void AddGameInputControllerPopups<PopupType> (string id) where PopupType : ElvizoPanel
	{
		((GuiAnimatorControlledByPanel)((PopupType)GetLoadedPopupWithId(id).panel)).onPreOpenedAction.AddListener (SetDisableGameInput);
		((GuiAnimatorControlledByPanel)((PopupType)GetLoadedPopupWithId(id).panel)).onPostWillClosedAction.AddListener (SetEnableGameInput);
	}

	
	/// <summary>
	/// Reopening the in-game panel also re-enables input through its post-opened callback.
	/// </summary>
	private void OnGameWillRestart ()
	{
		GuiPanelManager.Instance.OpenPanel ("Ingame/Ingame Panel");
	}



	private void OnGameEnded (bool success)
	{
		if (GameManager.singleton.IsPVPMode() == true)
			return;
		// This tutorial branch always returns. Section 0 logs pass or fail, while sections 1 to 3
		// log an event only on a pass.
		if (GameController.Instance.IsTutorial) { 
			int section = GameController.Instance.tutorialController.tutorialSection;
			switch (section)
			{
                case 0:
                    Dictionary<string, string> data = new Dictionary<string, string>();
                    if (success){
                        data["Passed"] = "1";
                    }else{
                        data["Passed"] = "0";
                        }
					GameManager.singleton.ToggleUMengEventAppendCount("newIn_lv0_point1Arrive", data, true);
					break;
				case 1:
					if (success)
						GameManager.singleton.ToggleUMengCountEvent("newIn_lv0_point2Arrive", true);
					break;
				case 2:
					if (success)
						GameManager.singleton.ToggleUMengCountEvent("newIn_lv0_point3Arrive", true);
					break;
				case 3:
					if (success)
						GameManager.singleton.ToggleUMengCountEvent("newIn_lv0_trmnlArrive", true);
					break;
			}
			
			// A failure in section 0 gets its own message; every other section shows the
			// upper-cased retry text.
			if (!success) {
				
				if (GameController.Instance.tutorialController.tutorialSection == 0)
					TutorialSectionFailedAtCheckpoint (LanguageManager.Instance.GetTextValue ("Popup.Tutorial.YouDidn'tJumped5Times"));
				else 
					TutorialSectionFailedAtCheckpoint (LanguageManager.Instance.GetTextValue("Popup.Tutorial.TryAgain").ToUpper());
			} else {
				// Sections 0 to 2 advance by one, save the new section and restart a frame later.
				// For example, a pass in section 1 saves 2. Section 3 advances to 4 and opens the
				// completion popup without restarting.
				switch (GameController.Instance.tutorialController.tutorialSection) {
				case 0:
				case 2:
				case 1:
					GameController.Instance.tutorialController.tutorialSection++;
					SaveManager.Instance.SetTutorialSection (GameController.Instance.tutorialController.tutorialSection);
					StartCoroutine (RestartGameAfter ());
					break;
				case 3:
					//Complete tutorial
				
					GameController.Instance.tutorialController.tutorialSection++;
					GuiPanelManager.Instance.OpenPopup ("TutorialCompletePopup");

					break;
				}
			}
			return;
		}
        else if (GameController.Instance.IsNormalStage && !success && GameController.Instance.playStatsController.IsCheckpointAvaible())
		{
			// Normal-stage failure with a checkpoint available. Auto-revive calls OnDeath(true)
			// only. An on-death spell calls it and then opens the revive panel after 0.5 seconds.
			// Otherwise the revive panel opens directly.
			if(SpellsAndEffectsManager.instance.autoRevivable)
			{
				GameConditionController.singleton.OnDeath(true);
			}
			else if(SpellsAndEffectsManager.instance.hasSpellActOnDeath)
			{
				GameConditionController.singleton.OnDeath(true);
				TimerManager.Instance.AddDelayTimer("SpellOnDeathInPVE", 0.5f, () => {
					GuiPanelManager.Instance.OpenPanel("PVERevivePanel");
				});
			}
			else
			{
				GuiPanelManager.Instance.OpenPanel ("PVERevivePanel");
			}

		} else if (success) {
			ShowPVEResultPanel(true);
		} else {
			// The same spell checks apply to a failure without a checkpoint, but this path ends in
			// the failed result panel instead of the revive panel.
			if(SpellsAndEffectsManager.instance.autoRevivable)
			{
				GameConditionController.singleton.OnDeath(true);
			}
			else if(SpellsAndEffectsManager.instance.hasSpellActOnDeath)
			{
				GameConditionController.singleton.OnDeath(true);
				TimerManager.Instance.AddDelayTimer("SpellOnDeathInPVE", 0.5f, () => {
					ShowPVEResultPanel(false);
				});
			}
			else
			{
				ShowPVEResultPanel(false);
			}
		}
	}
	/// <summary>
	/// The outcome is passed to the panel in the data dictionary under the PVEResult key.
	/// </summary>
	public static void ShowPVEResultPanel(bool success)
	{
		Dictionary<object, object> data = new Dictionary<object, object>();
		data[PVEResultPanel.PVEResult] = success;
		GuiPanelManager.Instance.OpenPanel("PVEResultPanel", data);
	}
	private IEnumerator RestartGameAfter ()
	{
		// Defers the restart by one frame, so it runs outside the game-end event handler.
		yield return null;
		GameController.Instance.RestartGame (true);
	}


	/// <summary>
	/// Opens the tutorial popup in failure mode. Cancel logs a give-up event with the current
	/// section and returns to the main menu. OK logs a retry and restarts, passing false only for
	/// section 0.
	/// </summary>
	private void TutorialSectionFailedAtCheckpoint (string text)
	{
		Logger.Log ("Save Checkpoint, istutorial, nem sikerült!", Color.yellow);
		GuiPanelManager.Instance.OpenPopup ("TutorialPopup", new Dictionary<object, object> () {
			{ TutorialPopup.TUTORIAL_POPUP_TEXT, text },
			{ TutorialPopup.TUTORIAL_POPUP_ONCANCEL, (Action)(() => {
                    Dictionary<string, string> umeng_data = new Dictionary<string,string>();
                    umeng_data["FightTutorialSection"] = GameController.Instance.tutorialController.tutorialSection.ToString();
					GameManager.singleton.ToggleUMengEvent("newIn_lv0_failPop_giveUp", umeng_data, true);
					GameController.Instance.ReturnToMainMenu();
				}) },
			{ TutorialPopup.TUTORIAL_POPUP_ONOK, (Action)(() => {
                    Dictionary<string, string> umeng_data = new Dictionary<string,string>();
                    umeng_data["FightTutorialSection"] = GameController.Instance.tutorialController.tutorialSection.ToString();
					GameManager.singleton.ToggleUMengEvent("newIn_lv0_failPop_retry", umeng_data, true);
					if (GameController.Instance.tutorialController.tutorialSection == 0)
						GameController.Instance.RestartGame (false);
					else 
						GameController.Instance.RestartGame (true);
				}) },
			{ TutorialPopup.TUTORIAL_POPUP_SUCCESS, false }
		});
	}

	/// <summary>
	/// Opens the tutorial popup in success mode. OK advances and saves the section and then
	/// restarts; cancel returns to the main menu.
	/// </summary>
	private void TutorialSectionSuccededAtCheckpoint (string text)
	{
		Logger.Log ("Save Checkpoint, istutorial, sikerült", Color.yellow);
		GuiPanelManager.Instance.OpenPopup ("TutorialPopup", new Dictionary<object, object> () {
			{ TutorialPopup.TUTORIAL_POPUP_TEXT, text },
			{ TutorialPopup.TUTORIAL_POPUP_ONCANCEL, (Action)(() => {
                    GameController.Instance.ReturnToMainMenu();
				}) },
			{ TutorialPopup.TUTORIAL_POPUP_ONOK, (Action)(() => {
					GameController.Instance.tutorialController.tutorialSection++;
					SaveManager.Instance.SetTutorialSection (GameController.Instance.tutorialController.tutorialSection);
					Logger.Log ("tutorial section ++: " + GameController.Instance.tutorialController.tutorialSection);
					GameController.Instance.RestartGame (true);

				}) },
			{ TutorialPopup.TUTORIAL_POPUP_SUCCESS, true }
		});
	}
}
