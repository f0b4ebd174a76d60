/*
 * Handles string callbacks for login, payment, video ads, config and exit, and turns them into
 * game actions. Results come as '|' or ',' separated fields read by getloginPar. A successful
 * payment is kept as the single pending order under one PlayerPrefs key and is forwarded to
 * SuperSDKImpl, JSData and TDGAVirtualCurrency. msypayQueue can later resend that order, and
 * delAtOrderId clears it. Video ad callbacks set static flags, and OnEquipRewardHandler,
 * registered in OnEnable, records a reward time for freeEquip_index and saves. yy rebuilds the
 * owned hat and hand lists for the selected character, and pausing saves the game and exits the
 * client.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Client;
using ALLETOR.GuiManager;
using Elvizo;
using Elvizo.ResourceManager;
using ALLETOR;
using Gobal;
using Globals.Language;
using Microsoft.Win32;
using UnityEngine.UI;
using Common;
using Client.UI;
using Utility;
using LitJson;
using System.Collections;
using Game;
using Assets.Plugins.JSDataSDK;

public class msyandroidCallback : AbsBehaviour<msyandroidCallback>
{
    /// <summary>
    /// Set by yy to the selected character and its save, then read when an expired accessory has to
    /// be taken off that character.
    /// </summary>
    GameSaveData.CharacterSave characterSave;
    public bool Daytype;

    CharacterId usedCharacterId;

    /// <summary>
    /// Rebuilt on every yy call with one DataEquipment per accessory entry, sorted by OrderID.
    /// </summary>
    List<DataEquipment> hats = new List<DataEquipment>();
    List<DataEquipment> hands = new List<DataEquipment>();

   
    [HideInInspector]
    public List<CombatMember> listPlayers = new List<CombatMember>();
    public string userId = "123123";
    public string freeTime=" ";
    public static uint freeEquip_index = 0;
    /// <summary>
    /// Static, so the owned, unexpired accessories collected by yy are shared across instances; the
    /// list is cleared at the start of each yy.
    /// </summary>
    public static List<DataEquipment> haveEquip = new List<DataEquipment>();
    public static string iconpath;

    private void Awake()
    {
        
    }

    /// <summary>
    /// Scans every member without stopping, so if two members share playID the last one's CurRange
    /// wins; with no match the result is 0.
    /// </summary>
    public ulong getRange(ulong playID)
    {
        ulong changeRange = 0;
    
        foreach (CombatMember _combatmem in listPlayers)
        {
            if (playID == _combatmem.Id)
                changeRange = _combatmem.CurRange;
        }

        return changeRange;
    }

    public void Start()
    {
    }

    /// <summary>
    /// Order matters: candidate lists are built and sorted first, then filtered by ownership and
    /// time into haveEquip. For each hat entry the first DataEquipment with Position 1 is kept, and
    /// for hands Position 3; entries with no such row are skipped.
    /// </summary>
    public void yy()
    {


        hands.Clear();
        hats.Clear();
        haveEquip.Clear();
        usedCharacterId = DlgCharacters.singleton.SelectedCharId;
        characterSave = SaveManager.Instance.GetCharacter(usedCharacterId);
        Debuger.Log(LOGID.Old, "当前穿戴的装备ID" + usedCharacterId + "尊重的" + characterSave.hatAccesory.hatId);
        // Without the accessory database nothing is added, and the final log reports 0.
        if (AccesoriesDatabase.Instance != null)
        {
            foreach (AccesoriesDatabase.HatAccesoryPrefabEntry entry in AccesoriesDatabase.Instance.hatAccesoryEntries)
            {
                DataEquipment datahats = null;
                List<DataEquipment> dataEquipments = DataEquipmentManager.Instance.GetDataListByCpEquipmentId((int)entry.id);
                for (int i = 0; i < dataEquipments.Count; i++)
                {
                    if (dataEquipments[i].Position == 1)//帽子
                    {
                        datahats = dataEquipments[i];
                        break;
                    }
                }
                if (datahats != null)
                {
                    hats.Add(datahats);
                }
            }

            hats.Sort(ItemSort);

            foreach (AccesoriesDatabase.HandAccesoryPrefabEntry entry in AccesoriesDatabase.Instance.handAccesoryEntries)
            {
                DataEquipment datahands = null;
                List<DataEquipment> dataEquipments = DataEquipmentManager.Instance.GetDataListByCpEquipmentId((int)entry.id);
                for (int i = 0; i < dataEquipments.Count; i++)
                {
                    if (dataEquipments[i].Position == 3)// 手
                    {
                        datahands = dataEquipments[i];
                        break;
                    }
                }
                if (datahands != null)
                {
                    hands.Add(datahands);
                }
            }
            hands.Sort(ItemSort);
            foreach (DataEquipment hat in hats)
            {
                if (hat != null)
                {
                  
                    bool hashat ;
                    hashat = SaveManager.Instance.HasOwnedAccesory((HatId)hat.CpEquipmentId);
                    Custmoize.Instance.getTime((uint)hat.EquipmentId);

                    if (hashat)
                    {

                        Custmoize.Instance.getTime((uint)hat.EquipmentId);
                        // An owned hat counts as expired when coinCountDownTick_Fail, read right
                        // after getTime for this id, is 0 and its remaining time is non-zero. If
                        // the character wears it, the slot is set to HatId.None. The break leaves
                        // the whole loop, so hats sorted after it are neither checked nor added.
                        if (Custmoize.Instance.coinCountDownTick_Fail == 0 && Custmoize.Instance.remainingTime((uint)hat.EquipmentId) != 0)
                        {
                            if ((int)characterSave.hatAccesory.hatId == hat.CpEquipmentId)
                            {
                                SaveManager.Instance.AddAccesoryToCharacter(HatId.None, usedCharacterId);
                            }
                            hashat = false;
                            break;
                        }
                        Debuger.Log(LOGID.Old, hat.EquipmentId + "已经添加的装备ID");
                        haveEquip.Add(hat);
                    }
                }
                else
                {
                    Debuger.Log(LOGID.Old, "null异常");
                }
            }
            foreach (DataEquipment hand in hands)
            {
                if (hand != null)
                {
                   
                    bool handtype ;
                    handtype = SaveManager.Instance.HasOwnedAccesory((HandId)hand.CpEquipmentId);
                    Custmoize.Instance.getTime((uint)hand.EquipmentId);

                    if (handtype)
                    {


                        Custmoize.Instance.getTime((uint)hand.EquipmentId);
                        // Same expiry test for hands: the worn hand slot is cleared with
                        // HandId.None, and the hand loop ends the same way.
                        if (Custmoize.Instance.coinCountDownTick_Fail == 0 && Custmoize.Instance.remainingTime((uint)hand.EquipmentId) != 0)
                        {
                            if ((int)characterSave.handAccesory.handId == hand.CpEquipmentId)
                            {
                                SaveManager.Instance.AddAccesoryToCharacter(HandId.None, usedCharacterId);
                            }
                            handtype = false;
                            break;
                        }
                        haveEquip.Add(hand);
                    }
                }
                else
                {
                    Debuger.Log(LOGID.Old, "null异常");
                }
            }

        }
        Debuger.Log(LOGID.Old, haveEquip.Count + "已经添加的装备数量");
    }

    public void checkEquip()
    {
        
    }
    /// <summary>
    /// Sorts ascending by OrderID, e.g. 3 before 7. Equal OrderIDs return 0, and because List.Sort
    /// is unstable their relative order is not kept.
    /// </summary>
    int ItemSort(DataEquipment leftItem, DataEquipment rightItem)
    {
        if (leftItem.OrderID < rightItem.OrderID)
        {
            return -1;
        }
        if (leftItem.OrderID > rightItem.OrderID)
        {
            return 1;
        }
        return 0;
    }

    private void OnEnable()
    {
        // OnEquipRewardHandler runs when VideoAPI raises its equipment event.
        VideoAPI.Instance.AddGetEquieEvent(OnEquipRewardHandler);
    }

    private void OnDisable()
    {
       
    }
    public static List<HatId> expire_Equip_index_Hat = new List<HatId>();
    public static List<HandId> expire_Equip_index_Hand = new List<HandId>();

    /// <summary>
    /// Uses freeEquip_index as the equipment id. curTime is scaled by 1000 before
    /// set_RemainingTime, so curTime 5 gives 5000. The local save runs before SaveToServer, and
    /// getTime and getTimes are then called for the same index.
    /// </summary>
    void OnEquipRewardHandler()
    {
        UInt32 index = freeEquip_index;
        Debuger.Log(LOGID.Old, "视频广告关闭通知Result");
        long timeS = DailyTimeController.Instance.curTime * 1000;
        Custmoize.Instance.set_RemainingTime(index, timeS);

        SaveManager.Instance.Save(SaveDataType.MainMenuSaveData, false);
        SaveManager.Instance.SaveToServer();

        Custmoize.Instance.getTime(index);
        Custmoize.Instance.getTimes(index);

    }

    public void getGameConfig(string str)
    {
        // Expects at least three comma-separated fields, in the order channel name, channel id,
        // game id, e.g. "tx,ch1,g1". With fewer fields getloginPar throws
        // IndexOutOfRangeException, and the fields after the missing one keep their old values.
        Debuger.Log(LOGID.Old, "返回的配置参数" + str);
        channelName = getloginPar(str, 0, ',');
        channelID = getloginPar(str, 1, ',');
        gameID = getloginPar(str, 2, ',');
      

    }

    public void video_Show(string str)
    {
        Debuger.Log(LOGID.Old, "视频广告展示结果");
        // Only the exact string "suc" sets the flag and calls VideoImP; any other text, "SUC"
        // included, clears it. video_Close and video_State follow the same rule.
        if (str == "suc")
        {
            videoShow = true;
            VideoImP.showVideo();
        }
        else
            videoShow = false;
    }
    public void video_Close(string str)
    {
        Debuger.Log(LOGID.Old, "视频广告关闭结果" + str);

        if (str == "suc")
        {
            videoClose = true;
            VideoImP.closeVideo();
        }
        else
            videoClose = false;


    }
    public void video_State(string str)
    {
        Debuger.Log(LOGID.Old, "视频广告请求结果" + str);
        if (str == "suc")
            videoAdv = true;
        else
            videoAdv = false;
    }

    public static string orderIDs = "uu5t67y36l";
    public void getOrderID (string orderID)
    {
        // Overwrites the static orderIDs with the last id received.
        orderIDs = orderID;
        Debuger.Log(LOGID.Old, "获取的订单ID" + orderID+"啦啦啦"+ orderIDs);
       

    }

    public void getLoginResult(string loginResult)
    {

        Debuger.Log(LOGID.Old, "登陆成功的参数" + loginResult);

        getloginPar(loginResult, 1);




    }
    /// <summary>
    /// Splits on '|' and returns the field at index, e.g. "a|b|c" with index 1 gives "b". An index
    /// past the last field throws IndexOutOfRangeException, and null input throws
    /// NullReferenceException.
    /// </summary>
    public string getloginPar(string loginResult, int index)
    {
        string[] arr = loginResult.Split('|');

        return arr[index];
    }
    /// <summary>
    /// Same lookup with a separator chosen by the caller; getGameConfig uses ','.
    /// </summary>
    public string getloginPar(string loginResult, int index,char name)
    {
        string[] arr = loginResult.Split(name);

        return arr[index];
    }

    public void initFail(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);

    }

    public void initSuccess(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);

    }

    public void logSuccess(string str)
    {
         // The user id is the second '|' field of the login string.
         userId= getloginPar(str, 1);

        Debuger.Log(LOGID.Old, "返回的参数" + str);
    }

    public void logSwicthSuccess(string str)
    {
        JSData.inst.restartAPP();
        Debuger.Log(LOGID.Old, "返回的参数");
    }
    public void logSwitchFail(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);
    }
    public void logCanel(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);
    }

    public void logFail(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);
    }

    public void onUserLogout(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);

    }

    public void realNameAuthenticate(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);
    }

    public void payGetOrderId(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);
    }

    public void paySuccess(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);

        // str needs at least seven '|' fields: for "A|B|C|d|e|f|6", orderInfo is "A|B|C",
        // productId is "B" and Amount is "6". The order is stored only when no other order is
        // pending, but success is reported either way. int.Parse throws on a non-integer amount
        // such as "6.00", after SuperSDKImpl has already been called.
        string orderInfo = getloginPar(str, 0) + "|" + getloginPar(str, 1) + "|" + getloginPar(str, 2);
        if(!existenceOrder())
        {
            addmsyQueue(orderInfo);
        
        }

        string productId = getloginPar(orderInfo, 1);
     string Amount = getloginPar(str, 6);
        Debuger.Log(LOGID.Old, "需要传入的支付参数订单号" + orderInfo + "商品ID" + productId+ "金额"+ Amount);
        SuperSDKImpl.OnPaySuccesss(orderInfo, productId, Amount);
        JSData.inst.sylanix_calljspaySuc(orderInfo, int.Parse( Amount));
        TDGAVirtualCurrency.OnChargeSuccess(getloginPar(str, 0));
    }
    public void paySuccesshuawei(string str)
    {

        // Passes the raw callback string on without parsing it.
        GameNetManager.singleton.SendSuperSdkPurchase(str);

    }

    public void payCanel(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);
        // Cancel and failure end the same way, through SuperSDKImpl.OnPayFailed.
        SuperSDKImpl.OnPayFailed();
    }

    public void payFail(string str)
    {
        Debuger.Log(LOGID.Old, "返回的参数" + str);
        SuperSDKImpl.OnPayFailed();

    }

    public void Exit(string str)
    {


        // These are substring tests on the callback text. "sylanixGame" is checked first, so a
        // string holding both markers takes this branch; text with neither marker does nothing.
        if (str.Contains("sylanixGame"))//退出游戏(sdk没有接口)
        {
         
            Debuger.Log(LOGID.Old, "游戏退出");
            Debuger.Log(LOGID.Old, "用户点击返回键了，但是是系统的退出不需要 关闭插屏广告！");

          
            MainMenuControllerPanel.isPlayGG = false;
            GuiPanelManager.Instance.onBackToPer();
        }
        else if (str.Contains("sylanixChanne"))
        {
         //退出游戏(sdk接口移除菜单调用)
            Debuger.Log(LOGID.Old, "渠道退出");

            GenericMessageData.SureToQuit_ser();
        }
    }

    private void OnApplicationQuit()
    {
    }

    public void addmsyQueue(string orderid)
    {

       
        // Only one pending order is kept: the first id stored stays until delAtOrderId removes the
        // key, and later ids are dropped.
        if (!PlayerPrefs.HasKey("sylanixSingletransfer"))
        {
            PlayerPrefs.SetString("sylanixSingletransfer", orderid);
        }

    }

    public void msypayQueue()
    {
        string orderInfo = PlayerPrefs.GetString("sylanixSingletransfer");
        // Needs a stored order with at least two '|' fields, otherwise getloginPar throws; only
        // the product id field is sent to the server.
        string productId = getloginPar(orderInfo, 1);
       
        Debuger.Log(LOGID.Old, "需要传入的支付参数订单号" + orderInfo + "商品ID" + productId);

        GameNetManager.singleton.SendSuperSdkPurchase(productId);
    }

    public void delAtOrderId()
    {
        if (PlayerPrefs.HasKey("sylanixSingletransfer"))
        {
            Debuger.Log(LOGID.Old, "删除真正的订单");
            PlayerPrefs.DeleteKey("sylanixSingletransfer");
        }

        // After the deletion, existenceOrder returns false, which this log shows.
        Debuger.Log(LOGID.Old, existenceOrder() + "删除之后的结果");
    }

    public bool existenceOrder()
    {
       
        if (PlayerPrefs.HasKey("sylanixSingletransfer"))
        {
            return true;
        }
        return false;
    }

    private void OnApplicationFocus(bool isFocus)
    {

        if (isFocus)
        {//重获焦点

        }

    }
    private void OnApplicationPause(bool isPause)//暂停游戏：打开其他Activity或回到桌面时
    {

        

        // On pause, JSData.sev is stored as SystemTime before the save and client exit, so
        // checkOverTime and waitTime can measure the gap later. Any exception is logged instead of
        // escaping the callback. On resume, the fight panel is asked to refresh.
        if (isPause)
        {
            try
            {
                RefreshContent = false;
                SaveManager.Instance.SystemTime = JSData.sev;
               
                Debuger.Log(LOGID.Old, SaveManager.Instance.SystemTime+"游戏结束时间");


                SaveManager.Instance.Save(SaveDataType.MainMenuSaveData, false);
                ClientMain.singleton.Exits();
            }
            catch (Exception e)
            {

                Logger.LogError(e.ToString());
            }
        }
        else
        {
            DlgFightMain.singleton.RequestFreshPanel();

            Debuger.Log(LOGID.Old, "游戏开始  万物生机");
        }

    }

    public void checkOverTime(uint setvertime)
    {
        Debuger.Log(LOGID.Old, setvertime +  "游戏开始时间" + SaveManager.Instance.SystemTime + "游戏结束时间");
        Debuger.Log(LOGID.Old, "两次时间的差值"+(setvertime - SaveManager.Instance.SystemTime));
        // Disconnects only when the gap is above 30: 1000 against a saved 960 gives 40 and
        // disconnects, while 990 gives 30 and keeps the connection.
        if ((setvertime - SaveManager.Instance.SystemTime) >30)
        {
            Debuger.Log(LOGID.Old, "断掉连接");
            GameNetManager.singleton.DisConnect();
        }
      
    }

    private IEnumerator waitTime()//游戏获得焦点
    {

        yield return new WaitForSeconds(1.2f);
        Debuger.Log(LOGID.Old, JSData.sev + "游戏开始时间" + SaveManager.Instance.SystemTime + "游戏结束时间");
        Debuger.Log(LOGID.Old, "两次时间的差值" + (JSData.sev - SaveManager.Instance.SystemTime));
        // Same 30 threshold as checkOverTime, but compared against JSData.sev after a 1.2 second
        // wait, which WaitForSeconds counts in scaled game time.
        if ((JSData.sev - SaveManager.Instance.SystemTime) >30)
        {
            Debuger.Log(LOGID.Old, "断掉连接");
            GameNetManager.singleton.DisConnect();
        }
    }



    /// <summary>
    /// /断网重新连接
    /// </summary>
    /// <returns></returns>
    IEnumerator timeConect()
    {
        yield return new WaitForSeconds(0.5f);
        // After 0.5 s, nothing more happens while a login is in progress. Only when the client is
        // not logged in does it ask NotifyController for a network-failure notice, with
        // ConnectToServerWithTips as the callback.
        if (GameNetManager.singleton.IsLoginning)
        {
            yield return new WaitForSeconds(0.001f);

        }
        else
        {

            if (!GameNetManager.singleton.IsLogin)
            {
                NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", GameNetManager.singleton.ConnectToServerWithTips, "WeakNetwork");

                yield return new WaitForSeconds(0.00001f);
            }
        }

    }

    public static string itemName = "道具名称";
    public static string itemDes = "技能描述";

    public static bool videoAdv = false;
    public static bool videoClose = false;
    public static bool videoShow = false;

    /// <summary>
    /// The text after each ';' is part of the string value itself, not a C# comment.
    /// </summary>
    public static string baType1 = "ROLE_CREATE;//角色创建类型上报";
    public static string baType2 = "ENTER_SERVE;//进入服务器(进入游戏后)R";
    public static string baType3 = "LEVEL_UP;//角色等级升级上报";
    public static string baType4 = "EXIT_SERVER;//角色退出游戏时调用该接口。 （包括用户退出游戏、用户注销角色账号）";


    public static bool RefreshContent = false;


    /// <summary>
    /// These are defaults until getGameConfig overwrites channelName, channelID and gameID.
    /// </summary>
    public static string channelID ="gamegsappch009";



    public static string gameID = "gamegsapp054";

    public static string channelName ="tx";

   
    public static string x = "2.0.0";

    public static string y = "200";

    private void Update()
    {
        // Only on Android does a Home key press in a frame call ClientMain.Exits.
        if(Application.platform== RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Home))
        {
            ClientMain.singleton.Exits();
        }
    }

    public void FixedUpdate()
    {
    }
}
