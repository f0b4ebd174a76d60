/*
 * Drives the world map screen. Opening finds or spawns a WorldMapController, turns its camera on
 * and stops the GUI and popup cameras from clearing, so the map shows under the UI. Closing turns
 * the map camera off and sets those cameras back to SolidColor and Depth clearing. When the open
 * sequence ends, InitUI reads tutorial progress into flags that Play and Back use. Play loads the
 * selected level or shows a blocked popup, and scroll and drag events go straight to the map
 * controller.
 */
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using ALLETOR.GuiManager;
using UnityEngine.UI;
public class WorldMapPanel : ElvizoPanel {
	public WorldMapController worldMapPrefab;
	public WorldMapController worldMapInstance;
	/// <summary>
	/// Both cameras are found by name in Awake, so they must already be in the scene then, or Awake
	/// throws.
	/// </summary>
	private Camera guiCam;
	private Camera popupCam;
	/// <summary>
	/// Set by InitUI and cleared by CloseThis; isPveReEnter, backRelay and backArena only have an
	/// effect while it is true.
	/// </summary>
	private bool isInTutorial = false;
	private bool isPveReEnter = false;
	private bool backRelay = false;
	private bool backArena = false;
	protected override void Awake()
	{
		base.Awake();

		guiCam = GameObject.Find("2D Gui Camera").GetComponent<Camera>();
		popupCam = GameObject.Find("2D Popup Camera").GetComponent<Camera>();

		onPreWillClosedAction.AddListener(OnPreWillClosedAction);

        // 确保一开始地图界面就会加载 UIItemsWItheffect
        GameObject.Instantiate(Resources.Load("UI/UICommon/UIItemsWithEffect"), transform.Find("Root"));
    }
    
	private void OnPreWillClosedAction()
	{
	}

    protected internal override void OnOpened(Dictionary<object, object> messages = null)
	{
		// Reuses the current controller, or else one already in the scene, and instantiates the
		// prefab only when neither exists.
		if(worldMapInstance == null)
		{
			worldMapInstance = GameObject.FindObjectOfType<WorldMapController>();

			if(worldMapInstance == null)
				worldMapInstance = GameObject.Instantiate(worldMapPrefab);
		}

        base.audioListenerCamera = worldMapInstance.audioListenerTarget;
        base.OnOpened(messages);

		worldMapInstance.camera.enabled = true;
		// Nothing keeps the world map camera's image under the UI instead of wiping it.
		guiCam.clearFlags = CameraClearFlags.Nothing;
		popupCam.clearFlags = CameraClearFlags.Nothing;

        worldMapInstance.SetWorldMapState(true);
		Shader.EnableKeyword("WORLD_MAP");
        PostRenderEffect.worldmapEffect.Refresh();

        onPreWillClosedAction.AddListener(OnPreWillClosed);
        onPostWillClosedAction.AddListener(OnPostWillClosed);

        if (UnityGameEntry.Instance.IsAutoTest)
        {
            // Invoke looks the method up by its name string, so AutoTest must keep that name.
            Invoke("AutoTest", 5f);
        }
    }

    private void OnPostWillClosed() {
        worldMapInstance.camera.enabled = false;
        guiCam.clearFlags = CameraClearFlags.SolidColor;
        popupCam.clearFlags = CameraClearFlags.Depth;
        worldMapInstance.SetWorldMapState(false);
    }

    private void OnPreWillClosed() {
    }

	protected internal override void OnWillClosed(string id) {
		base.OnWillClosed(id);
	}

	protected override IEnumerator OpenThis()
	{
		yield return base.OpenThis();

        yield return 2;

		// InitUI waits until the base open sequence and one more yield step have finished.
		InitUI();
	}

	protected override IEnumerator CloseThis()
	{
		// The tutorial mask is hidden before the base close runs.
		if(isInTutorial)
		{
			isInTutorial = false;
			DlgTutorialMask.singleton.SetVisible(false);
		}

		yield return base.CloseThis();
	}

	private void InitUI()
	{
		// The flags are reset on each call, so values from an earlier opening don't carry over.
		backRelay = false;
		backArena = false;
		isPveReEnter = false;

		// The checks run in order and the first match wins. Only step (3,0) sets isPveReEnter and
		// only (4,0) sets backRelay. Only the last branch sets backArena, and it also needs no
		// relay fight and tutorial 5 completed.
		if(Singleton<XTutorialManager>.singleton.CheckTutorialFight(4))
		{
			isInTutorial = true;
		}
		else if(Singleton<XTutorialManager>.singleton.CheckTutorialStep(2, 0))
		{
			isInTutorial = true;
		}
		else if(Singleton<XTutorialManager>.singleton.CheckTutorialStep(3, 0))
		{
			isInTutorial = true;
			isPveReEnter = true;
		}
		else if(Singleton<XTutorialManager>.singleton.CheckTutorialStep(4, 0))
		{
			isInTutorial = true;
			backRelay = true;
		}
		else if(!Singleton<RelayGameData>.singleton.IsInRelayFight() && SaveManager.Instance.IsTutorialCompleted(5) && Singleton<XTutorialManager>.singleton.CheckTutorialStep(20, 0))
		{
			isInTutorial = true;
			backArena = true;
		}

		Debuger.Log(LOGID.Old, SaveManager.Instance.equipIndexTime+ "执行的引导ID");

        // When equipIndexTime is 123, the equip tutorial step is set with 128 and 123.
        if (SaveManager.Instance.equipIndexTime == 123) {
					Debuger.Log(LOGID.Old, "123");
            		DlgTutorialMask.singleton.setTutorialStep_Equip (128, 123);
        }
	}

