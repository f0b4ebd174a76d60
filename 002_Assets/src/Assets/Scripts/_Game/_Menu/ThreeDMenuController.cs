/*
 * Drives the main menu. It swaps the main button panel and the level-select panel by setting
 * paired Opened/Closed animator bools, fades the customization screen, and remembers which level
 * pack was chosen. It then loads the in-game scene with a StageData for the chosen level, or opens
 * the PVP relay dialog and hides cpUI.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ThreeDMenuController : MonoBehaviour
{
  public Animator buttonPanelAnimator;
  public Animator levelSelectPanelAnimator;
  public Image customScreen;
  public ConfigDatabase cofigDatabase;
  public GameObject cpUI;

  /// <summary>
  /// Cached after the first lookup. FindObjectOfType runs again only while no instance has been
  /// found.
  /// </summary>
  static ThreeDMenuController instance;
  public static ThreeDMenuController Instance
  {
    get
    {
      if (instance == null)
      {
        instance = FindObjectOfType<ThreeDMenuController>();
      }
      return instance;
    }
  }

  int levelPackNumber;

  void Start()
  {
    SaveManager.Instance.Init();
  }

  IEnumerator FadeCustomScreen()
  {
    Color imgColor = customScreen.GetComponent<Image>().color;
    // The image's current alpha acts as both the start value and the timer, and the loop ends once
    // the timer has moved more than 1 away from it.
    float timer = imgColor.a;
    float startingTimer = imgColor.a;
    while (Mathf.Abs(timer - startingTimer) <= 1)
    {
      // Only a start of exactly 0 fades in. For example, 0 rises until past 1 in about a second.
      // Any other start fades out: 0.5 reaches alpha 0 after half a second but keeps looping for
      // about one more second.
      if (startingTimer == 0) timer += Time.deltaTime;
      else timer -= Time.deltaTime;
      customScreen.GetComponent<Image>().color = new Color(imgColor.r, imgColor.g, imgColor.b, Mathf.Clamp(timer, 0, 1));
      yield return null;
    }
  }

  public void FadeCustomScreenCoroutine()
  {
    StartCoroutine(FadeCustomScreen());
  }

  public void PlayButton()
  {
    buttonPanelAnimator.GetComponent<Animator>().SetBool("Closed", true);
    buttonPanelAnimator.GetComponent<Animator>().SetBool("Opened", false);
    levelSelectPanelAnimator.GetComponent<Animator>().SetBool("Opened", true);
    levelSelectPanelAnimator.GetComponent<Animator>().SetBool("Closed", false);
  }

  public void BackButton()
  {
    buttonPanelAnimator.GetComponent<Animator>().SetBool("Opened", true);
    buttonPanelAnimator.GetComponent<Animator>().SetBool("Closed", false);
    levelSelectPanelAnimator.GetComponent<Animator>().SetBool("Closed", true);
    levelSelectPanelAnimator.GetComponent<Animator>().SetBool("Opened", false);
  }

  public void CustomizationButton()
  {
    // The fade starts only while the screen is almost transparent, at an alpha of 0.05 or less, so
    // repeated presses do not start overlapping fades.
    if (customScreen.GetComponent<Image>().color.a <= .05f)
    {
      StartCoroutine(FadeCustomScreen());
      buttonPanelAnimator.GetComponent<Animator>().SetBool("Closed", true);
      buttonPanelAnimator.GetComponent<Animator>().SetBool("Opened", false);
    }
  }

  public void LevelPack(int levelPack = 0)
  {
    // Converts the 1-based button value to a 0-based index. The default argument of 0 gives -1,
    // which is not a usable pack index for LoadLevel.
    levelPackNumber = (levelPack - 1);
  }

  public void LoadLevel(int level)
  {
    // Before the mode is forced to PVE, the current PVP mode is kept in LastPvpMode.
    if (Common.Singleton<Client.GameMain.GameManager>.singleton.IsPVPMode())
    {
      Common.Singleton<Client.GameMain.GameManager>.singleton.LastPvpMode =
        Common.Singleton<Client.GameMain.GameManager>.singleton.CurrentGameMode;
    }

    Common.Singleton<Client.GameMain.GameManager>.singleton.CurrentGameMode =
      EGameMode.eGameMode_PVE;
    // Levels are 1-based here too. For example, pack button 2 and level 3 read
    // levelPacks[1].levelResources[2].
    int levelNumber = level - 1;
    string levelResource = PrefabDatabase.Instance.levelPacks[levelPackNumber].levelResources[levelNumber];
    StageData stageData = new StageData(levelResource, levelPackNumber, levelNumber);
    Hashtable hash = new Hashtable();
    // The in-game scene receives the StageData in this Hashtable under the key "stageData".
    hash.Add("stageData", stageData);
    SceneLoader.LoadLevel((int)Scenes.Ingame, hash);
  }

  //for PVP
  public void StartPvp()
  {
    // Opening the relay dialog also hides cpUI through SetMainUIActive(false).
    Client.UI.DlgRelayMain uiInstance =
      Client.UI.UICommon.DlgBase<Client.UI.DlgRelayMain, DlgRelayMainBehaviour>.singleton;
    uiInstance.SetVisible(true);
    SetMainUIActive(false);
  }

  public void SetMainUIActive(bool active)
  {
    // The null check lets cpUI be left unassigned, in which case nothing is toggled.
    if (null != cpUI)
    {
      cpUI.SetActive(active);
    }
  }
  //end PVP
}
