/*
 * Shows the tutorial completion popup: the animation plays first, and the body with its confirm
 * button appears after 0.9 seconds. Confirming records tutorial completion, saves the in-game data
 * and returns to the main menu.
 */
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.UI;

public class TutorialCompletePopup : ElvizoPanel
{
    public Button confirmButton;

    public GameObject animation;
    public GameObject uiBody;

    void Awake()
    {
        confirmButton.onClick.AddListener(delegate
        {
            AudioManager.singleton.PlayNetural();

            GameManager.singleton.ToggleUMengOnceEvent("newIn_lv0_fnlPass_confirm", true);
            // Completion is registered and saved before leaving for the main menu, so the finished
            // tutorial is stored first.
            SaveManager.Instance.RegisterTutorialCompleted();
            SaveManager.Instance.RegisterTutorialCompleted(0, true);
            SaveManager.Instance.Save(SaveDataType.InGameSaveData, false);
            GameController.Instance.ReturnToMainMenu();
        });
    }

    void OnEnable()
    {
        animation.SetActive(true);
        uiBody.SetActive(false);
        TimerManager.Instance.AddDelayTimer("TutorialCompleteUIBody", 0.9f, delegate ()
        {
            uiBody.SetActive(true);
            confirmButton.interactable = true;
        });
        Invoke("ActiveBody", 0.9f);
    }

    void ActiveBody()
    {
        uiBody.SetActive(true);
        confirmButton.interactable = true;
    }
}
