/*
 * Shows a tutorial step popup configured by an optional message dictionary. Each OnOpened first
 * calls Setup, which hides every animation and result object and resets the OK and cancel buttons
 * to closing the popup. It then applies whichever keys are present: animation index, text, OK and
 * cancel callbacks, and a success flag. The back button is wired once in Awake to return to the
 * main menu, and is hidden only when a cancel callback is supplied.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ALLETOR.GuiManager;
using SmartLocalization;

public class TutorialPopup : ElvizoPanel {
    public Button okButton;
    public Button cancelButton;
    public Button backButton; 
    public List<Animator> animList;
    public GameObject succes;
    public GameObject failed;

    public Image bg;
    public Color bgColorWhenFailed;

    /// <summary>
    /// Keys for the dictionary passed to OnOpened; each one is optional.
    /// </summary>
    public static string TUTORIAL_POPUP_SUCCESS = "TUTORIAL_POPUP_SUCCESS";
    public static string TUTORIAL_POPUP_TEXT = "TUTORIAL_POPUP_TEXT";
    public static string TUTORIAL_POPUP_ANIM_INDEX = "TUTORIAL_POPUP_ANIM_INDEX";
    public static string TUTORIAL_POPUP_ONOK = "TUTORIAL_POPUP_ONOK";
    public static string TUTORIAL_POPUP_ONCANCEL = "TUTORIAL_POPUP_ONCANCEL";

    public Text tutorialText;

    protected override void Awake() {
        base.Awake();
        backButton.onClick.AddListener(() => {
            GameController.Instance.ReturnToMainMenu();
        });
    }

    /// <summary>
    /// RemoveAllListeners clears callbacks from the previous opening before the close listeners are
    /// re-added. The back button is left alone because its listener comes from Awake.
    /// </summary>
    void Setup() {
        foreach (var item in animList) {
            item.gameObject.SetActive(false);
        }

        succes.SetActive(false);
        failed.SetActive(false);
        cancelButton.gameObject.SetActive(false);
        backButton.gameObject.SetActive(true);


        okButton.onClick.RemoveAllListeners();
        okButton.onClick.AddListener(() => {
            AudioManager.singleton.PlayNetural();
            GuiPanelManager.Instance.ClosePopup(id);
        });

        cancelButton.onClick.RemoveAllListeners();
        cancelButton.onClick.AddListener(() => {
            GuiPanelManager.Instance.ClosePopup(id);
        });
    }

    /// <summary>
    /// index must lie within animList. The matching animation object is activated, and the others
    /// stay hidden from Setup.
    /// </summary>
    void PlayAnim(int index) {
        animList[index].gameObject.SetActive(true);
    }

    protected internal override void OnOpened(Dictionary<object, object> messages = null) {
        base.OnOpened(messages);

        Setup();

        if (messages != null) {
            if (messages.ContainsKey(TUTORIAL_POPUP_ANIM_INDEX)) {
                // The value must be a boxed int for this unboxing cast. Indexes 0 to 3 also report
                // a named event through the GameManager singleton; other indexes only play the
                // animation.
                int index = (int)messages[TUTORIAL_POPUP_ANIM_INDEX];
                PlayAnim(index);
                switch (index)
                {
                    case 0:
                        Common.Singleton<Client.GameMain.GameManager>.singleton.ToggleUMengOnceEvent("newIn_lv0Stg1Pop", true);
                        break;
                    case 1:
                        Common.Singleton<Client.GameMain.GameManager>.singleton.ToggleUMengOnceEvent("newIn_lv0Stg2Pop", true);
                        break;
                    case 2:
                        Common.Singleton<Client.GameMain.GameManager>.singleton.ToggleUMengOnceEvent("newIn_lv0Stg3Pop", true);
                        break;
                    case 3:
                        Common.Singleton<Client.GameMain.GameManager>.singleton.ToggleUMengOnceEvent("newIn_lv0Stg4Pop", true);
                        break;
                }
            }            
            if (messages.ContainsKey(TUTORIAL_POPUP_TEXT)) {
                string tutorial = (string)messages[TUTORIAL_POPUP_TEXT];
                tutorialText.text = tutorial;
            }
            if (messages.ContainsKey(TUTORIAL_POPUP_ONOK)) {
                // This listener runs after the one added in Setup. The close request therefore
                // comes first, then the confirm event for the same index, then the caller's
                // action.
                okButton.onClick.AddListener(() => {
                    AudioManager.singleton.PlayNetural();
                    if (messages.ContainsKey(TUTORIAL_POPUP_ANIM_INDEX))
                    {
                        switch ((int)messages[TUTORIAL_POPUP_ANIM_INDEX])
                        {
                            case 0:
                                Common.Singleton<Client.GameMain.GameManager>.singleton.ToggleUMengOnceEvent("newIn_lv0Stg1Pop_confirm", true);
                                break;
                            case 1:
                                Common.Singleton<Client.GameMain.GameManager>.singleton.ToggleUMengOnceEvent("newIn_lv0Stg2Pop_confirm", true);
                                break;
                            case 2:
                                Common.Singleton<Client.GameMain.GameManager>.singleton.ToggleUMengOnceEvent("newIn_lv0Stg3Pop_confirm", true);
                                break;
                            case 3:
                                Common.Singleton<Client.GameMain.GameManager>.singleton.ToggleUMengOnceEvent("newIn_lv0Stg4Pop_confirm", true);
                                break;
                        }
                    }
                    (messages[TUTORIAL_POPUP_ONOK] as System.Action)();
                });
            }
            // Providing a cancel callback swaps the back button for the cancel button.
            if (messages.ContainsKey(TUTORIAL_POPUP_ONCANCEL)) {
                cancelButton.gameObject.SetActive(true);
                cancelButton.onClick.AddListener(() => {
                    (messages[TUTORIAL_POPUP_ONCANCEL] as System.Action)();
                });
                backButton.gameObject.SetActive(false);
            }
            object sucessObj = null;
            // Only a bool value is applied: true shows the success object and false shows the
            // failed one. Any other value leaves both hidden.
            if (messages.TryGetValue(TUTORIAL_POPUP_SUCCESS, out sucessObj) && sucessObj is bool) {
                succes.SetActive((bool)sucessObj);
                failed.SetActive(!(bool)sucessObj);
            }
        }
    }
}
