/*
 * Handles in-app purchases: it builds product ID strings, keeps a fixed price table, starts
 * payments through the pay plugin, and confirms orders with the server. Unfinished orders are
 * confirmed by polling. IDs wait in m_sOrderIdQueue, and a repeat timer named requestSdkPurchase
 * sends the head every 2 seconds. PayChargeReponse dequeues the head on a success code and
 * restarts polling for the next ID after 1 second. Init must run first so the plugin's pay events
 * reach this class. RefreashProductPriceInfo must run before GetProductPrice returns anything but
 * "--".
 */
using System;
using System.Collections.Generic;
using Assets.Plugins.JSDataSDK;
using Common;
using DG.Tweening;
using Game;
using Elvizo;
using UnityEngine;
using XPlugin;
using ProtobufProtocol.Dragon;
using ProtobufProtocol.Climb;
using Client.UI;
using Client.GameMain;
using Client.UI.UICommon;
using Client.UI.Lobby;

public class ShopManager : Singleton<ShopManager>
{
    private const string MONEYKEY = "text_global_currencySign";

    private string shopDes = "测试";
    private string shopName = "测试";
    /// <summary>
    /// Set to true by ShowSuperSDkPurchase before its checks, so it stays true even when that
    /// method returns early.
    /// </summary>
    public static bool onPayRequest = false;

    /// <summary>
    /// Timeout countdown read by Update; while the flag is set, the remaining seconds drop by frame
    /// time until they reach zero.
    /// </summary>
    private bool m_bIsCountTime = false;
    private float m_fCountDownTime = 0.0f;

    /// <summary>
    /// Order IDs waiting for server confirmation; the polling timer always sends the head, and only
    /// PayChargeReponse removes it.
    /// </summary>
    private Queue<string> m_sOrderIdQueue = new Queue<string>();

    private string m_sMoneySign = "¥";
    /// <summary>
    /// Maps product ID to price text; filled by RefreashProductPriceInfo and read by
    /// GetProductPrice.
    /// </summary>
    private Dictionary<string, string> m_productPriceDic = new Dictionary<string, string>();

    public string MoneySign
    {
        // Reads the localized currency sign on every access; the setter is empty, so assigning
        // MoneySign has no effect.
        get {return Singleton<GameManager>.singleton.GetUniformString(MONEYKEY); }
        private set {}
    }

    public void Init()
    {
        // Both SuperSdkPayFailedHandler and OnGameRankPayFailedHandler are registered for the
        // failure event.
        XPluginAPI.instance.RegisterSuperSdkPaySuccessEvent(SuperSdkPaySuccessHanadler);
        XPluginAPI.instance.RegisterSuperSdkPayFailedEvent(SuperSdkPayFailedHandler);
        XPluginAPI.instance.RegisterSuperSdkPayFailedEvent(this.OnGameRankPayFailedHandler);
    }

    public string GetIOSProductIds()
    {
        string productIds = string.Empty;

        // Entries whose PurchaseID is "0" are skipped; IDs "a", "0", "b" give "a|b".
        DataShopManager.Instance.DataList.ForEach((shopdata) =>{
            if(shopdata.PurchaseID != "0")
            {
                productIds += shopdata.PurchaseID + "|";
            }
        });

        if(!string.IsNullOrEmpty(productIds))
        {
            // Drops the trailing separator; if no ID qualifies, the empty string is returned
            // unchanged.
            return productIds.Substring(0, productIds.Length - 1);
        }

        return productIds;
    }

    public string GetAndroidProductIds(bool isFistSegment)
    {
        string productIds = string.Empty;
        // Splits at Count/2 rounded down, so with 5 entries the first segment covers indices 0–1
        // and the second 2–4.
        int productNumPerSegment = (int)(DataShopManager.Instance.DataList.Count / 2);

        if(isFistSegment)
        {
            // 前半部分
            for(int i=0;i<productNumPerSegment;i++)
            {
                var shopdata = DataShopManager.Instance.DataList[i];
                if(shopdata.PurchaseID != "0")
                {
                    productIds += shopdata.PurchaseID + "|";
                }
            }
        }
        else
        {
            // 后半部分
            for(int i=productNumPerSegment;i<DataShopManager.Instance.DataList.Count;i++)
            {
                var shopdata = DataShopManager.Instance.DataList[i];
                if(shopdata.PurchaseID != "0")
                {
                    productIds += shopdata.PurchaseID + "|";
                }
            }
        }
            

        if(!string.IsNullOrEmpty(productIds))
        {
            return productIds.Substring(0, productIds.Length - 1);
        }

        return productIds;
    }


