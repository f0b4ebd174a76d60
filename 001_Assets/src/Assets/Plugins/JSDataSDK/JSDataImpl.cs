/*
 * Declares the abstract contract that JSData forwards to. Every member is an abstract void method,
 * so each platform implementation decides what a call does, and no result returns through these
 * calls. In the shown AndroidJSDataImpl, each method becomes a static Java call, except checkPay
 * and paysuc, which only log.
 */
namespace Assets.Plugins.JSDataSDK
{
    public abstract class JSDataImpl
    {
        public abstract void calllog();

        public abstract void callstartGame();

        public abstract void calllogoSuc(string gameUserId, string gameUserAccount, string gameUserType);

        public abstract void calllogoRole(string gameUserName, string gameUserZone, string gameUserNameId);

        public abstract void callroleUpdate(string gameUserName, string gameUserId, string gameUserZone, string gameUserSex, int gameUserLevel, string gameUserAge, string gameUserNameId);

        public abstract void calllogout();

        public abstract void calljspay(string gameOrderId, string productDescription, double amount, string currencyType, double virturalAmount, string payType, string virturalType);

        public abstract void calljspaySuc(string orderId, int amount);

        public abstract void callgetgold(string reason, string virturalAmount, string virturalType, double remainingAmount);

        public abstract void callonBeginMission(string Mission);

        public abstract void callonendMission(string Mission);

        public abstract void callonFailMission(string Misson, string reson);

        public abstract void callconcsum(string productBody, string productNumber, string reason, string remainingAmount);

        public abstract void _CallExit();

        public abstract void _setupSpotAd();

        public abstract void _setupVideoAd();

        public abstract void _showBanner();

        public abstract void _closeBanner();
      
        public abstract void _setupSplshAd();

        /// <summary>
        /// 28 parameters. Implementations receive them by position, so the order here, in
        /// JSData.onPay and in any override must match.
        /// </summary>
        public abstract void onPay(int count, long amountByCent, string gameOrderID, string description, string productName, string extendsData, int Rate, string gameMoneyName, string gameName, long roleID, string roleName, long roleCreateTime,
      string gender, long zoneID, string zoneName, int roleLevel, long roleCapacity, long vcBalance, int vipLevel, int Power, long guildID, string guildName, int guildLevel, long guildLeaderID, long professionid, string Profession,
      long partyroleID, string partyroleName);

        /// <summary>
        /// JSData calls this 0.1 s after its Start, and again whenever onallInit is called.
        /// </summary>
        public abstract void initAllSdk();

        public abstract void onstop();

        /// <summary>
        /// JSData schedules this 2 s after the first Start, and also forwards it from its own
        /// onLogin.
        /// </summary>
        public abstract void onLogin();

        public abstract void callOrderID();

        /// <summary>
        /// 21 parameters ending with RoleType; the same by-position rule as onPay applies.
        /// </summary>
        public abstract void onCallrePortRoleInfo(string gameName, long roleID, string roleName, long roleCreateTime,
             string gender, long zoneID, string zoneName, int roleLevel, long roleCapacity, long vcBalance, int vipLevel, int Power,
             long guildID, string guildName, int guildLevel, long guildLeaderID, long professionid, string Profession,
              long partyroleID, string partyroleName, string RoleType);

        public abstract void callrestartAPP();

        public abstract void callshowGB();

        public abstract void callUserCenter(long roleIDCenter, string roleNameCenter);

        /// <summary>
        /// The Android implementation only logs for this method and for paysuc.
        /// </summary>
        public abstract void checkPay(int checkID);

        /// <summary>
        /// Called once, from the Awake that builds the bridge, before initialisation and login.
        /// </summary>
        public abstract void getConfig();

        public abstract void paysuc(string orderid);

        public abstract void shareimage(string extinfo, string path);


    }
}
