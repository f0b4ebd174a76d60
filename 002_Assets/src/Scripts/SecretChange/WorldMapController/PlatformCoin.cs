/*
 * Drives one level platform on the world map. It shows the level's lock state and completion
 * percent, handles clicks, and loads the level. Each instance clones its renderer material in
 * Awake and registers itself in a static list, so selecting one coin can first deselect every
 * other. A click waits one frame and then does one of two things: for a locked coin it opens a
 * popup and blocks further clicks through the static interactable flag until the popup closes;
 * otherwise it highlights this coin, tells its controller and records the last played stage.
 * UpdateStatus reads save data to set the lock, the label and the animation, and it staggers
 * explosion delays through the static unlockIndex before raising the static OnBoom.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

using DG.Tweening;

using SmartLocalization;

using Client.GameMain;
using Common;

using ALLETOR.GuiManager;

public class PlatformCoin : MonoBehaviour
{
    ///////////////////////////////////////////
    public LockDestruct destructor;
    ///////////////////////////////////////////
    public Gradient grad;

    /// <summary>
    /// Registry of every live coin; Awake adds to it and OnDestroy removes from it, and the click
    /// path walks it to deselect all coins before selecting one.
    /// </summary>
    static private List<PlatformCoin>   allCoins = new List<PlatformCoin>();

    /// <summary>
    /// Shader property id shared by all coins; -1 means it has not been looked up yet, so only the
    /// first Awake calls PropertyToID.
    /// </summary>
    static private int colorId = -1;

    // Prevent pressing platform coin while destructing some platform
    public static bool interactable = true;
    ///////////////////////////////////////////
    private Material                    material;
    public Transform                    _DEBUG;
    public Color                        defaultColor;
    public Color                        selectedColor;
    public Color                        lockedColor;
    public GameObject                   selectedGlow;
    /// <summary>
    /// Indexed by levelPackNumber in Deselect, so it needs at least one entry per level pack or
    /// Deselect throws.
    /// </summary>
    public Color[]                      themeDefaultColors;

    public TextMesh                     levelIndexText;
    
    public TextMesh                     percentText;

    public GameObject                   lockObject;
    public GameObject                   tutorialHintObj;

    public SphereCollider               collider;

    /// <summary>
    /// Set by UpdateStatus from save data; a locked coin opens a popup on click instead of being
    /// selected.
    /// </summary>
    public bool                         locked = false;

    public string                       levelResource;
    public int                          levelPackNumber;
    public int                          levelNumber;

    public WorldMapController           controller;

    /// <summary>
    /// World position of the percent label's parent, captured by the controller right after placing
    /// the coin; Deselect resets the label to it, so the selection offset is never added twice.
    /// </summary>
    public Vector3                      originalPos;

    ///////////////////////////////

    public bool                         selected;

    public int                          stageIndex;

    ///////////////////////////////

    public void OnMouseUpAsButton()
    {
        //这里执行点击的操作
        Debuger.Log(LOGID.Old, "点击了开始按钮");

        // A click that lands while the selected UI object is named "PlayButton" is dropped, so
        // pressing play does not also reselect this coin; any other UI hit still falls through to
        // selection.
        if (EventSystem.current.IsPointerOverGameObject()) // is the touch on the GUI
        {
            if (EventSystem.current.currentSelectedGameObject != null) // is there a GUI element
            {
                Debuger.Log(LOGID.Old, EventSystem.current.currentSelectedGameObject.name);
                //// so you are touching the GUI
                if (EventSystem.current.currentSelectedGameObject.name == "PlayButton")
                {
                    Debuger.Log(LOGID.Old, "点击了开始按钮！！！！");
                    return;
                }
            }
        }
        StartCoroutine(ClickNextFrame());
    }

    public void SelectLevel()
    {
        StartCoroutine(ClickNextFrame());
    }

    private void OnPopupClose()
    {
        interactable = true;
    }

    /// <summary>
    /// Runs one frame after the click and exits if interactable is false. For a locked coin it
    /// clears interactable, and both the popup's OK action and its close action call OnPopupClose
    /// to set it back.
    /// </summary>
    private IEnumerator ClickNextFrame()
    {
        yield return null;

        if (interactable == false)
        {
            yield break;
        }

        if (locked)
        {
            interactable = false;

            Debuger.Log(LOGID.Old, "WMJ");

            var popupData = GenericMessageData.New()
                .Header(SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.LevelLocked").ToUpper())
                .Message(SmartLocalization.LanguageManager.Instance.GetTextValue("Popup.Generic.LevelLockedDescription"))
                .Okay(OnPopupClose).Closeable(OnPopupClose);

            GuiPanelManager.Instance.OpenPopup("GenericPopup", popupData.ToDictionary());

            yield break;
        }

        // Deselecting every coin, this one included, puts each label back at originalPos, so the
        // offset added below is applied exactly once.
        allCoins.ForEach(p =>
        {
            p.Deselect();
        });

        material.SetColor(colorId, selectedColor);
        selectedGlow.SetActive(true);
        selected = true;
        percentText.transform.parent.position += controller.offsetForPercent;
        // The controller reparents the player's ball onto this coin and records its index in the
        // platform list.
        controller.PlatformClicked(this);
        SaveManager.Instance.SetLastPlayedStage(levelPackNumber, levelNumber);
    }

    public void LoadLevel()
    {
        StartCoroutine(DelayedLoadLevel());
    }

    /// <summary>
    /// Builds the level data and starts the in-game scene. Pack 0 level 0 is loaded as a tutorial
    /// under the key "tutorialData", using the first resource of the first pack; any other coin
    /// passes a StageData under "stageData". A locked coin is only logged here, not stopped.
    /// </summary>
    private IEnumerator DelayedLoadLevel()
    {
        if (locked)
        {
            Logger.Log("Loading locked level!");
        }

        SaveManager.Instance.SetLastPlayedStage(levelPackNumber, levelNumber);
        Hashtable levelData = new Hashtable();

        if(levelPackNumber == 0 && levelNumber == 0)
        {
            TutorialData tutorialData = new TutorialData();
            tutorialData.levelResource = PrefabDatabase.Instance.levelPacks[0].levelResources[0];

            levelData.Add("tutorialData", tutorialData);

            Singleton<GameManager>.singleton.ToggleUMengCountEvent("newIn_lv0Btn", true);
        }
        else
        {
            StageData stageData = new StageData(levelResource, levelPackNumber, levelNumber);
            levelData.Add("stageData", stageData);
        }

        // A PVP mode is remembered in LastPvpMode before the mode is forced to PVE.
        if (Singleton<GameManager>.singleton.IsPVPMode() == true)
        {
            Singleton<GameManager>.singleton.LastPvpMode = Singleton<GameManager>.singleton.CurrentGameMode;
        }
        Singleton<GameManager>.singleton.CurrentGameMode = EGameMode.eGameMode_PVE;

        (ALLETOR.GuiManager.GuiPanelManager.Instance as MainMenuGuiManager).BlanketMakeDark();

        // Waits 0.6 s after darkening the screen before clearing the world map shader keyword and
        // loading the scene.
        yield return new WaitForSeconds(0.6f);
        Shader.DisableKeyword("WORLD_MAP");

        SceneLoader.LoadLevel((int)Scenes.Ingame, true, levelData);
    }

    /// <summary>
    /// Restores the pack's theme color, hides the glow and resets the label. The tutorial coin
    /// (pack 0, level 0) keeps the percent offset even when deselected, and the null check lets
    /// this run from Awake before a controller is assigned.
    /// </summary>
    public void Deselect()
    {
        material.SetColor(colorId, themeDefaultColors[levelPackNumber]);
        selectedGlow.SetActive(false);
        percentText.transform.parent.position = originalPos;
        if (levelPackNumber == 0 && levelNumber == 0 && controller != null)
        {
            percentText.transform.parent.position += controller.offsetForPercent;
        }
        selected = false;
    }

    /// <summary>
    /// Each coin writes its stamp color into its own material copy, so color changes stay on this
    /// coin.
    /// </summary>
    private void Awake()
    {
        MeshRenderer mr     = GetComponentInChildren<MeshRenderer>();
        Material     shared = mr.material;
        material            = Instantiate(shared);
        mr.material         = material;

        if (colorId == -1)
        {
            colorId = Shader.PropertyToID("_StampColor");
        }
        allCoins.Add(this);
        Deselect();

        collider = GetComponent<SphereCollider>();
    }

    /// <summary>
    /// Stagger counter for explosions within one status refresh; UpdateAllPlatforms sets it to 0
    /// before and after looping over the coins.
    /// </summary>
    public static int unlockIndex = 0;
    
    private IEnumerator StartAnim()
    {
        yield return null;

        var anim = GetComponent<Animator>();

        // The start time is scaled by levelNumber, so neighbouring coins play the idle loop out of
        // phase.
        anim.Play("platformcoin_idle", 0, levelNumber * 0.051415f);
    }

    private void OnDestroy()
    {
        allCoins.Remove(this);
    }

    public void UpdateStatus()
    {
        locked = !SaveManager.Instance.IsLevelUnlcokked(levelPackNumber, levelNumber);
        GameSaveData.LevelProgressSave save = SaveManager.Instance.GetLevelProgress(levelPackNumber, levelNumber);

        int lastLevelPackNumber;
        int lastLevelNumber;
        SaveManager.Instance.GetLastPlayedStage(out lastLevelPackNumber, out lastLevelNumber);
        // Both values use the same formula, so only equality matters below. For example, last
        // played (1,3) gives 0*8+3+1 = 4, and coin (1,3) also gives 4. Different pairs can match
        // too: (1,0) and (0,8) both give 1.
        int lastLevel = ((lastLevelPackNumber - 1) * 8) + lastLevelNumber + 1;                                 // ((지형 인덱스 - 1) * 8) + 레벨 인덱스 + 1;
        int curLevel = ((levelPackNumber - 1) * 8) + levelNumber + 1;                                       // ((지형 인덱스 - 1) * 8) + 레벨 인덱스 + 1;
        bool isUnlockLastLevel = false;

        // NOTE : 가장 최근에 언락한 레벨이다.
        if (lastLevel - curLevel == 0 && save.unlockedAndNotShown)
        {
            // The coin counts as the newest unlock only when it matches the last played stage and
            // its progress record still has the not-shown flag.
            isUnlockLastLevel = true;
        }

        Deselect();

        lockObject.SetActive(locked);
        percentText.gameObject.SetActive(!locked);

        if (isUnlockLastLevel)
        {
            GetComponent<Animator>().Play("platformcoin_destruct");
            // Staggered per unlocked coin in one refresh: the first waits 1 s, the second 1.5 s,
            // the third 2 s.
            float boomDelay = 1f + unlockIndex * 0.5f;
            destructor.Destruct(boomDelay);
            StartCoroutine(BoomAfter(boomDelay));
            unlockIndex     += 1;
            save.unlockedAndNotShown = false;
        }
        else
        {
            StartCoroutine(StartAnim());
        }

        // The stored fraction is rounded to a whole percent. For example, 0.456 becomes 46, shown
        // as "46 %", and the gradient is sampled at 0.46.
        int percent = Mathf.RoundToInt(SaveManager.Instance.GetLevelProgress(levelPackNumber, levelNumber).percent * 100);
        if (percentText != null)
        {
            if (locked)
            {
                percentText.text = string.Empty;
            }
            else if (levelPackNumber == 0 && levelNumber == 0)
            {
                percentText.text = LanguageManager.Instance.GetTextValue("WorldMap.Tutorial").ToUpper();
            }
            else
            {
                percentText.text = percent.ToString() + " %";
                float level_percent = (float)percent / 100.0f;
                percentText.color = grad.Evaluate(level_percent);
            }
        }
    }

    private void ShowTutorialHint( bool show )
    {
        if( null != tutorialHintObj )
        {
            tutorialHintObj.SetActive( show );
        }
    }

    /// <summary>
    /// Waits until the coin is active in the hierarchy, so the sequence can be started while the
    /// map is hidden. It then replays the destruct animation, waits the delay and raises OnBoom.
    /// </summary>
    private IEnumerator BoomAfter(float delay)
    {
        yield return new WaitUntil(() =>
        {
            return gameObject.activeInHierarchy;
        });
        GetComponent<Animator>().Play("platformcoin_destruct");
        yield return new WaitForSeconds(delay);
        OnBoom(this);
    }

    /// <summary>
    /// Starts as an empty lambda, so invoking it with no subscribers does not throw; the controller
    /// adds its handler on enable and removes it on destroy.
    /// </summary>
    static public Action<PlatformCoin> OnBoom = a =>
      {
      };
}
