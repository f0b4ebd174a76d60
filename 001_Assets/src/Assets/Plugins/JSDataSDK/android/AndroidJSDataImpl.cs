/*
 * Implements the bridge contract on Android. It holds one AndroidJavaClass handle and maps each
 * method to a static Java method called by name, passing the C# arguments through in order. The
 * constructor creates the handle only while JSData.isEnable is false, then sets that flag itself.
 * If creating the handle throws, it stays null. Every method that reaches Java checks the handle
 * first, so with a null handle each call only writes a log line. checkPay and paysuc never call
 * Java.
 */
using UnityEngine;

namespace Assets.Plugins.JSDataSDK.Android {

    public class AndroidJSDataImpl : JSDataImpl {

        /// <summary>
        /// Handle to the Java class whose static methods receive the calls. It is null when
        /// creation threw or was skipped.
        /// </summary>
        AndroidJavaClass jc;

        public AndroidJSDataImpl(GameObject go) {

            // Building a second instance after the flag is set leaves jc null, so that instance
            // only logs.
            if (!JSData.isEnable)
            {
                Debug.Log("JAdSDKAndroidImpl  ===>>>  JAdSDKAndroidImpl");

                try {
                    // The name must resolve to a Java class at runtime. If loading it throws, the
                    // exception is caught below and jc stays null.
                    jc = new AndroidJavaClass("com.gamestone.giveitup3.tx.MainActivity");
                }
                catch (System.Exception e)
                {
                    // The failure is only written to standard output and nothing is rethrown, so
                    // the constructor goes on to set the flag.
                    System.Console.WriteLine("{0} Exception caught.", e);
                }

                // The flag is set here as well as in JSData.Awake, so it turns true as soon as any
                // bridge exists.
                JSData.isEnable = true;
            }
        }

