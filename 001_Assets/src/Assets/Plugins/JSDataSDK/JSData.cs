/*
 * A scene component that connects game code to a platform service layer. The first JSData to run
 * Awake builds an AndroidJSDataImpl, stores itself in inst and requests configuration. Its Start
 * then schedules initAllSdk after 0.1 s and, once per run, onLogin after 2 s. Every public method
 * passes its arguments unchanged to the stored JSDataImpl, so the native side sees calls in the
 * order game code makes them. The static flags isEnable and enter are shared by all instances, so
 * setup and login happen once even when the component is loaded again with a new scene.
 */
using System.Collections.Generic;
using Assets.Plugins.JSDataSDK;
using System.Collections;
using UnityEngine;

namespace Assets.Plugins.JSDataSDK
{

    public class JSData : MonoBehaviour
    {

        /// <summary>
        /// Becomes true once a bridge exists. A later JSData sees it and skips building, so its
        /// jsdata stays null and only inst holds a working bridge.
        /// </summary>
        public static bool isEnable;

        /// <summary>
        /// Makes sure only the first Start schedules the delayed login; any later JSData that
        /// starts skips it.
        /// </summary>
        public static bool enter;

        /// <summary>
        /// The platform bridge. It is set only in the Awake that first finds isEnable false; on any
        /// other instance it stays null.
        /// </summary>
        private JSDataImpl jsdata;

        //需求分享，兑换，绑定银行卡开放 开关

        //分享开关
        public static int shareOpen = 1; //ON为1，OFF为0

        //兑换开关
        public static int exchangeOpen = 1; //ON为1，OFF为0

        //新渠道数据
        public static bool openNew = true;//默认开

        //b站开关数据
        public static bool bilibiliCenter = true; //默认开

        public static uint sev;

        public static bool openGB;

        public static int type_bye;
        public enum BuyType { revive = 8 }

        /// <summary>
        /// The instance that built the bridge. Call the forwarding methods through it, because they
        /// use jsdata without a null check.
        /// </summary>
        public static JSData inst;

        public List<int> startlist = new List<int>();
        public List<int> endlist = new List<int>();

        void Awake()
        {

            if (!isEnable)
            {
                Debug.Log("dd");

                inst = this;

                // The constructor also checks and sets isEnable. It still reads false here,
                // because the assignment below has not run yet, so it creates its Java class
                // handle.
                jsdata = new JSDataSDK.Android.AndroidJSDataImpl(gameObject);

                if (jsdata != null)
                {
                    // Configuration is requested immediately in Awake, before the SDK
                    // initialisation and login that Start delays.
                    jsdata.getConfig();
                }
                isEnable = true;
            }                               
        }

        // Use this for initialization
        void Start()
        {

            if (!enter)
            {
                // With the 0.1 s init delay below, the first run calls the bridge in this order:
                // getConfig in Awake, initAllSdk at 0.1 s, onLogin at 2 s.
                StartCoroutine(DelayLogin());
                enter = true;
            }

            // Only the instance that built the bridge initialises the SDK; a later instance with a
            // null jsdata skips this.
            if (jsdata != null)
            {
                StartCoroutine(DelayInit());
            }

        }

        public void restartAPP()
        {
            jsdata.callrestartAPP();
        }

        IEnumerator DelayInit()
        {
            yield return new WaitForSeconds(0.1f);
            jsdata.initAllSdk();
        }

        IEnumerator DelayLogin()
        {
            yield return new WaitForSeconds(2f);
            jsdata.onLogin();
        }

        /*JSDataSDK Call*/


        public void onPay(int count, long amountByCent, string gameOrderID, string description, string productName, string extendsData, int Rate, string gameMoneyName, string gameName, long roleID, string roleName, long roleCreateTime,
      string gender, long zoneID, string zoneName, int roleLevel, long roleCapacity, long vcBalance, int vipLevel, int Power, long guildID, string guildName, int guildLevel, long guildLeaderID, long professionid, string Profession,
      long partyroleID, string partyroleName)
        {
            // All 28 arguments are passed by position. The parameter order here must stay aligned
            // with JSDataImpl.onPay and its implementation.
            jsdata.onPay(count, amountByCent, gameOrderID, description, productName, extendsData, Rate, gameMoneyName, gameName, roleID, roleName, roleCreateTime, gender, zoneID, zoneName, roleLevel, roleCapacity, vcBalance, vipLevel, Power, guildID, guildName, guildLevel, guildLeaderID, professionid, Profession, partyroleID, partyroleName);
        }

