/*
 * Shows the end-of-level result screen for single-player stages and routes the player's next
 * action. OnOpened reads the win flag from the message dictionary and may show or preload a video
 * ad. It then picks a random result line and decorations and calls ShowResult, which fills the
 * progress, record and coin texts and arranges the buttons for the tutorial, normal-stage or
 * daily-challenge mode. The listeners wired in Awake restart, advance, share or return through
 * GameController. ShowResult may set isInTutorial, which CloseThis later reads to hide the
 * tutorial mask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ALLETOR.GuiManager;
using Common;
using Client.GameMain;
using Client.UI;
using Client;
using Client.UI.UICommon;
using Assets.Plugins.JSDataSDK;
using Game;
using XPlugin;

public class PVEResultPanel : ElvizoPanel
{
    /// <summary>
    /// Static, so the last result stays readable after the panel closes; every OnOpened overwrites
    /// it.
    /// </summary>
    public static bool isSuccess;

    public Button returnButton;
    public Button retryButton;
    public Button nextButton;
    public Button shareButton;

    public Text resultText;
    public Text processText;
    public Text recordText;
    public Text coinsText;

    public GameObject uiBody;

    public GameObject fullProcess;

    /// <summary>
    /// OnOpened indexes these directly, with entries 0 and 1 as the win variants and 2 and 3 as the
    /// loss variants, so the array needs at least four elements.
    /// </summary>
    public GameObject[] sneers;

    /// <summary>
    /// Toggled in pairs with lose by the same index, so lose must have at least as many elements as
    /// win.
    /// </summary>
    public GameObject[] win;
    public GameObject[] lose;

    /// <summary>
    /// Set by ShowResult when a tutorial step opens on levels (1,2) or (1,5); CloseThis reads it
    /// and clears it.
    /// </summary>
    bool isInTutorial;

    AudioSource showAudio;

    void Awake()
    {
        base.Awake();

        returnButton.onClick.AddListener(() =>
        {
            AudioManager.singleton.PlayNegative();

            StartCoroutine(ReturnToMainMenu());
        });

        retryButton.onClick.AddListener(() =>
        {
            // A visible next button means the previous normal-stage run reached full progress, so
            // the streak count restarts. Otherwise each retry after a loss increments it and every
            // second retry shows an interstitial: retries 1, 2, 3 and 4 show ads on 2 and 4.
            if (nextButton.gameObject.activeSelf)
            {
                aginNum = 0;
            }
            else
            {
                aginNum += 1;
                if (aginNum % 2 == 0)
                {
                    JSData.inst.onSetupSpotAd();
                    Debuger.Log(LOGID.GG, "插屏广告-----经典冒险模式，关卡失败重玩8次后弹出视频广告，弹出间隔2分钟");
                }
            }

            AudioManager.singleton.PlayNetural();

            // Hides the result body before restarting so it does not stay over the new run.
            uiBody.SetActive(false);

            GameController.Instance.RestartGame(GameController.Instance.IsTutorial);

            if (GameConditionController.singleton != null)
            {
                GameConditionController.singleton.isNewGame = true;
            }
        });

        nextButton.onClick.AddListener(() =>
        {
            AudioManager.singleton.PlayPositive();

            GameController.Instance.NextLevel();
        });

        shareButton.onClick.AddListener(() =>
        {
            AudioManager.singleton.PlayNetural();

            Client.UI.UICommon.DlgBase<Client.UI.DlgShare, DlgShareBehaviour>.singleton.Show(SharedGameFunction.passLevel);
        });

        showAudio = GetComponent<AudioSource>();
    }

    void OnDisable()
    {
    }
    /// <summary>
    /// Stores the current time, scaled by 1000, as the last failure-video time. It persists the
    /// main menu save locally and then to the server before handing control back to GameController.
    /// </summary>
    private void OnVideoRewardHandler()
    {
        Debuger.Log(LOGID.Old, "视频广告关闭通知Result");
        long curTime = DailyTimeController.Instance.curTime * 1000;
        //  失败视频时间刷新
        SaveManager.Instance.LastGetCoinGiftTimeFail = curTime;
        SaveManager.Instance.Save(SaveDataType.MainMenuSaveData, false);

        SaveManager.Instance.SaveToServer();

        GameController.Instance.getTime();

        GameController.Instance.NewMethod();
    }

    void Update()
    {
        // Escape reuses the return button's listener, so it plays the same sound and runs the same
        // return coroutine.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            returnButton.onClick.Invoke();
        }
    }

    /// <summary>
    /// Key under which the caller must place a bool in the OnOpened messages.
    /// </summary>
    public static string PVEResult = "PVEResult";

    protected internal override void OnOpened(System.Collections.Generic.Dictionary<object, object> messages = null)
    {
        Debuger.Log(LOGID.Old, "播放广告");
        base.OnOpened(messages);
        // If no video is ready, it only requests a load, so no ad shows on this opening.
        if (GameManager.singleton.NeedShowAdNow())
        {
            if (XPluginAPI.instance.IsVideoAdReady())
            {
                XPluginAPI.instance.ShowUMVideo();
            }
            else
            {
                XPluginAPI.instance.LoadUMVideo();
            }
        }

        // messages must be non-null and hold a bool under PVEResult; otherwise the lookup or cast
        // throws and nothing below runs.
        isSuccess = (bool)messages[PVEResult];

        uiBody.SetActive(true);

        if (SaveManager.Instance.TapIndicator)
        {
            showAudio.Play();
        }

        shareButton.gameObject.SetActive(isSuccess);

        List<DataPve_result> resultDataList = null;

        if (GameController.Instance.IsDailyChallenge)
        {
            // Picks the result text pool: the daily challenge uses group 4 for a win and 3 for a
            // loss, and other modes use 2 and 1.
            resultDataList = DataPve_resultManager.Instance.GetDataListByGroupId(isSuccess ? 4 : 3);
        }
        else
        {
            resultDataList = DataPve_resultManager.Instance.GetDataListByGroupId(isSuccess ? 2 : 1);
        }
        // With no entries the method stops here, so ShowResult never runs and texts, buttons and
        // decorations keep their previous state.
        if (resultDataList == null || resultDataList.Count <= 0)
        {
            return;
        }

        resultText.text = GameManager.singleton.GetUniformString(resultDataList[Random.Range(0, resultDataList.Count)].StringKey);

        for (int i = 0; i < sneers.Length; ++i)
        {
            sneers[i].SetActive(false);
        }

        if (isSuccess)
        {
            // Random.Range with int bounds excludes the upper bound, so a win picks index 0 or 1
            // and a loss picks 2 or 3.
            sneers[Random.Range(0, 2)].SetActive(true);
        }
        else
        {
            sneers[Random.Range(2, 4)].SetActive(true);
        }

        for (int i = 0; i < win.Length; ++i)
        {
            win[i].SetActive(isSuccess);
            lose[i].SetActive(!isSuccess);
        }

        ShowResult();

        // Automated test runs return to the main menu at once, without input.
        if (UnityGameEntry.Instance.IsAutoTest)
        {
            StartCoroutine(ReturnToMainMenu());
        }
    }

    /// <summary>
    /// Counts consecutive retries after losses; the retry listener uses it to space out
    /// interstitial ads.
    /// </summary>
    private int aginNum = 0;

    protected override IEnumerator CloseThis()
    {
        if (isInTutorial)
        {
            isInTutorial = false;
            // Hides the mask that accompanied the tutorial step before the base close runs; the
            // flag is cleared so a later close does not repeat this.
            DlgBase<DlgTutorialMask, DlgTutorialMaskBehaviour>.singleton.SetVisible(false);
        }
        yield return base.CloseThis();
    }

    void ShowResult()
    {
        // With shareOpen 1 the button is hidden except on one channel right after finishEnd was
        // set to 1; resetting finishEnd shows it only once. With 0 it is always shown, and any
        // other value keeps the win-only visibility set in OnOpened.
        if (JSData.shareOpen == 1)
        {
            shareButton.gameObject.SetActive(false);
            if (msyandroidCallback.channelID == "gamegsappch009" && GameController.Instance.finishEnd == 1)
            {
                GameController.Instance.finishEnd = 0;
                shareButton.gameObject.SetActive(true);
            }
        }
        else if (JSData.shareOpen == 0)
        {
            shareButton.gameObject.SetActive(true);
        }

        // progress stays 0 on a win because only the loss branches read it, so the record then
        // shows the saved best alone.
        float progress = 0;
        float record = 0;


        coinsText.text = GameConditionController.singleton.pickedCoinsInGame.ToString();


        fullProcess.SetActive(isSuccess);
        processText.gameObject.SetActive(!isSuccess);

        if (GameController.Instance.IsTutorial)
        {
            if (!isSuccess)
            {
                progress = GameController.Instance.PlayStats.progress;

                // For example, progress 0.456 gives RoundToInt(45.6) = 46, which displays as
                // "46%".
                processText.text = string.Format("{0}%", Mathf.RoundToInt(progress * 100));
            }

            recordText.gameObject.SetActive(false);

            nextButton.gameObject.SetActive(false);

            // With next hidden, retry moves to x 290; when next is visible it sits at 190.
            retryButton.transform.localPosition = new Vector3(290, 160);
        }
        else if (GameController.Instance.IsNormalStage)
        {
            int packageId = GameController.Instance.stageData.levelPackNumber;
            int level = GameController.Instance.stageData.levelNumber;

            if (!isSuccess)
            {
                progress = GameController.Instance.PlayStats.progress;

                processText.text = string.Format("{0}%", Mathf.RoundToInt(progress * 100));


            }

            // Shows the best of this run and the saved percent for this pack and level: failing at
            // 0.3 with a saved 0.8 shows "80%".
            record = Mathf.Max(progress, SaveManager.Instance.GetLevelProgress(packageId, level).percent);

            recordText.text = string.Format("{0}%", Mathf.RoundToInt(record * 100));

            recordText.gameObject.SetActive(true);

            // Whether the next level is offered depends on play progress reaching 1, not on
            // isSuccess.
            bool success = GameController.Instance.PlayStats.progress >= 1;

            if (success)
            {
                nextButton.gameObject.SetActive(true);

                retryButton.transform.localPosition = new Vector3(190, 160);

                if (packageId == 1 && level == 2) //新手报名阶段(1,2)
                {
                    // The step check decides both whether the step is marked completed and whether
                    // CloseThis must hide the mask later.
                    isInTutorial = DlgBase<DlgXTutorial, DlgXTutorialBehaviour>.singleton.CheckTutorialStep(25);

                    if (isInTutorial)
                    {
                        SaveManager.Instance.RegisterTutorialCompleted(25, true);
                    }

                    Debuger.Log(LOGID.Old, "是否打开锦标赛的新手引导：" + isInTutorial);
                }
                else if (packageId == 1 && level == 5) //锦标赛前的对局奖励(1,5)
                {
                    isInTutorial = DlgBase<DlgXTutorial, DlgXTutorialBehaviour>.singleton.CheckTutorialStep(26);

                    if (isInTutorial)
                    {
                        SaveManager.Instance.RegisterTutorialCompleted(26, true);
                    }
                }
            }
            else
            {
                nextButton.gameObject.SetActive(false);

                retryButton.transform.localPosition = new Vector3(290, 160);

                var map = new Dictionary<string, string>();
                // Packs the pack and level into one number for the death event: pack 3, level 12
                // gives 30012.
                map["PVE_Level"] = (packageId * 10000 + level).ToString();

                GameManager.singleton.ToggleUMengEvent("regular_PVE_Dead", map);
            }
        }
        else if (GameController.Instance.IsDailyChallenge)
        {
            if (!isSuccess)
            {
                progress = GameController.Instance.PlayStats.progress;

                processText.text = string.Format("{0}%", Mathf.RoundToInt(progress * 100));
            }

            recordText.gameObject.SetActive(false);

            nextButton.gameObject.SetActive(false);

            retryButton.transform.localPosition = new Vector3(290, 160);
        }
        else
        {
            // Any other mode hides the whole panel.
            gameObject.SetActive(false);
        }
    }

    IEnumerator ReturnToMainMenu()
    {
        // Editor test runs go straight back to the editor, without sending coins or waiting.
        if (GameController.Instance.IsEditorTest)
        {
            GameController.Instance.ReturnToEditor();
        }
        else
        {
            GameNetManager.singleton.SendAddCoins();

            ((IngameGuiManager)GuiPanelManager.Instance).BlanketGameEnded();

            // Waits 0.6 s of scaled game time after the game-ended blanket before switching back
            // to the main menu.
            yield return new WaitForSeconds(0.6f);

            GameController.Instance.ReturnToMainMenu();
        }
    }
}
