/*
 * Builds and drives the main menu. Awake applies the saved language, sets the debug objects,
 * starts TalkingData and shows any pending order dialog. OnOpened lays out the buttons that depend
 * on tutorial progress, spawns a preview of the selected ball, refreshes the daily challenge texts
 * and countdown, and decides which gift buttons appear. OpenThis then runs InitUI, which may start
 * the relay or arena unlock coroutines, and each of those calls InitUI again when done. The play
 * and open methods check login state and progress before opening other panels. OnEnable and
 * OnDisable add and remove the same alert handlers, while static flags shared with other code
 * decide when onSetupSpotAd is requested.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ALLETOR.AssetBundle;
using Game;
using UnityEngine;
using UnityEngine.SceneManagement;
using Client;
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using ALLETOR.GuiManager;
using UnityEngine.UI;
using pelvivel;
using SmartLocalization;
using Client.SDKManager;
using hotupdate;
using Common;
using NetMsg;
using UnityEngine.Bumper.PelviVel.UI;
using Assets.Plugins.JSDataSDK;
using UnityEngine.Bumper.PelviVel;
using msg;
using Client.TalkingDataStatistics;
using Base;

/// <summary>
/// Panel built on ElvizoPanel; it overrides Awake, OnOpened, OpenThis and CloseThis, and it also
/// uses Unity's OnEnable, OnDisable, Update and OnApplicationPause messages.
/// </summary>
public class MainMenuControllerPanel : ElvizoPanel
{
    public enum GameMode
    {
        none,
        race,
        adventure,
        endless,
        relay,
    }
    /// <summary>
    /// Starts as an empty delegate, so it can be invoked without a null check even when nothing has
    /// subscribed.
    /// </summary>
    public Action<GameMode> onModeSelection = delegate { };
    [HideInInspector]
    public GameMode gameMode = GameMode.none;
    /// <summary>
    /// Parent transform under which SpawnCharacter creates the ball preview.
    /// </summary>
    public Transform selectedCharacterPosition;
    public Text dailyChallengeDifficultyText;
    public Text dailyChallengePercentText;
    public Text dailyChallengeCountdownText;
    public Image avatarImage;
    public GameObject DEBUG_UnlockAllLevels;
    public GameObject DEBUG_Endless;
    public GameObject DEBUG_Coin;
    public GameObject ShopObj;
    public GameObject RightsObj;
    public GameObject CharObj;
    public GameObject ChallengeObj;
    public GameObject ChallengeTimeObj;
    public GameObject OptionObj; 
    public GameObject relayUnlockFX;
    public GameObject arenaUnlockFX;
    /// <summary>
    /// The current preview instance; SpawnCharacter destroys it before creating the next one.
    /// </summary>
    private Ball selectedCharaterObject;
    /// <summary>
    /// Set by InitUI when a tutorial fight or tutorial step is active; CloseThis uses it to hide
    /// DlgTutorialMask once and then clears it.
    /// </summary>
    private bool isInTutorial = false;
    /// <summary>
    /// Static and shared across instances: Awake clears it when the tutorial mask's main step is 4,
    /// and InitUI uses it at most once to preset the gift bag type.
    /// </summary>
    public static bool isShowNewPlayerGiftBagOnce = false;

    /// <summary>
    /// Static; while true, OnApplicationPause skips its resume logic entirely. OnEnable resets it
    /// to false every time the panel is enabled.
    /// </summary>
    public static bool isClosePlayInsertGG = false; 
    public GameObject relayLockedGo; 
    public GameObject relayUnlockedGo; 
    public GameObject arenaLockedGo; 

    public GameObject arenaUnlockedGo;
    public GameObject noAdsBtnGo;
    public GameObject newPlayerGiftBagBtn;
    public GameObject firstChargeGiftBagBtn;

    
    public Text DEBUG_DebugModeWarning;
    /// <summary>
    /// Handle to the running countdown, so InitDailyChallengeStuff can stop the old one before it
    /// starts another. Without it, two coroutines would write to the same countdown text.
    /// </summary>
    private Coroutine CountDownCoroutine;
    /// <summary>
    /// Account created in Awake from the channel name and the device identifier.
    /// </summary>
    private TDGAAccount account;

    public GameObject SecretGiftButton;

    /// <summary>
    /// Runs base.Awake first, then changes the language before any text on the panel is filled, so
    /// the texts set later in OnOpened use it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        SmartLocalization.LanguageManager languageManager = SmartLocalization.LanguageManager.Instance;
        SmartCultureInfo tempCultureInfo = languageManager.GetCultureInfo(SaveManager.Instance.GetLanguageCode("en"));
        languageManager.ChangeLanguage(tempCultureInfo);
        Shader.DisableKeyword("WORLD_MAP");
        Debuger.Log(LOGID.Old, "DEV-------按钮状态" + ALLETOR.DebugMode.IsDebug);
        // Debug-only objects follow ALLETOR.DebugMode.IsDebug, but DEBUG_Endless is switched on in
        // every build.
        DEBUG_UnlockAllLevels.gameObject.SetActive(ALLETOR.DebugMode.IsDebug);
        DEBUG_Endless.gameObject.SetActive(true);
        DEBUG_DebugModeWarning.gameObject.SetActive(ALLETOR.DebugMode.IsDebug);
        DEBUG_Coin.gameObject.SetActive(ALLETOR.DebugMode.IsDebug);
        string date = System.DateTime.Now.ToString("yyyy-MM-dd");
        Debuger.Log(LOGID.Old, date);

        // Instantiates the UIItemsWithEffect prefab under the child named Root. If transform.Find
        // returns null, Unity places the instance at the scene root instead.
        GameObject itemEffectPrefab = Resources.Load("UI/UICommon/UIItemsWithEffect") as GameObject;
        GameObject itemEffectGo = UnityEngine.Object.Instantiate(itemEffectPrefab, transform.Find("Root")) as GameObject;

        // When the tutorial mask reports main step 4, the one-time gift bag preset in InitUI is
        // turned off.
        if (DlgTutorialMask.singleton.mainStep == 4)
        {
            isShowNewPlayerGiftBagOnce = false;
        }

        // When existenceOrder is true, an OK/Cancel dialog opens with msypayQueue as its first
        // callback and null as its second; when it is false, nothing happens.
        if (!msyandroidCallback.Instance.existenceOrder())
        {
         
        }
        else
        {
            NotifyController.Instance.NotifyOKCancelDlg("push_title_Notice", "push_text_Notice", msyandroidCallback.Instance.msypayQueue, null);
        }
       

        // set shop refresh product info
        ShopManager.Instance.RefreashProductPriceInfo("str");

        Debuger.Log(LOGID.Old, "Unity SDK  init begin ");
       
        // The account ID is the channel name, an underscore and the device identifier; for
        // example, channel "abc" gives "abc_" followed by the device ID. It is marked anonymous.
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", msyandroidCallback.channelID);
        account = TDGAAccount.SetAccount(msyandroidCallback.channelName + "_" + SystemInfo.deviceUniqueIdentifier);      
        account.SetAccountType(AccountType.ANONYMOUS);
        Debuger.Log(LOGID.Old, "Unity SDK  init completed ");
        
        // Maps BetaAndroid onto JSData.shareOpen: "1" gives 1 and "0" gives 0. Any other string
        // leaves shareOpen as it was.
        if (LocalUpdateInfo.Singleton.BetaAndroid.Equals("1"))
        {
            JSData.shareOpen = 1;
        }else if (LocalUpdateInfo.Singleton.BetaAndroid.Equals("0"))
        {
            JSData.shareOpen = 0;
        }
        Debuger.Log(LOGID.Old, "初始化广告插件，channelID：" + msyandroidCallback.channelID);
    }

    /// <summary>
    /// Sets the PVE button badge from chest data. A winner chest Value of 10 or more always shows
    /// it. Below 10, it shows only if one of the first three league chests has a nonzero State and
    /// LeftTime 0, or the free chest's LeftTime is 0. For example, Value 4 with league chest 1 at
    /// State 2 and LeftTime 0 shows it. The method expects at least three league entries and a
    /// non-null freeChestData; only winnerChestData is null-checked.
    /// </summary>
    public void RefreshPveButtonChestAlert()
    {
        if (ChestsDataManager.singleton.winnerChestData == null)
        {
            return;
        }
            if (ChestsDataManager.singleton.winnerChestData.Value < 10)
            {
                pveBtnAlert.SetActive(false);
                if ((ChestsDataManager.singleton.leagueChestsData[0].State != 0 && ChestsDataManager.singleton.leagueChestsData[0].LeftTime == 0) ||
                   (ChestsDataManager.singleton.leagueChestsData[1].State != 0 && ChestsDataManager.singleton.leagueChestsData[1].LeftTime == 0) ||
                   (ChestsDataManager.singleton.leagueChestsData[2].State != 0 && ChestsDataManager.singleton.leagueChestsData[2].LeftTime == 0) ||
                   (ChestsDataManager.singleton.freeChestData.LeftTime == 0))
                {
                    // Even with a ready chest, the badge stays hidden while level (1, 3) is locked
                    // and the tutorial is not closed.
                    if (!SaveManager.Instance.IsLevelUnlcokked(1, 3) && !XTutorialManager.singleton.IsCloseTutorial)
                    {
                        pveBtnAlert.SetActive(false);
                        return;
                    }
                    pveBtnAlert.SetActive(true);
                }
                else
                {
                    pveBtnAlert.SetActive(false);
                }
            }
            else
            {
                pveBtnAlert.SetActive(true);
            }
    }
    /// <summary>
    /// Static toggle that flips on every resume that gets past the early exits in
    /// OnApplicationPause. An ad is requested only when it was false, so resumes alternate: the
    /// first asks for an ad, the next does not.
    /// </summary>
    public static bool isPlayGG = false;
    #region 生命周期
    /// <summary>
    /// Order matters here. HideForTutorialFight first sets the tutorial-gated objects and moves the
    /// gift states from 0 to 1. Only after that are the gift state checks below made, so the first
    /// open after the tutorial already sees state 1.
    /// </summary>
    protected internal override void OnOpened(Dictionary<object, object> messages = null)
    {
        base.OnOpened(messages);
        PostRenderEffect.pelvivelEffect.Refresh();

        // Completion of tutorial 0 decides whether the shop, rights, character, challenge and gift
        // objects are hidden.
        if (SaveManager.Instance.IsTutorialCompleted(0))
        {
            HideForTutorialFight(false);
        }
        else
        {
            HideForTutorialFight(true);
        }
       

        SpawnCharacter();

        InitDailyChallengeStuff();

        CheckSecretGiftButtonShow();

        RefreshNoAdButton();

        // Completion of tutorial 4 marks relay as unlocked; UnlockRelay registers it. Each object
        // is null-checked because either one may be unassigned in the scene.
        if (SaveManager.Instance.IsTutorialCompleted(4))
        {
            if (null != relayLockedGo)
            {
                relayLockedGo.SetActive(false);
            }
            if (null != relayUnlockedGo)
            {
                relayUnlockedGo.SetActive(true);
            }
        }
        else
        {
            if (null != relayLockedGo)
            {
                relayLockedGo.SetActive(true);
            }
            if (null != relayUnlockedGo)
            {
                relayUnlockedGo.SetActive(false);
            }
        }

        // Completion of tutorial 20 plays the same role for the arena and is registered by
        // UnlockArena.
        if (SaveManager.Instance.IsTutorialCompleted(20))
        {
            if (null != arenaLockedGo)
            {
                arenaLockedGo.SetActive(false);
            }
            if (null != arenaUnlockedGo)
            {
                arenaUnlockedGo.SetActive(true);
            }
        }
        else
        {
            if (null != arenaLockedGo)
            {
                arenaLockedGo.SetActive(true);
            }
            if (null != arenaUnlockedGo)
            {
                arenaUnlockedGo.SetActive(false);
            }
        }

        OptionObj.GetComponent<Button>().onClick.AddListener(()=> 
        {
            OpenOption();
        });


       

        if (SaveManager.Instance.HasBroughtNoAds())
        {
            noAdsBtnGo.SetActive(false);
        }
        else
        {
            noAdsBtnGo.SetActive(false);
        }

        // Once-only analytics events for reaching the main screen.
        GameManager.Instance.ToggleUMengOnceEvent("newIn_first_mainScreen");
        GameManager.Instance.ToggleUMengOnceEvent("regular_atMainScreen");

        UnityGameEntry.Instance.ShowReplaykit(false);

        // A NewPlayerGiftGetState of 1 shows the new-player button after half a second through
        // showBtn; any other value hides it at once.
        if (SaveManager.Instance.NewPlayerGiftGetState == 1)
        {
            StartCoroutine(showBtn());
        }
        else
        {
            newPlayerGiftBagBtn.SetActive(false);
        }

        // A FirstChargeGiftGetState of 1 or 3 shows the button after 0.5 s, and 2 hides it. Other
        // values, such as 0, leave the button as it is.
        if (SaveManager.Instance.FirstChargeGiftGetState == 1||SaveManager.Instance.FirstChargeGiftGetState == 3)
        {
            StartCoroutine(showBtn1());
        }
        else if (SaveManager.Instance.FirstChargeGiftGetState == 2)
        {
            firstChargeGiftBagBtn.SetActive(false);
        }

        // The shop badge shows while DlgShop reports a coin gift that can be collected.
        shopBtnAlert.SetActive(DlgShop.singleton.hasCoinGiftCanGet());


        // Auto-test runs start PlayAdventure by name after 3 seconds, so renaming that method
        // breaks this call without a compile error.
        if(UnityGameEntry.Instance.IsAutoTest)
        {
            Invoke("PlayAdventure",3);
        }
    }
    /// <summary>
    /// Only resume (isPause false) does any work. It requests onSetupSpotAd unless
    /// isClosePlayInsertGG is set, the panel is not enabled, or isPlayGG is true. When isBackMain
    /// is set, it clears that flag and returns without flipping isPlayGG. Trace: isPlayGG false and
    /// isBackMain false requests an ad and sets isPlayGG to true; the next resume requests nothing
    /// and sets it back to false.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
        }
        else
        {
            // Exceptions from the ad call are logged and do not escape the pause callback.
            try
            {
                if (isClosePlayInsertGG)
                {
                    return;
                }

                if (!isInMainPanel)
                {
                    return;
                }

                if (isPlayGG == false)//第二次回来不播放广告值
                {
                    // isBackMain means InitUI has just requested an ad on return from level
                    // selection, so the next resume skips a second one.
                    if (isBackMain)
                    {
                        isBackMain = false;
                        return;
                    }
                    Debuger.Log(LOGID.GG, "插屏广告-----主界面挂起的插屏广告");
                    JSData.inst.onSetupSpotAd();
                }
                isPlayGG = !isPlayGG;
            }
            catch (Exception e)
            {
                Logger.LogError(e.ToString());
            }
           
        }
    }

    /// <summary>
    /// On Android, the back key sets isPlayGG to true. The next resume then requests no ad and
    /// flips the flag back to false.
    /// </summary>
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debuger.Log(LOGID.Old, "用户点击返回键了，关闭插屏广告一次！");
                isPlayGG = true;
            }
        }
    }
    #endregion

    /// <summary>
    /// Runs showBtn again after the new-player gift is claimed. showBtn hides the button once more
    /// unless the state is still 1.
    /// </summary>
    public void closenew()
    {
        Debuger.Log(LOGID.Old, "新手礼包领取完成");
        StartCoroutine(showBtn());
       
    }
    /// <summary>
    /// Waits 0.5 s, then shows the first-charge button without checking the state again, unlike
    /// showBtn.
    /// </summary>
    IEnumerator showBtn1()
    {
        yield return new WaitForSeconds(0.5f);
        firstChargeGiftBagBtn.SetActive(true);
        
    }
    /// <summary>
    /// Shows the notice board once, guarded by JSData.openGB, then sets every assigned menu object
    /// to !hide. When hide is false, each gift state still at 0 moves to 1 and is saved both
    /// locally and to the server. That is what lets OnOpened show the gift buttons. The PVE chest
    /// badge is refreshed 2.5 s later under the timer key "dela".
    /// </summary>
    private void HideForTutorialFight(bool hide)
    {
        if (!JSData.openGB)
        {
            Debuger.Log(LOGID.Old, "读到的值"+ LocalUpdateInfo.Singleton.BetaAndroid + "参数1"+ LocalUpdateInfo.Singleton.AppVersion + "参数2" + LocalUpdateInfo.Singleton.ServerIdAndroid + "参数3" + UpdateInfo.Singleton.BetaAndroid);
            JSData.inst.showBG();
            JSData.openGB = true;
        }
        if (null != ShopObj)
        {
            ShopObj.SetActive(!hide);
        }
        if (null != noAdsBtnGo)
        {
            Debuger.Log(LOGID.Old, " noAdsBtnGo.SetActive: " + (!hide));
            // Setting the object inactive first means an object that was already active is
            // switched off and back on, which runs its components' OnDisable and OnEnable.
            noAdsBtnGo.SetActive(false);
            noAdsBtnGo.SetActive(!hide);
            Debuger.Log(LOGID.Old, "noAdsBtnGo.activeSelf: " + noAdsBtnGo.activeSelf);
        }

        if (null != RightsObj)
        {
            RightsObj.SetActive(!hide);
        }
        if (null != CharObj)
        {
            CharObj.SetActive(!hide);
        }
        if (null != ChallengeObj)
        {
            ChallengeObj.SetActive(!hide);
        }
        if (null != ChallengeTimeObj)
        {
            ChallengeTimeObj.SetActive(!hide);
        }
        if(null!=SecretGiftButton)
        {
            SecretGiftButton.SetActive(!hide);
        }

        if (!hide)
        {
            if (SaveManager.Instance.NewPlayerGiftGetState == 0)
            {
                SaveManager.Instance.NewPlayerGiftGetState = 1;
                SaveManager.Instance.Save(SaveDataType.MainMenuSaveData);
                SaveManager.Instance.SaveToServer();
            }
            if (SaveManager.Instance.FirstChargeGiftGetState == 0)
            {
                SaveManager.Instance.FirstChargeGiftGetState = 1;
                SaveManager.Instance.Save(SaveDataType.MainMenuSaveData);
                SaveManager.Instance.SaveToServer();
            }
        }

        //接收主界面隐藏
        TimerManager.Instance.AddDelayTimer("dela", 2.5f,
           () =>
           {
               RefreshPveButtonChestAlert();
           });
    }

    /// <summary>
    /// Set by InitUI right after the return ad is requested; the next resume in OnApplicationPause
    /// clears it.
    /// </summary>
    public bool isBackMain = false;
    /// <summary>
    /// Static; InitUI clears it when it requests the return ad, so that ad is asked for once each
    /// time the flag is set.
    /// </summary>
    public static bool isBackFromSelectLevel = false;
   
    /// <summary>
    /// Runs after OpenThis and again at the end of each unlock coroutine. It requests the return
    /// ad, marks tutorial states, starts unlock coroutines, presets the gift bag type and sets the
    /// PVE chest badge. The badge uses the same rules as RefreshPveButtonChestAlert, but all three
    /// chest sources are null-checked first.
    /// </summary>
    private void InitUI()
    {
        Debuger.Log(LOGID.Old, SaveManager.Instance.equipIndexTime + "执行的引导ID");
        if (SaveManager.Instance.equipIndexTime == 128)
        {
            DlgTutorialMask.singleton.setTutorialStep_Equip(124, 123);
        }
        // The return ad is considered only in PVE mode after tutorial 0 is complete. isBackMain is
        // then set so that the next resume does not request another ad.
        if (GameManager.Instance.IsCurrentGameMode(EGameMode.eGameMode_PVE) && SaveManager.Instance.IsTutorialCompleted(0))
        {
            if (!ArenaGameData.singleton.IsInArenaFight() || !RelayGameData.singleton.IsInRelayFight())
            {
                if (isBackFromSelectLevel)
                {
                    isBackFromSelectLevel = false;
                    Debuger.Log(LOGID.GG, "插屏广告-----初始化广告插件，channelID：" + msyandroidCallback.channelID);
                    Debuger.Log(LOGID.GG, "插屏广告-----插屏广告，  返回主界面：" + msyandroidCallback.channelID);
                    JSData.inst.onSetupSpotAd();
                    isBackMain = true;
                }
            }
        }
        // An active tutorial fight 0 sets isInTutorial, which makes CloseThis hide the tutorial
        // mask. In that case no unlock or gift logic runs.
        if (XTutorialManager.singleton.CheckTutorialFight(0))
        {
            isInTutorial = true;
           
        }
        else
        {
            // When the tutorial is closed and step (20, 3) matches, the arena unlock starts here,
            // before the step chain below is checked.
            if (XTutorialManager.singleton.IsCloseTutorial && !RelayGameData.singleton.IsInRelayFight() && XTutorialManager.singleton.CheckTutorialStep(20, 3))
            {
                StartCoroutine(UnlockArena());
            }

            // First match wins: the relay unlock at (4, 3) comes before marking the tutorial at
            // (5, 0), then the arena unlock at (20, 3), then marking the tutorial at (10, 0). Each
            // unlock coroutine ends by calling InitUI again.
            if (XTutorialManager.singleton.CheckTutorialStep(4, 3))
            {
                StartCoroutine(UnlockRelay());
            }
            else if (XTutorialManager.singleton.CheckTutorialStep(5, 0))
            {
                isInTutorial = true;
            }
            else if (!RelayGameData.singleton.IsInRelayFight() && XTutorialManager.singleton.CheckTutorialStep(20, 3))//引导弹完
            {
                StartCoroutine(UnlockArena());
            }
            else if ((!RelayGameData.singleton.IsInRelayFight() && XTutorialManager.singleton.CheckTutorialStep(10, 0)))
            {
                isInTutorial = true;
            }


            // The gift preset needs the static flag, gift state 1 and JSData.openNew. The flag is
            // cleared at that point, so later opens skip it.
            if (isShowNewPlayerGiftBagOnce)
            {
                if (SaveManager.Instance.NewPlayerGiftGetState == 1)
                {
                    if (JSData.openNew)
                    {
                        isShowNewPlayerGiftBagOnce = false;
                        DlgGiftBag.singleton.type = DlgGiftBag.EnumGiftBagType.giftBagType_newPlayer;
                    }
                }
            }
        }
       
        // The return inside this block ends only the badge logic, since this block is the last
        // step of the method.
        if (ChestsDataManager.singleton.winnerChestData!=null && ChestsDataManager.singleton.leagueChestsData!=null && ChestsDataManager.singleton.freeChestData!=null)
        {
            Debuger.Log(LOGID.Old, "的点点滴滴多");
            if (ChestsDataManager.singleton.winnerChestData.Value < 10)
            {
                pveBtnAlert.SetActive(false);
                if ((ChestsDataManager.singleton.leagueChestsData[0].State != 0 && ChestsDataManager.singleton.leagueChestsData[0].LeftTime == 0) ||
                   (ChestsDataManager.singleton.leagueChestsData[1].State != 0 && ChestsDataManager.singleton.leagueChestsData[1].LeftTime == 0) ||
                   (ChestsDataManager.singleton.leagueChestsData[2].State != 0 && ChestsDataManager.singleton.leagueChestsData[2].LeftTime == 0) ||
                   (ChestsDataManager.singleton.freeChestData.LeftTime == 0))
                {
                    if (!SaveManager.Instance.IsLevelUnlcokked(1, 3) && !XTutorialManager.singleton.IsCloseTutorial)
                    {
                        pveBtnAlert.SetActive(false);
                        return;
                    }
                    pveBtnAlert.SetActive(true);
                }
                else
                {
                    pveBtnAlert.SetActive(false);
                }
            }
            else
            {
                pveBtnAlert.SetActive(true);
            }
        }
        else
        {
            Debuger.Log(LOGID.Old, "存在Null对象");
        }
    }

    /// <summary>
    /// Shows relayUnlockFX for one second, then records tutorial_lg_GmainUnlock with the days since
    /// account creation and swaps the relay objects to unlocked. After that it registers tutorial 4
    /// as completed and calls InitUI. If relayUnlockFX is unassigned, the wait and the analytics
    /// are skipped, and the rest runs straight away inside the StartCoroutine call.
    /// </summary>
    IEnumerator UnlockRelay()
    {
        if (null != relayUnlockFX)
        {
            relayUnlockFX.SetActive(true);
            yield return new WaitForSeconds(1f);
            Dictionary<string, string> e_arg = new Dictionary<string, string>();
            // Days is GetDays of the current timestamp against the stored Create_Account_Timestamp
            // stat.
            int timestampAccountCreate = SaveManager.Instance.GetStatsCount("Create_Account_Timestamp");
            int timestampCurrent = GameManager.Instance.GetTimestamp();
            e_arg["Days"] = GameManager.Instance.GetDays(timestampCurrent, timestampAccountCreate).ToString();
            GameManager.Instance.ToggleUMengOnceEvent("tutorial_lg_GmainUnlock", e_arg);
            relayUnlockFX.SetActive(false);
            if (null != relayLockedGo)
            {
                relayLockedGo.SetActive(false);
            }
            if (null != relayUnlockedGo)
            {
                relayUnlockedGo.SetActive(true);
            }
        }
        SaveManager.Instance.RegisterTutorialCompleted(4, true);
        InitUI();
    }

    /// <summary>
    /// Same flow as UnlockRelay, but for the arena: arenaUnlockFX, the tutorial_arena_GmainUnlock
    /// event, the arena objects and tutorial 20.
    /// </summary>
    IEnumerator UnlockArena()
    {
        if (null != arenaUnlockFX)
        {
            arenaUnlockFX.SetActive(true);
            yield return new WaitForSeconds(1f);
            Dictionary<string, string> e_arg = new Dictionary<string, string>();
            int timestampAccountCreate = SaveManager.Instance.GetStatsCount("Create_Account_Timestamp");
            int timestampCurrent = GameManager.Instance.GetTimestamp();
            e_arg["Days"] = GameManager.Instance.GetDays(timestampCurrent, timestampAccountCreate).ToString();
            GameManager.Instance.ToggleUMengOnceEvent("tutorial_arena_GmainUnlock", e_arg);
            arenaUnlockFX.SetActive(false);
            if (null != arenaLockedGo)
            {
                arenaLockedGo.SetActive(false);
            }
            if (null != arenaUnlockedGo)
            {
                arenaUnlockedGo.SetActive(true);
            }
        }
        SaveManager.Instance.RegisterTutorialCompleted(20, true);
        InitUI();
    }

    /// <summary>
    /// After the base open routine, yield return 2 waits one frame, because Unity treats a plain
    /// object yield that way. Only then does InitUI run.
    /// </summary>
    protected override IEnumerator OpenThis()
    {
        yield return base.OpenThis();
        yield return 2;
        InitUI();
    }

    /// <summary>
    /// Hides the tutorial mask before the base close, and only if this panel marked itself as in a
    /// tutorial.
    /// </summary>
    protected override IEnumerator CloseThis()
    {
        if (isInTutorial)
        {
            isInTutorial = false;

            DlgTutorialMask.singleton.SetVisible(false);
        }
        yield return base.CloseThis();
    }

    /// <summary>
    /// The Medium unlock popup takes priority over Hard. Each shows only when at least one day has
    /// passed since the last recorded launch, and its flag is cleared so it shows only once. The
    /// last launch time is read before RegisterGameLaunch records the current time below. After
    /// that, old progress is cleared, the data is saved and the indicator texts are refreshed.
    /// </summary>
    public void InitDailyChallengeStuff()
    {
        Debuger.Log(LOGID.Old, "INitDailyChallenge");
        if (SaveManager.Instance.GetDailyChallengeUnlockedNotificationIsNeededToShow(DailyChallengeDifficulty.Medium))
        {
            if (DailyTimeController.Instance.DaysSincePreviousTime(SaveManager.Instance.GetLastGameLaunchTime()) >= 1)
            {
                Logger.Log("Need medium daily challenge unlocked popup", Color.yellow);
                DlgUnlockChallenge.singleton.SetVisible(true);
                DlgUnlockChallenge.singleton.Show(DailyChallengeDifficulty.Medium);

                SaveManager.Instance.SetDailyChallengeUnlockedNotification(DailyChallengeDifficulty.Medium, false);
            }
        }
        else if (SaveManager.Instance.GetDailyChallengeUnlockedNotificationIsNeededToShow(DailyChallengeDifficulty.Hard))
        {
            if (DailyTimeController.Instance.DaysSincePreviousTime(SaveManager.Instance.GetLastGameLaunchTime()) >= 1)
            {
                Logger.Log("Need hard daily challenge unlocked popup", Color.yellow);
                DlgUnlockChallenge.singleton.SetVisible(true); 
                DlgUnlockChallenge.singleton.Show(DailyChallengeDifficulty.Hard);

                SaveManager.Instance.SetDailyChallengeUnlockedNotification(DailyChallengeDifficulty.Hard, false);
            }
        }
        SaveManager.Instance.ClearOldDailyChallengeProgress();
        SaveManager.Instance.RegisterGameLaunch(DailyTimeController.Instance.GetNowBinary());
        SaveManager.Instance.Save(SaveDataType.InGameSaveData);
        SetupDailyChallengeIndicator();
        // Unity cannot start a coroutine on an inactive behaviour, so the restart happens only
        // when the panel is active and enabled.
        if (this.isActiveAndEnabled)
        {
            if (null != CountDownCoroutine)
            {
                StopCoroutine(CountDownCoroutine);
                CountDownCoroutine = null;
            }
            CountDownCoroutine = StartCoroutine(DailyTimeController.Instance.CountDownCoroutine(dailyChallengeCountdownText));
        }
    }

    /// <summary>
    /// The label key is "DailyChallenge." plus the enum name, so Hard gives "DailyChallenge.Hard";
    /// Unselected uses "DailyChallenge.SelectDifficulty". The percentage gets "%" appended, so 45
    /// shows "45%".
    /// </summary>
    private void SetupDailyChallengeIndicator()
    {
        var difficulty = SaveManager.Instance.GetDailyChallengeDifficulty();
        if (difficulty == DailyChallengeDifficulty.Unselected)
        {
            dailyChallengeDifficultyText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("DailyChallenge.SelectDifficulty").ToUpper();
        }
        else
        {
            dailyChallengeDifficultyText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("DailyChallenge." + difficulty.ToString()).ToUpper();
        }
        
        dailyChallengePercentText.text = SaveManager.Instance.GetDailyChallengePercentage().ToString() + "%";
    }

    public void UnlockLevels()
    {

    }

    /// <summary>
    /// Replaces the preview with the prefab of the character in use. It is parented under
    /// selectedCharacterPosition at local z 80, scaled to 15 times the prefab's scale, has its Ball
    /// component disabled, and has every child ParticleSystem object deactivated.
    /// </summary>
    public void SpawnCharacter()
    {

        #region 旧ball
        if (selectedCharaterObject != null)
        {
            Destroy(selectedCharaterObject.gameObject);
            selectedCharaterObject.transform.localScale *= 2f;
        }
        Ball ball = PrefabDatabase.Instance.GetBallPrefab(SaveManager.Instance.GetUsedCharacter());
        selectedCharaterObject = UnityEngine.Object.Instantiate(ball, selectedCharacterPosition.transform) as Ball;
        selectedCharaterObject.GetComponent<Ball>().enabled = false;
        selectedCharaterObject.transform.localPosition = new Vector3(0f, 0f, 80);
        selectedCharaterObject.transform.localScale = selectedCharaterObject.transform.localScale;
        selectedCharaterObject.transform.localScale *= 15.0f;

        // Sets layer 30 on the whole hierarchy, so child meshes use the same layer as the root.
        WorldMapController.SetLayerRecursive(selectedCharaterObject.gameObject, 30);
        var fxes = selectedCharaterObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var item in fxes)
        {
            item.gameObject.SetActive(false);
        }
        #endregion
    }
    /// <summary>
    /// Puts a new EndlessData under the key "endlessData" in the load table and sets PVE mode
    /// before loading the adventure scene.
    /// </summary>
    private void PlayEndless()
    {
        AudioManager.singleton.PlayPositive();
        Logger.Log("PLAY ENDLESS");

        EndlessData endlessData = new EndlessData();

        Hashtable hshTable = new Hashtable();
        hshTable.Add("endlessData", endlessData);

        Common.Singleton<GameManager>.singleton.CurrentGameMode = EGameMode.eGameMode_PVE;
        SceneLoader.LoadLevel((int)LeveName.PelviVelAdventure, true, hshTable);
    }
    /// <summary>
    /// Refused with a negative sound and a tip while an arena fight is in progress. Otherwise it
    /// checks equipment, counts the start button event and opens WorldMapPanel.
    /// </summary>
    public void PlayAdventure()
    {
        if (ArenaGameData.singleton.IsInArenaFight())
        {
            AudioManager.singleton.PlayNegative();
            NotifyController.Instance.NotifyTip("请完成当前多人对战",true);
            return;
        }
        msyandroidCallback.Instance.checkEquip();
        
        GameManager.Instance.ToggleUMengCountEvent("newIn_startBtn");
        AudioManager.singleton.PlayPositive();
        Logger.Log("PLAY ADVENTURE");
        GuiPanelManager.Instance.OpenPanel("WorldMapPanel");
    }

    /// <summary>
    /// The positive sound plays before any checks. The checks run in order: login in progress gives
    /// a tip; not logged in gives a dialog whose callback reconnects; level (1, 6) locked while the
    /// tutorial is not closed gives a tip; tutorial 20 not complete gives a tip. Only after all of
    /// them does it open the panel and the fight dialog and log the event with the unlocked level
    /// and days.
    /// </summary>
    public void PlayRace()
    {
        msyandroidCallback.Instance.checkEquip();
        AudioManager.singleton.PlayPositive();
        if (GameNetManager.singleton.IsLoginning)
        {
            NotifyController.Instance.NotifyTip("正在登录中......", true);
            return;
        }

        if (!GameNetManager.singleton.IsLogin)
        {
            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", delegate
            {
                GameNetManager.singleton.ConnectToServerWithTips();
            });
            return;
        }
        if (!SaveManager.Instance.IsLevelUnlcokked(1, 6) && !XTutorialManager.singleton.IsCloseTutorial)
        {
            Logger.LogError("Arena require level 2-2 unlocked ");
            NotifyController.Instance.NotifyTip("Arena_Not_Unlock", true);
            return;
        }

        if(!SaveManager.Instance.IsTutorialCompleted(20))
        {
            NotifyController.Instance.NotifyTip("Still_In_Relay", true);
            return;
        }

        Logger.Log("PLAY RACE");
        // The posted action turns on the back button of the fight dialog.
        GuiPanelManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New().Post(()=>
        {
            DlgFightMain.singleton.EnableBack();
        }).ToDictionary());
        DlgFightMain.singleton.OpenDlgFromCP();

        Dictionary<string, string> e_arg = new Dictionary<string, string>();
        e_arg["Current_PVE_Level"] = SaveManager.Instance.GetUnlockedLevelIndex().ToString();
        int timestampAccountCreate = SaveManager.Instance.GetStatsCount("Create_Account_Timestamp");
        int timestampCurrent = Common.Singleton<GameManager>.singleton.GetTimestamp();
        e_arg["Days"] = Common.Singleton<GameManager>.singleton.GetDays(timestampCurrent, timestampAccountCreate).ToString();
        GameManager.Instance.ToggleUMengOnceEvent("tutorial_arena_arenaBtn", e_arg);
    }

    /// <summary>
    /// Acts only after tutorial 0: the button shows unless no-ads has been bought. Before that, it
    /// keeps whatever state HideForTutorialFight gave it.
    /// </summary>
    public void RefreshNoAdButton()
    {
        Debuger.Log(LOGID.Old, "noAdsBtnGo.activeSelf: " + noAdsBtnGo.activeSelf);
        if (SaveManager.Instance.IsTutorialCompleted(0))
        {
            Debuger.Log(LOGID.Old, "*******************完成新手教学**********设置广告按钮显示： " + SaveManager.Instance.HasBroughtNoAds());
            noAdsBtnGo.SetActive(!SaveManager.Instance.HasBroughtNoAds());
        }
    }

    /// <summary>
    /// Sets JSData.type_bye to 4 before the purchase, then finds the shop entry by its purchase ID
    /// and passes it to ShopManager.
    /// </summary>
    public void BuyNoAds()
    {
        JSData.type_bye = 4;
        var data = DataShopManager.Instance.GetDataByPurchaseID("elvizo3_remove_ad");
        ShopManager.Instance.ShowSuperSDkPurchase(data);
    }
    IEnumerator PlayRelayTime()
    {
        yield return new WaitForSeconds(1);
    }
    /// <summary>
    /// Same checks as PlayRace, except that the level requirement is (1, 3) and there is no
    /// tutorial 20 check. It opens the relay dialog and logs tutorial_lg_lgBtn.
    /// </summary>
    public void PlayRelay()
    {
        msyandroidCallback.Instance.checkEquip();

        AudioManager.singleton.PlayPositive();
        if (GameNetManager.singleton.IsLoginning)
        {
            NotifyController.Instance.NotifyTip("正在登录中......", true);
            return;
        }

        if (!GameNetManager.singleton.IsLogin)
        {
            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", delegate
            {
                GameNetManager.singleton.ConnectToServerWithTips();
            });
            return;
        }

        if (!SaveManager.Instance.IsLevelUnlcokked(1, 3) && !XTutorialManager.singleton.IsCloseTutorial)
        {
            Logger.LogError("Relay require level 1-5 unlocked ");
            NotifyController.Instance.NotifyTip("text_tutorial_spPopTask", true);
            return;
        }
        Logger.Log("PLAY RELAY");

        GuiPanelManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New().Post(() =>
        {
            DlgRelayMain.singleton.EnableBack();

        }).ToDictionary());
        DlgRelayMain.singleton.OpenDlgFromCP();

        Dictionary<string, string> e_arg = new Dictionary<string, string>();
        e_arg["Current_PVE_Level"] = SaveManager.Instance.GetUnlockedLevelIndex().ToString();
        int timestampAccountCreate = SaveManager.Instance.GetStatsCount("Create_Account_Timestamp");
        int timestampCurrent = Common.Singleton<GameManager>.singleton.GetTimestamp();
        e_arg["Days"] = Common.Singleton<GameManager>.singleton.GetDays(timestampCurrent, timestampAccountCreate).ToString();
        GameManager.Instance.ToggleUMengOnceEvent("tutorial_lg_lgBtn", e_arg);
    }

    /// <summary>
    /// Refused during an arena fight. Otherwise it opens the characters dialog inside
    /// PelviVelPanel, with its back button turned on by the posted action, and calls checkPay(1).
    /// </summary>
    public void OpenCharacters()
    {
        if (ArenaGameData.singleton.IsInArenaFight())
        {
            AudioManager.singleton.PlayNegative();
            NotifyController.Instance.NotifyTip("比赛中不能更换角色和装备", true);
            return;
        }
        AudioManager.singleton.PlayNetural();
        msyandroidCallback.Instance.checkEquip();
        GuiPanelManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New().Post(()=>
        {
            DlgCharacters.singleton.EnableBack();
        }).ToDictionary());

        DlgCharacters.singleton.OpenDlgFromCP();

        JSData.inst.checkPay(1);
        Debuger.Log(LOGID.Old, "进入角色");
    }

    /// <summary>
    /// While login is in progress it returns without a tip. The panel name string has to match the
    /// name the panel manager knows.
    /// </summary>
    public void PlayDailyChallenge()
    {
        AudioManager.singleton.PlayPositive();
        if (GameNetManager.singleton.IsLoginning)
        {
            return;
        }

        if (!GameNetManager.singleton.IsLogin)
        {
            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", delegate
            {
                GameNetManager.singleton.ConnectToServerWithTips();
            });
            return;
        }
        GameManager.Instance.ToggleUMengEvent("chlng_enter");
        GuiPanelManager.Instance.OpenPanel("Daily Challenge Controller Panel");
    }


    /// <summary>
    /// The option button that OnOpened wires up calls this; it opens the options dialog inside
    /// PelviVelPanel.
    /// </summary>
    public void OpenOption()
    {
        AudioManager.singleton.PlayNetural();
        GuiPanelManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New().Post(() =>
        {
            DlgOptions.singleton.EnableBack();
        }).ToDictionary());
        DlgOptions.singleton.OpenDlgFromCP();
    }

    #region DEBUG BUTTONS
    /// <summary>
    /// Switches BPM: 10177 becomes 177, and any other value becomes 10177. For example, 177 goes to
    /// 10177 and back to 177.
    /// </summary>
    public void DEBUG_TURBOMODE(bool value)
    {
        GameController.BPM = GameController.BPM != 10177 ? 10177 : 177;
    }

    public void SelectSegment()
    {
    }

    public void DEBUG_GiveMoney()
    {
    }
    #endregion

    /// <summary>
    /// Like PlayEndless, but sets testSegment on the data and does not change the current game
    /// mode.
    /// </summary>
    void OnOpenSegment(string s)
    {
        EndlessData endlessData = new EndlessData();
        endlessData.testSegment = s;

        Hashtable hshTable = new Hashtable();
        hshTable.Add("endlessData", endlessData);

        SceneLoader.LoadLevel((int)LeveName.PelviVelAdventure, true, hshTable);
    }
    #region MENU
    /// <summary>
    /// Opens the shop on tab 0; OpenCoins uses the same path.
    /// </summary>
    public void OpenShop()
    {
        DlgShop.singleton.Show(true, 0);
    }

    public void OpenSecretGift()
    {
        DlgSecretGift.singleton.Show(true);
    }

    /// <summary>
    /// Runs the usual login checks. The analytics event name depends on whether the missions are
    /// for today, then the missions dialog opens.
    /// </summary>
    public void OpenDailyMissions()
    {
        if (GameNetManager.singleton.IsLoginning)
        {
            NotifyController.Instance.NotifyTip("正在登录中......", true);
            return;
        }

        if (!GameNetManager.singleton.IsLogin)
        {
            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", delegate
            {
                GameNetManager.singleton.ConnectToServerWithTips();
            });
            return;
        }
        if (MissionsDataManager.singleton.isToday)
        {
            GameManager.Instance.ToggleUMengEvent("task_enter_today");
        }
        else
        {
            GameManager.Instance.ToggleUMengEvent("task_enter_tomorrow");
        }

        DlgDailyMissions.singleton.Show();
    }

    /// <summary>
    /// Runs the usual login checks, then records the completed achievement count as a parameter
    /// before the dialog opens.
    /// </summary>
    public void OpenAchievements()
    {
        if (GameNetManager.singleton.IsLoginning)
        {
            NotifyController.Instance.NotifyTip("正在登录中......", true);
            return;
        }

        if (!GameNetManager.singleton.IsLogin)
        {
            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", delegate
            {
                GameNetManager.singleton.ConnectToServerWithTips();
            });
            return;
        }
        Dictionary<string, string> param = new Dictionary<string, string>();
        param["CompletedAchievementCount"] = AchievementsDataManager.singleton.GetCompletedAchievementCount().ToString();
        GameManager.Instance.ToggleUMengEvent("acchive_enter", param, false);

        DlgAchievements.singleton.Show(true);
    }

    /// <summary>
    /// While login is in progress it returns without a tip. When not logged in, the dialog's
    /// callback checks again: it reconnects only if still not logged in and the network is not
    /// Connected; otherwise it shows the reconnect success tip.
    /// </summary>
    public void OpenAccount()
    {
        if (GameNetManager.singleton.IsLoginning)
        {
            return;
        }

        if (!GameNetManager.singleton.IsLogin)
        {
            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", delegate
            {
                if (!GameNetManager.singleton.IsLogin && pelvivel.NetworkMgr.Instance.NetState != pelvivel.netState.Connected)
                {
                    GameNetManager.singleton.ConnectToServerWithTips();
                }
                else
                {
                    NotifyController.Instance.NotifyTip("text_global_tipRcnnctSucc", true);
                }
            }, "WeakNetwork");
            return;
        }

        AudioManager.singleton.PlayNetural();
        DlgAccount.singleton.Show(true);
    }

    /// <summary>
    /// Runs the usual login checks, then shows the notice board through JSData.
    /// </summary>
    public void OpenGB()
    {
        AudioManager.singleton.PlayPositive();
        if (GameNetManager.singleton.IsLoginning)
        {
            NotifyController.Instance.NotifyTip("正在登录中......", true);
            return;
        }

        if (!GameNetManager.singleton.IsLogin)
        {
            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", delegate
            {
                GameNetManager.singleton.ConnectToServerWithTips();
            });
            return;
        }
        UnityEngine.Debug.Log("展示公告");
        JSData.inst.showBG();

    }

    /// <summary>
    /// Hides the button before showing the dialog, and sets the type before Show so the dialog
    /// opens with new-player content.
    /// </summary>
    public void OpenNewPlayerGiftBagUI()
    {
        Debuger.Log(LOGID.Old, "OpenNewPlayerGiftBagUI!!!");
        if (GameNetManager.singleton.IsLoginning)
        {
            NotifyController.Instance.NotifyTip("正在登录中......", true);
            return;
        }

        if (!GameNetManager.singleton.IsLogin)
        {
            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", delegate
            {
                GameNetManager.singleton.ConnectToServerWithTips();
            });
            return;
        }
        newPlayerGiftBagBtn.SetActive(false);
        AudioManager.singleton.PlayNetural();
        DlgGiftBag.singleton.type = DlgGiftBag.EnumGiftBagType.giftBagType_newPlayer;
        DlgGiftBag.singleton.Show(true);
    }
    /// <summary>
    /// Shows the button after 0.5 s, then hides it again if the gift state stopped being 1 during
    /// the wait.
    /// </summary>
    IEnumerator showBtn()
    {
        yield return new WaitForSeconds(0.5f);
        newPlayerGiftBagBtn.SetActive(true);
        if(SaveManager.Instance.NewPlayerGiftGetState!=1)
        {
            newPlayerGiftBagBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Like OpenNewPlayerGiftBagUI, but it returns without a tip while login is in progress and
    /// uses the first-charge type.
    /// </summary>
    public void OpenFirstChargeGiftBagUI()
    {
        Debuger.Log(LOGID.Old, "OpenFirstChargeGiftBagUI!!!");
        if (GameNetManager.singleton.IsLoginning)
        {
            return;
        }

        if (!GameNetManager.singleton.IsLogin)
        {
            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", delegate
            {
                GameNetManager.singleton.ConnectToServerWithTips();
            });
            return;
        }
        firstChargeGiftBagBtn.SetActive(false);
        AudioManager.singleton.PlayNetural();
        DlgGiftBag.singleton.type = DlgGiftBag.EnumGiftBagType.giftBagType_firstCharge;
        DlgGiftBag.singleton.Show(true);
    }


    /// <summary>
    /// Plays a sound and records accnt_enter_first with Days; it does not open a panel.
    /// </summary>
    public void OpenOptions()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        int timestampAccountCreate = SaveManager.Instance.GetStatsCount("Create_Account_Timestamp");
        int timestampCurrent = GameManager.Instance.GetTimestamp();
        param["Days"] = GameManager.Instance.GetDays(timestampCurrent, timestampAccountCreate).ToString();
        AudioManager.singleton.PlayNetural();
        GameManager.Instance.ToggleUMengOnceEvent("accnt_enter_first", param);
    }

    public void OpenCoins()
    {
        OpenShop();
    }

    /// <summary>
    /// Show has to run before ClickTag so that the diamond tab is selected on the shop that is
    /// already open.
    /// </summary>
    public void OpenGems()
    {
        DlgShop.singleton.Show(true, 0);
        DlgShop.singleton.ClickTag((int)DlgShop.EnumTagType.tagType_diamond);
    }

    public void OpenMails()
    {
        if (GameNetManager.singleton.IsLoginning)
        {
            NotifyController.Instance.NotifyTip("正在登录中......", true);
            return;
        }

        if (!GameNetManager.singleton.IsLogin)
        {
            NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", delegate
            {
                GameNetManager.singleton.ConnectToServerWithTips();
            });
            return;
        }
        DlgMails.singleton.Show();
    }

    /// <summary>
    /// Only shows the locked-friends tip.
    /// </summary>
    public void OpenContacts()
    {
        NotifyController.Instance.NotifyTip("text_main_popFrndLck", true);
    }


    public void OpenSelectAvatar()
    {
        DlgSelectAvatar.singleton.SetVisible(true);
    }
    #endregion

    /// <summary>
    /// Looks up the avatar item by avatarId. If none is found, it loads the icon path last cached
    /// in msyandroidCallback.iconpath and leaves the image's active state as it is. Otherwise it
    /// caches the new path, loads it and turns the image on.
    /// </summary>
    void ShowAvatar()
    {
        Game.DataItem dataItem = Game.DataItemManager.Instance.GetDataByItemId((int)AccountDataManager.singleton.avatarId);
        if (null == dataItem)
        {
            UnityEngine.Debug.Log("获取到了null的头像数据对象");
            avatarImage.sprite = GameManager.Instance.LoadSprite(msyandroidCallback.iconpath);
            return;
        }
        UnityEngine.Debug.Log("头像数据" + dataItem.Icon);
        msyandroidCallback.iconpath = dataItem.Icon;
        avatarImage.sprite = GameManager.Instance.LoadSprite(dataItem.Icon);
        avatarImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// 秘密礼物教学完成前不显示
    /// </summary>
    public void CheckSecretGiftButtonShow()
    {
        Debuger.Log(LOGID.Old, "上次看广告的时间" + AccountDataManager.singleton.LastRewardTime);
        if (msyandroidCallback.videoAdv == false)
        {
            Debuger.Log(LOGID.Old, "上次看广告的时间" + AccountDataManager.singleton.LastRewardTime);
            SecretGiftButton.SetActive(false);
            return;
        }
        if (NetworkMgr.Instance.NetState != netState.Connected)
        {
            Debuger.Log(LOGID.Old, "上次看广告的时间" + AccountDataManager.singleton.LastRewardTime);
            SecretGiftButton.SetActive(false);
            return;
        }
        if(!SaveManager.Instance.IsTutorialCompleted(0))
        {
            Debuger.Log(LOGID.Old, "上次看广告的时间" + AccountDataManager.singleton.LastRewardTime);
            SecretGiftButton.SetActive(false);
            return;
        }
        if(!GameNetManager.singleton.IsLogin)
        {
            Debuger.Log(LOGID.Old, "上次看广告的时间" + AccountDataManager.singleton.LastRewardTime);
            SecretGiftButton.SetActive(false);
            return;
        }
        if ( AccountDataManager.singleton.LastRewardTime == 0)
        {
            SecretGiftButton.SetActive(true);
            return;
        }
        int offsetTime = (int)(DailyTimeController.Instance.curTime - AccountDataManager.singleton.LastRewardTime);
        Debuger.Log(LOGID.Old, "offsetTime" + offsetTime);
        if (offsetTime > 18000)
        {
            SecretGiftButton.SetActive(true);
        }
        else
        {
            SecretGiftButton.SetActive(false);
        }
    }

    /// <summary>
    /// True from OnEnable to OnDisable; OnApplicationPause requests ads only while it is true.
    /// </summary>
    private bool isInMainPanel = false;//是否在主界面
    public GameObject avatarAlert;
    public GameObject mailsAlert;
    public GameObject dailyMissionsAlert;
    public GameObject achievementsAlert;
    public GameObject leagueAlert;
    public GameObject arenaAlert;
    public GameObject characterAlert;
    public GameObject characterAlerts;
    public GameObject shopBtnAlert;
    public GameObject pveBtnAlert;
    /// <summary>
    /// Each handler added here is removed in OnDisable, and the two lists must stay matched or the
    /// manager singletons keep calling into a disabled panel. Badges start from values read
    /// directly, and the events keep them current after that.
    /// </summary>
    void OnEnable()
    {
        isClosePlayInsertGG = false;
        isInMainPanel = true;
        ShowAvatar();
        AccountDataManager.singleton.onAvatarModified += ShowAvatar;

        avatarAlert.SetActive(SaveDataManager.singleton.PVESave.avatarAlert);
        AccountDataManager.singleton.alert += this.AvatarAlert;

        mailsAlert.SetActive(MailsDataManager.instance.hasNewMails || MailsDataManager.instance.hasAttachmentsNotReceieved);
        MailsDataManager.instance.alert += this.MailsAlert;

        dailyMissionsAlert.SetActive(MissionsDataManager.singleton.alertOnStart);
        MissionsDataManager.singleton.alert += this.MissionsAlert;

        achievementsAlert.SetActive(SaveDataManager.singleton.achievementsSave.hasAchievementsInAlert);
        #region 角色活动通知
        // When no achievement is flagged, the badge shows if points reach the requirement at
        // rewardLevel, clamped to the last entry. For example, with 5 entries and rewardLevel 7
        // the index becomes 4, and 120 points against 100 needed shows it. DataList must not be
        // empty, or the index becomes -1.
        if (!achievementsAlert.activeSelf)
        {
            int rewardLevel = AchievementsDataManager.singleton.rewardLevel;
            if (rewardLevel >= Game.DataAchievement_rewardManager.Instance.DataList.Count)
            {
                rewardLevel = Game.DataAchievement_rewardManager.Instance.DataList.Count - 1;
            }
            int points = AchievementsDataManager.singleton.points;
            int needpoints = Game.DataAchievement_rewardManager.Instance.DataList[rewardLevel].AchievementPoint;

            if (points >= needpoints)
            {
                achievementsAlert.SetActive(true);
            }
            else
            {
                achievementsAlert.SetActive(false);
            }
        }
        #endregion

        AchievementsDataManager.singleton.alert += this.AchievementsAlert;

        characterAlert.SetActive(SaveManager.Instance.HasNewCharacterOrHatOrHand());
        characterAlerts.SetActive(SaveManager.Instance.HasNewCharacterOrHatOrHand());
        CharactersDataManager.singleton.alert += this.CharacterAlert;

        arenaAlert.SetActive(ArenaGameData.singleton.NotifyGameEnd);
        ArenaGameData.singleton.GameEndAlert += this.ArenaAlert;

        leagueAlert.SetActive(RelayGameData.singleton.NotifyGameEnd);
        // When isNeedShowRelayEnd is false, the league badge is forced off whatever NotifyGameEnd
        // says; LeagueAlert can still turn it on later.
        if (SaveManager.Instance.isNeedShowRelayEnd == false)//不是新用户才走这步
        {
            leagueAlert.SetActive(false);
        }
        RelayGameData.singleton.GameEndAlert += this.LeagueAlert;

        // The new-mail check is scheduled 0.5 s later only when logged in. Everything above it
        // runs in either case.
        if (!GameNetManager.singleton.IsLogin)
        {
            return;
        }

        TimerManager.Instance.AddDelayTimer("DelayCheckNewMail", 0.5f, () =>
       {
           GameNetManager.singleton.SendCheckNewMails();
       });
    }

    /// <summary>
    /// Removes exactly the handlers that OnEnable added and clears isInMainPanel, so resumes stop
    /// requesting ads.
    /// </summary>
    void OnDisable()
    {
        isInMainPanel = false;
        AccountDataManager.singleton.onAvatarModified -= ShowAvatar;
        AccountDataManager.singleton.alert -= this.AvatarAlert;
        MailsDataManager.instance.alert -= this.MailsAlert;
        MissionsDataManager.singleton.alert -= this.MissionsAlert;
        AchievementsDataManager.singleton.alert -= this.AchievementsAlert;
        CharactersDataManager.singleton.alert -= this.CharacterAlert;
        ArenaGameData.singleton.GameEndAlert -= this.ArenaAlert;
        RelayGameData.singleton.GameEndAlert -= this.LeagueAlert;
        UnityGameEntry.Instance.ShowReplaykit(false);
    }

    void AvatarAlert(bool needAlert)
    {
        avatarAlert.SetActive(needAlert);
    }

    void MailsAlert(bool needAlert)
    {
        mailsAlert.SetActive(needAlert);
    }

    void MissionsAlert(bool needAlert)
    {
        dailyMissionsAlert.SetActive(needAlert);
    }

    void AchievementsAlert(bool needAlert)
    {
        achievementsAlert.SetActive(needAlert);
    }

    /// <summary>
    /// One character event drives both character badges.
    /// </summary>
    void CharacterAlert(bool needAlert)
    {
        characterAlert.SetActive(needAlert);
        characterAlerts.SetActive(needAlert);
    }

    void ArenaAlert(bool needAlert)
    {
        arenaAlert.SetActive(needAlert);
    }

    void LeagueAlert(bool needAlert)
    {
        leagueAlert.SetActive(needAlert);
    }

}