        public void onSetupSpotAd()
        {
            jsdata._setupSpotAd();
        }


        public void onSetupSplshAd()
        {
            jsdata._setupSplshAd();
        }

        public void onSetupVideoAd()
        {
            jsdata._setupVideoAd();
        }

        public void onSetupShowBannerAd()
        {
            jsdata._showBanner();

        }

        public void onSetupCloseBannerAd()
        {
            jsdata._closeBanner();
        }

        public void exit()
        {
            jsdata._CallExit();
        }

        public void onLogin()
        {
            jsdata.onLogin();
        }

        public void onallInit()
        {
            jsdata.initAllSdk();
        }

        public void getOrderIDUnity()
        {
            jsdata.callOrderID();
        }

        public void callRePortRoleInfo(string gameName, long roleID, string roleName, long roleCreateTime,
             string gender, long zoneID, string zoneName, int roleLevel, long roleCapacity, long vcBalance, int vipLevel, int Power,
             long guildID, string guildName, int guildLevel, long guildLeaderID, long professionid, string Profession,
              long partyroleID, string partyroleName, string RoleType)
        {
            // 21 arguments ending with RoleType, passed by position in the same order as
            // JSDataImpl.onCallrePortRoleInfo declares them.
            jsdata.onCallrePortRoleInfo(gameName, roleID, roleName, roleCreateTime,
             gender,
             zoneID,
             zoneName,
             roleLevel,
             roleCapacity,
             vcBalance,
             vipLevel,
             Power,
             guildID,
             guildName,
             guildLevel,
             guildLeaderID,
             professionid,
             Profession,
             partyroleID,
             partyroleName, RoleType);
        }

        public void showBG()
        {
            jsdata.callshowGB();
        }

        /// <summary>
        /// The Android bridge only logs for checkPay, so this call reaches no Java code.
        /// </summary>
        public void checkPay(int checkid)
        {
            jsdata.checkPay(checkid);
        }

        public void showUserCenter(long roleIDCenter, string roleNameCenter)
        {
            jsdata.callUserCenter(roleIDCenter, roleNameCenter);
        }

        /// <summary>
        /// As with checkPay, the Android bridge only logs here; the order ID is not sent on.
        /// </summary>
        public void paysuc(string orderid)
        {
            jsdata.paysuc(orderid);
        }

        /// <summary>
        /// Both strings reach the Java static shareImage unchanged.
        /// </summary>
        public void shareImage(string extinfo, string path)
        {
            jsdata.shareimage(extinfo, path);
        }

        public void sylanix_calllog()
        {

        }


        public void sylanix_callstartGame()
        {

        }


        public void sylanix_calllogoSuc(string gameUserId, string gameUserAccount, string gameUserType)
        {

        }


        public void sylanix_calllogoRole(string gameUserName, string gameUserZone, string gameUserNameId)
        {

        }

        public void sylanix_callroleUpdate(string gameUserName, string gameUserId, string gameUserZone, string gameUserSex, int gameUserLevel, string gameUserAge, string gameUserNameId)
        {

        }

        public void sylanix_calllogout()
        {

        }


        public void sylanix_calljspay(string gameOrderId, string productDescription, double amount, string currencyType, double virturalAmount, string payType, string virturalType)
        {

        }


        public void sylanix_calljspaySuc(string orderId, int amount)
        {

        }


        public void sylanix_callgetgold(string reason, string virturalAmount, string virturalType, double remainingAmount)
        {

        }


        public void sylanix_callonBeginMission(string Mission)
        {

        }


        public void sylanix_callonendMission(string Mission)
        {

        }


        public void sylanix_callonFailMission(string Misson, string reson)
        {

        }


        public void sylanix_callconcsum(string productBody, string productNumber, string reason, string remainingAmount)
        {

        }

    }

}