    public void RefreashProductPriceInfo(string callBackMsg)
    {
        // Prices are fixed text, identical in every platform branch and independent of
        // callBackMsg. Dictionary.Add throws on a key already present; the Android and fallback
        // branches catch and log that, while the iPhone branch lets it propagate.
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debuger.Log(LOGID.Old, "添加商品信息");
            m_productPriceDic.Add("elvizo3_gem_20", "6");
            m_productPriceDic.Add("elvizo3_gem_45", "12");
            m_productPriceDic.Add("elvizo3_gem_120", "30");
            m_productPriceDic.Add("elvizo3_gem_300", "68");
            m_productPriceDic.Add("elvizo3_gem_600", "120");
            m_productPriceDic.Add("elvizo3_cha_pikachu", "12");
            m_productPriceDic.Add("elvizo3_cha_mouse", "6");
            m_productPriceDic.Add("elvizo3_cha_tiger", "32");
            m_productPriceDic.Add("elvizo3_cha_bunny", "6");
            m_productPriceDic.Add("elvizo3_cha_pumpkin", "68");
            m_productPriceDic.Add("elvizo3_cha_snowman", "45");
            m_productPriceDic.Add("elvizo3_cha_puffer", "12");
            m_productPriceDic.Add("elvizo3_avatar_wizard_r", "6");
            m_productPriceDic.Add("elvizo3_avatar_loli_r", "6");
            m_productPriceDic.Add("elvizo3_avatar_naruto_r", "6");
            m_productPriceDic.Add("elvizo3_bundle_newbie", "6");
            m_productPriceDic.Add("elvizo3_bundle_dailycoin", "2");
            
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            try
            {
                Debuger.Log(LOGID.Old, "添加商品信息");
                 m_productPriceDic.Add("elvizo3_gem_20", "6");
                m_productPriceDic.Add("elvizo3_gem_45", "12");
                m_productPriceDic.Add("elvizo3_gem_120", "30");
                m_productPriceDic.Add("elvizo3_gem_300", "68");
                m_productPriceDic.Add("elvizo3_gem_600", "120");
                m_productPriceDic.Add("elvizo3_cha_pikachu", "12");
                m_productPriceDic.Add("elvizo3_cha_mouse", "6");
                m_productPriceDic.Add("elvizo3_cha_tiger", "32");
                m_productPriceDic.Add("elvizo3_cha_bunny", "6");
                m_productPriceDic.Add("elvizo3_cha_pumpkin", "68");
                m_productPriceDic.Add("elvizo3_cha_snowman", "45");
                m_productPriceDic.Add("elvizo3_cha_puffer", "12");
                m_productPriceDic.Add("elvizo3_avatar_wizard_r", "6");
                m_productPriceDic.Add("elvizo3_avatar_loli_r", "6");
                m_productPriceDic.Add("elvizo3_avatar_naruto_r", "6");
                m_productPriceDic.Add("elvizo3_bundle_newbie", "6");
                m_productPriceDic.Add("elvizo3_bundle_dailycoin", "2");

            }
            catch (System.Exception ex)
            {
                Debuger.Log(LOGID.Old, "*************************发生JSON解析异常****************");
                Debuger.Log(LOGID.Old, ex.ToString());
            }
        }
        else
        {
            try
            {
                m_productPriceDic.Add("elvizo3_gem_20", "6");
                m_productPriceDic.Add("elvizo3_gem_45", "12");
                m_productPriceDic.Add("elvizo3_gem_120", "30");
                m_productPriceDic.Add("elvizo3_gem_300", "68");
                m_productPriceDic.Add("elvizo3_gem_600", "120");
                m_productPriceDic.Add("elvizo3_cha_pikachu", "12");
                m_productPriceDic.Add("elvizo3_cha_mouse", "6");
                m_productPriceDic.Add("elvizo3_cha_tiger", "32");
                m_productPriceDic.Add("elvizo3_cha_bunny", "6");
                m_productPriceDic.Add("elvizo3_cha_pumpkin", "68");
                m_productPriceDic.Add("elvizo3_cha_snowman", "45");
                m_productPriceDic.Add("elvizo3_cha_puffer", "12");
                m_productPriceDic.Add("elvizo3_avatar_wizard_r", "6");
                m_productPriceDic.Add("elvizo3_avatar_loli_r", "6");
                m_productPriceDic.Add("elvizo3_avatar_naruto_r", "6");
                m_productPriceDic.Add("elvizo3_bundle_newbie", "6");
                m_productPriceDic.Add("elvizo3_bundle_dailycoin", "2");
            }
            catch (System.Exception ex)
            {
                Debuger.Log(LOGID.Old, "*************************发生JSON解析异常****************");
                Debuger.Log(LOGID.Old, ex.ToString());
            }

        }


    }

    public string GetProductPrice(string productId)
    {
        // Unknown IDs are logged and return "--" instead of a number.
        if(m_productPriceDic.ContainsKey(productId))
        {
            return m_productPriceDic[productId];
        }

        Debuger.Log(LOGID.Old, "不存在商品的配置,ID：" + productId);

        return "--";
    }


    /// <summary>
    /// Must be called every frame from outside for the countdown to advance. On timeout it shows
    /// the network-failure dialog once, hides the loading overlay when that dialog is confirmed,
    /// and clears the flag so it does not fire again.
    /// </summary>
    public void Update()
    {
        if(m_bIsCountTime)
        {
            if(m_fCountDownTime > 0.0f)
            {
                m_fCountDownTime -= Time.deltaTime;
            }
            else
            {
                // 超时
                NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", () =>
                {
                    DlgBase<DlgCommonLoading, DlgCommonLoadingBehaviour>.singleton.SetVisible(false);
                });

                m_fCountDownTime = 0.0f;
                m_bIsCountTime = false;
            }
        }
    }

    public void RefreshUnFinishOrder(UnfinishedOrdersS unfinishedOrders)
    {
        // New IDs go behind any already queued, so older orders are confirmed first.
        unfinishedOrders.Orders.ForEach((orderInfo) => 
        {
            m_sOrderIdQueue.Enqueue(orderInfo.OrderId);
        });

        // Polling starts only when something is queued; StartRequestSdkPurchase adds no second
        // poll timer if one exists.
        if(m_sOrderIdQueue.Count > 0)
        {
            DlgBase<DlgCommonLoading, DlgCommonLoadingBehaviour>.singleton.SetVisible(true);
            StartRequestSdkPurchase();
        }
    }

    /// <summary>
    /// Builds a display label from the shop type. Type 2 appends the count, so y = 20 gives the
    /// label followed by "(20)". Type 3 looks up x as a localized string key. Types 1 and 4–7 use
    /// fixed labels, and any other type keeps the default. y and x matter only for types 2 and 3.
    /// </summary>
    public string getshopInfo(int y,int type,string x)
    {
        string shopInfo = "当前商品";
        switch(type)
        {
            case 1:
                shopInfo = "头像";
            break;
            case 2:
                shopInfo = "钻石包(" + y + ")";
            break;
            case 3:
                shopInfo = Singleton<GameManager>.singleton.GetUniformString(x);
            break;
            case 4:
                shopInfo = "广告";
            break;
            case 5:
                shopInfo = "装备";
            break;
            case 6:
                shopInfo = "新手礼包";
            break;
            case 7:
                shopInfo = "每日礼包";
            break;
        }
        return shopInfo;
    }

    public void ShowSuperSDkPurchase(DataShop shopData)
    {
        // The price text must parse as a number. shopDes and shopName receive the same label
        // because both come from identical getshopInfo calls.
        long productPrice = long.Parse(Singleton<ShopManager>.singleton.GetProductPrice(shopData.PurchaseID));
        shopDes = getshopInfo(shopData.ItemCount,JSData.type_bye,shopData.ItemName);
        shopName = getshopInfo(shopData.ItemCount,JSData.type_bye,shopData.ItemName);
        Debuger.Log(LOGID.Old, productPrice+"实际商品价格"+shopDes+"商品描述"+shopName+"商品名称");
        //第三方订单生成

        msyandroidCallback.orderIDs = ((DailyTimeController.Instance.curTime * 1000).ToString() + "Yik87");
        // The order ID prefix above is the current time multiplied by 1000 plus a fixed suffix,
        // stored statically on msyandroidCallback. This flag is set before the checks below, so it
        // stays set even if they fail.
        onPayRequest = true;
        Debuger.Log(LOGID.Old, "调用SuperSDK支付");


        // Without purchase permission the player sees a disconnected tip; an item ID unknown to
        // DataItemManager ends the method silently.
        if(!GameNetManager.singleton.IsAllowSdkPurchase())
        {
            Debuger.Log(LOGID.Old, "没有网络请求");
            NotifyController.Instance.NotifyTip("text_global_tipDisconnected");
            return;
        }
        if (DataItemManager.Instance.GetDataByItemId(shopData.ItemId) == null) {
            return;
        }
        Debuger.Log(LOGID.Old, "有网络请求");    
            // A new payment starts only when msyandroidCallback reports no existing order.
            // Otherwise a tip is shown, plus an OK/Cancel dialog whose action is msypayQueue.
            if (!AbsBehaviour<msyandroidCallback>.Instance.existenceOrder()) {
                sylanixPayInfo sylanixPayInfo = new sylanixPayInfo();        
                sylanixPayInfo.count = 1; //购买数量，必填项
                // The price text is multiplied by 10, so a price of "6" is sent as 60.
                sylanixPayInfo.orice = int.Parse(Singleton<ShopManager>.singleton.GetProductPrice(shopData.PurchaseID)) * 10;
                // Joins the time-based prefix, purchase ID and player ID with "|"; prefix P,
                // product X and player 7 give "P|X|7".
                String orderID = msyandroidCallback.orderIDs + "|" + shopData.PurchaseID + "|" + AccountDataManager.singleton.playerId.ToString();
                sylanixPayInfo.orderID = orderID; //厂商方订单号，必填项
                sylanixPayInfo.productDesc = shopDes;//商品描述，必填项
                sylanixPayInfo.oroductName = shopName;//商品名称，必填项
                sylanixPayInfo.extendData = string.Empty;    //游戏透传数据，非必填项。最大长度1000个字符   
                sylanixPayInfo.pointRate = 1; //充值金额和购买代币的比例  如果是可配置的服务器这个参数是选配   最好让选配的默认值等于1
                sylanixPayInfo.moneyName = "钻石";//给平台显示的币种名字，可以选填，不填就是传入的代币名字  举个例子，比如代币是玻璃珠，那都玩家显示的就是玻璃珠

                sylanixRoleInfo sylanixRoleInfo = new sylanixRoleInfo();    
                sylanixRoleInfo.gameName = "永不言弃3";//游戏名称
                sylanixRoleInfo.roleID = Convert.ToInt64(AccountDataManager.singleton.playerId);    //角色RoleId，必填项,获取不到也要传默认值
                sylanixRoleInfo.roleName = AccountDataManager.singleton.playerName; //角色名称，必填项,获取不到也要传默认值
                sylanixRoleInfo.roleCreateTime = 0L;  //角色创建时间 long类型必须是毫秒值，非必填项
                sylanixRoleInfo.gender = "无";  //角色性别，非必填项
                sylanixRoleInfo.zoneID = 0L; //角色服务器id，非必填项
                sylanixRoleInfo.zoneName = "76813";//角色服务器名称，非必填项
                sylanixRoleInfo.roleLevel = 0;//角色等级，非必填项
                sylanixRoleInfo.roleCapacity = 0L;//角色战力，非必填项
                sylanixRoleInfo.vcBalance = 0L;//角色游戏币余额，非必填项
                sylanixRoleInfo.vipLevel = 0;//vip等级，非必填项
                sylanixRoleInfo.Power = 0;//玩家在帮会的职位，非必填项
                sylanixRoleInfo.guildID = 0L;//帮会ID，非必填项
                sylanixRoleInfo.guildName = "无";//帮会名称，非必填项
                sylanixRoleInfo.guildLevel = 0;//帮会等级，非必填项
                sylanixRoleInfo.guildLeaderID = 0L;//帮会帮主的角色ID，非必填项
                sylanixRoleInfo.professionid = 0L;//职业编码，非必填项
                sylanixRoleInfo.Profession = "无";//职业名称，非必填项
                sylanixRoleInfo.partyroleID = 0L;//社会关系类型编码，非必填项
                sylanixRoleInfo.partyroleName = "无";//社会关系类型，非必填项


                XPluginAPI.instance.SylanixSdkPay(sylanixPayInfo, sylanixRoleInfo);
            } else {
                NotifyController.Instance.NotifyTip("存在调单情况 请先完成补单操作");
                NotifyController.Instance.NotifyOKCancelDlg("push_title_Notice", "push_text_Notice",AbsBehaviour<msyandroidCallback>.Instance.msypayQueue);
                return;
            }
  
    }

    public void PayChargeReponse(ChargeOrderS orders)
    {
        Debuger.Log(LOGID.Old, "*************PayChargeReponse**********");
        Debuger.Log(LOGID.Old, "order code: " + orders.Code);
        Debuger.Log(LOGID.Old, "orderId: " + orders.OrderId);
        // A non-zero code or an empty queue ends here. Otherwise the head is removed without
        // comparing it to orders.OrderId, so responses are matched to queued orders by arrival
        // order only.
        if(orders.Code != 0 || m_sOrderIdQueue.Count == 0)
        {
            Debuger.Log(LOGID.Old, "EC!=OK");
            return;
        }

        Debuger.Log(LOGID.Old, "before m_sOrderIdQueue.Count: " + m_sOrderIdQueue.Count);
        string orderid = m_sOrderIdQueue.Dequeue();
        Debuger.Log(LOGID.Old, "after m_sOrderIdQueue.Count: " + m_sOrderIdQueue.Count);

        DlgBase<DlgCommonLoading, DlgCommonLoadingBehaviour>.singleton.SetVisible(false);

        // Stops the timeout countdown and the current poll timer before checking whether more
        // orders remain.
        m_fCountDownTime = 0.0f;
        m_bIsCountTime = false;

        Debuger.Log(LOGID.Old, "停止再次请求");

        TimerManager.Instance.DestroyTimer("requestSdkPurchase");

        if(m_sOrderIdQueue.Count > 0)
        {
            Debuger.Log(LOGID.Old, "m_sOrderIdQueue.Count > 0:停止再次请求");
            DlgBase<DlgCommonLoading, DlgCommonLoadingBehaviour>.singleton.SetVisible(true);

            // After a 1-second pause, a new 2-second poll starts for the new head. If a
            // requestSdkPurchase timer still exists, nothing is added and the case is only logged.
            TimerManager.Instance.AddDelayTimer("requestSdkPurchaseNext", 1.0f, () =>
                {
                    if(!TimerManager.Instance.HasTimer("requestSdkPurchase"))
                    {
                        Debuger.Log(LOGID.Old, "轮询下一个订单");
                        TimerManager.Instance.AddRepeatTimer("requestSdkPurchase", 2.0f, () => 
                        {
                            Singleton<GameNetManager>.singleton.SendSuperSdkPurchase(m_sOrderIdQueue.Peek()); 
                        });
                    }
                    else
                    {
                        Debuger.Log(LOGID.Old, "*********requestSdkPurchase  还存在 *************");
                    }
                }
            );

            
        }

        
    }

    void SuperSdkPaySuccessHanadler(string orderId, string productId, string amount)
    {
        Debuger.Log(LOGID.Old, "支付成功" + orderId + "df" + productId + "数量" + amount);
        // Sends the product ID, not the order ID, to the confirmation request, bypassing
        // m_sOrderIdQueue.
        Singleton<GameNetManager>.singleton.SendSuperSdkPurchase(productId);
    }

    void StartRequestSdkPurchase()
    {
        // The repeat timer peeks at the queue head on each tick, so the ID sent changes only after
        // PayChargeReponse dequeues.
        TimerManager.Instance.AddDelayTimer("paySuccess", 1.0f, () =>
        {
            if(!TimerManager.Instance.HasTimer("requestSdkPurchase"))
            {
                TimerManager.Instance.AddRepeatTimer("requestSdkPurchase", 2.0f, () => 
                {
                    Debuger.Log(LOGID.Old, "再次请求支付");
                    Singleton<GameNetManager>.singleton.SendSuperSdkPurchase(m_sOrderIdQueue.Peek()); 
                });
            }
        });
    }

    void SuperSdkPayFailedHandler()
    {
        Debuger.Log(LOGID.Old, "支付失败");
        // Only a tip is shown; the loading overlay and the timers are left as they are.
        NotifyController.Instance.NotifyTip("text_global_tipPrchsFl");
    }

    private void OnGameRankPayFailedHandler()
    {
        // Does nothing while the money emergency dialog is open; otherwise, if the revive dialog
        // is open, its IsCounting is set to true.
        if (DlgBase<DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton.IsVisible()){
            return ;
        }
        if (DlgBase<DlgRevive, DlgReviveBehaviour>.singleton.IsVisible()){
            DlgBase<DlgRevive, DlgReviveBehaviour>.singleton.IsCounting = true;
        }
        return ;
    }
}