	public void RefreshTutorial()
	{
		// Recomputes the tutorial flags and refreshes the world map post effect without reopening
		// the panel.
		InitUI();
		PostRenderEffect.worldmapEffect.Refresh();
	}

	private void EnableTutorial(bool enable)
	{
		// Only logs; nothing is shown or hidden.
		Logger.Log("show tutorial level particles " + enable);
	}

	public void DisablePlatforms()
	{
		// Goes through the type-level flag, so it applies to every platform and not just one.
		PlatformCoin.interactable = false;
	}

	public void OpenCharacters()
	{
		AudioManager.singleton.PlayNetural();

		GuiPanelManager.Instance.OpenPanel("PelviVelPanel",PelviVelPanelData.New().Post( () => {DlgBase<DlgCharacters,DlgCharactersBehaviour>.singleton.EnableBack();}).ToDictionary());
        DlgBase<DlgCharacters,DlgCharactersBehaviour>.singleton.OpenDlgFromCP();
		
        DisablePlatforms();
    }

	public void Play()
	{
		// Uses the platform the blob stands on now, picked by blobIndex.
		int levelNum = worldMapInstance.platforms[worldMapInstance.blobIndex].levelNumber;
		int packNum = worldMapInstance.platforms[worldMapInstance.blobIndex].levelPackNumber;

        bool b = SaveManager.Instance.IsUnlockBlockerConditionCompleted(packNum, levelNum);

		WorldMapController.UnlockBlockerCondition con = worldMapInstance.unlockBlockers.Find(ub => ub.levelNumber == levelNum && ub.packNumber == packNum);
        
		// A level is playable when its blocker condition is saved as completed or when no blocker
		// exists for it. For example, pack 2, level 5 with no matching unlockBlockers entry loads
		// even when b is false.
		if (b || con == null)
		{
			worldMapInstance.ClearSubscription();
			worldMapInstance.platforms[worldMapInstance.blobIndex].LoadLevel();
			SaveDataManager.singleton.PVESave.currentStageIndex = worldMapInstance.platforms[worldMapInstance.blobIndex].stageIndex;

			AudioManager.singleton.PlayPositive();

			if(isInTutorial && isPveReEnter)
			{
				// Playing a level during the re-enter tutorial step marks tutorial 3 as completed.
				SaveManager.Instance.RegisterTutorialCompleted(3, true);
			}
		}
		else
		{
			Debuger.Log(LOGID.Old, "ddddddddd李四");
			// The popup's message comes from the map's current locking result.
			string reason = worldMapInstance.locking.ret.why;

			GuiPanelManager.Instance.OpenPopup("GenericPopup", GenericMessageData.New()
			.Message(reason)
			.Header("THE ROAD IS BLOCKED")
			.Okay()
			.Closeable().ToDictionary());

			AudioManager.singleton.PlayNegative();
		}
	}

	public void OnScroll(BaseEventData d)
	{
		// These handlers need worldMapInstance, which is set only once OnOpened has run.
		worldMapInstance.OnScroll (d);
	}

	public void OnEndDrag(BaseEventData d)
	{
		worldMapInstance.OnEndDrag (d);
	}

	public void OnBeginDrag(BaseEventData d)
	{
		worldMapInstance.OnBeginDrag (d);
	}

	public void Back()
	{
        // Set on every back press, in a tutorial or not.
        MainMenuControllerPanel.isBackFromSelectLevel = true;
        if (isInTutorial)
		{
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["Current_PVE_Level"] = SaveManager.Instance.GetUnlockedLevelIndex().ToString();
            // The event is sent only in the relay and arena tutorial states; other tutorial states
            // send nothing.
            if(backRelay)
			{
                Singleton<GameManager>.singleton.ToggleUMengOnceEvent("tutorial_lg_mapBack", param);
            }
			else if(backArena)
			{
                Singleton<GameManager>.singleton.ToggleUMengOnceEvent("tutorial_arena_mapBack", param);
			}
		}

		AudioManager.singleton.PlayNegative();
    }

    private void AutoTest() 
    {
        worldMapInstance.ClearSubscription();
        // Platform 40 is fixed here, so the map needs at least 41 platforms.
        worldMapInstance.platforms[40].LoadLevel();
        SaveDataManager.singleton.PVESave.currentStageIndex = worldMapInstance.platforms[40].stageIndex;
        AudioManager.singleton.PlayPositive();
    }
}