        public override void _CallExit()
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                // CallStatic finds the Java method by this name and by a signature built from the
                // C# argument types, so names and types must match the Java side exactly.
                jc.CallStatic("_callExit");
            }
        }

        public override void _setupSpotAd()
        {
            Debug.Log("JSData++++++++++====  ： _ShowInterstit ");
            if (jc != null)
            {
                Debug.Log("jddhdh++++++++++====");
                // The Java method name differs from this C# method's name; renaming either side
                // means changing both together.
                jc.CallStatic("_ShowInterstit");
            }
        }

        public override void _setupSplshAd()
        {
            Debug.Log("JSDataddddddddSDk++++++++++====");
            if (jc != null)

            {
                Debug.Log("jddhdh++++++++++====");
                // Another Java name that differs from the C# method name; keep both sides in step.
                jc.CallStatic("_ShowSplsh");
            }
        }

        public override void _showBanner()
        {

            Debug.Log("JSData++++++++++====_ShowBanner");

            if (jc != null)
            {
                jc.CallStatic("_ShowBanner");
            }
        }

        public override void _closeBanner()
        {
            Debug.Log("JSData=============_CloseBanner");

            if (jc != null)
            {
                jc.CallStatic("_CloseBanner");
            }

        }

        public override void _setupVideoAd()
        {
            Debug.Log("JSDataddddddddSDk++++++++++====");
            if (jc != null)
            {
                Debug.Log("jddhdh++++++++++====");
                // The Java name differs from the C# name here too.
                jc.CallStatic("_ShowVideo");
            }
        }

        public override void onPay(int count, long amountByCent, string gameOrderID, string description, string productName, string extendsData, int Rate, string gameMoneyName, string gameName, long roleID, string roleName, long roleCreateTime,
       string gender, long zoneID, string zoneName, int roleLevel, long roleCapacity, long vcBalance, int vipLevel, int Power, long guildID, string guildName, int guildLevel, long guildLeaderID, long professionid, string Profession,
       long partyroleID, string partyroleName)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                // 28 arguments in parameter order. Each int goes as a Java int and each long as a
                // Java long, so amountByCent, roleID, zoneID and the other long values need long
                // parameters in the same positions of the Java static callPay.
                jc.CallStatic("callPay",
                    count,
                    amountByCent,
                    gameOrderID,
                    description,
                    productName,
                    extendsData,
                    Rate,
                    gameMoneyName,
                    gameName,
                    roleID,
                    roleName,
                    roleCreateTime,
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
                    partyroleName
                    );
            }
        }

        public override void initAllSdk()
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {

                // Reached from JSData's DelayInit 0.1 s after Start, and from JSData.onallInit.
                jc.CallStatic("initAllSdk");
            }
        }

        public override void onstop()
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {

                jc.CallStatic("onstop");
            }
        }

        public override void onLogin()
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {

                // Reached both from JSData.onLogin and from the login coroutine that JSData.Start
                // schedules after 2 s.
                jc.CallStatic("onLogin");
            }
        }

        public override void callOrderID()
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {

                jc.CallStatic("callOrderID");
            }
        }

        public override void onCallrePortRoleInfo(string gameName, long roleID, string roleName, long roleCreateTime,
            string gender, long zoneID, string zoneName, int roleLevel, long roleCapacity, long vcBalance, int vipLevel, int Power,
            long guildID, string guildName, int guildLevel, long guildLeaderID, long professionid, string Profession,
             long partyroleID, string partyroleName, string RoleType)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                // 21 arguments sent to the Java method callrePortRoleInfo. The mix of long, int
                // and String must match the Java declaration position by position.
                jc.CallStatic("callrePortRoleInfo",
                    gameName,
                    roleID,
                    roleName,
                    roleCreateTime,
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
                    partyroleName,
                    RoleType);
            }
        }

        public override void callrestartAPP()
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("callrestartAPP");
            }
        }

        public override void calllog()
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("calllog");
            }
        }

        public override void callconcsum(string productBody, string productNumber, string reason, string remainingAmount)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("callconcsum", productBody, productNumber, reason, remainingAmount);
            }
        }

        public override void callgetgold(string reason, string virturalAmount, string virturalType, double remainingAmount)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                // remainingAmount is a double while the other three are strings, so the Java
                // method needs a double in the fourth position.
                jc.CallStatic("callgetgold", reason, virturalAmount, virturalType, remainingAmount);
            }
        }

        public override void calljspay(string gameOrderId, string productDescription, double amount, string currencyType, double virturalAmount, string payType, string virturalType)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                // amount and virturalAmount travel as Java doubles, in positions three and five.
                jc.CallStatic("calljspay", gameOrderId, productDescription, amount, currencyType, virturalAmount, payType, virturalType);
            }
        }

        public override void calljspaySuc(string orderId, int amount)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                // amount travels as a Java int, after the order ID string.
                jc.CallStatic("calljspaySuc", orderId, amount);
            }
        }

        public override void calllogoRole(string gameUserName, string gameUserZone, string gameUserNameId)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("calllogoRole", gameUserName, gameUserZone, gameUserNameId);
            }
        }

        public override void calllogoSuc(string gameUserId, string gameUserAccount, string gameUserType)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("calllogoSuc", gameUserId, gameUserAccount, gameUserType);
            }
        }

        public override void calllogout()
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("calllogout");
            }
        }

        public override void callonBeginMission(string Mission)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("callonBeginMission", Mission);
            }
        }

        public override void callonendMission(string Mission)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("callonendMission", Mission);
            }
        }

        public override void callonFailMission(string Misson, string reson)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("callonFailMission", Misson, reson);
            }

        }

        public override void callroleUpdate(string gameUserName, string gameUserId, string gameUserZone, string gameUserSex, int gameUserLevel, string gameUserAge, string gameUserNameId)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                // gameUserLevel is the only int; the other six arguments go as strings.
                jc.CallStatic("callroleUpdate", gameUserName, gameUserId, gameUserZone, gameUserSex, gameUserLevel, gameUserAge, gameUserNameId);
            }
        }

        public override void callstartGame()
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("callstartGame");
            }
        }

        public override void callshowGB()
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                jc.CallStatic("callshowGB");
            }

        }

        public override void callUserCenter(long roleIDCenter, string roleNameCenter)
        {
            Debug.Log("JSDataSDk++++++++++====");
            if (jc != null)
            {
                // Sent to the Java name callCenter, with roleIDCenter as a long.
                jc.CallStatic("callCenter", roleIDCenter, roleNameCenter);
            }
        }

        public override void checkPay(int checkID)
        {
            // Only logs. checkID is not passed on and no Java method runs.
            Debug.Log("JSDataSDk++++++++++====");
        }

        public override void getConfig()
        {
            Debug.Log("JSDataSDk++++++++++====调用读取配置文件");
            if (jc != null)
            {
                // The Java name is getCongfigs, and a static method with exactly that spelling
                // must exist on the Java class.
                jc.CallStatic("getCongfigs");
            }
        }

        public override void paysuc(string orderid)
        {
            // Only logs; orderid is not sent to Java.
            Debug.Log("JSDataSDk++++++++++====调用发货通知文件");
        }

        public override void shareimage(string extinfo, string path)
        {
            Debug.Log("JSDataSDk++++++++++====调用分享通知");
            if (jc != null)
            {
                // The Java name shareImage has a capital I, unlike this method's name. Both
                // strings pass through unchanged.
                jc.CallStatic("shareImage", extinfo, path);
            }
        }

    }

}
