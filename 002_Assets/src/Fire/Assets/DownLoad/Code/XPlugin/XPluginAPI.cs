#if UNITY_EDITOR || UNITY_STANDALONE_WIN
#define UNITY_WIN_FORNAME
#endif
namespace XPlugin
{
    #region 事件处理
    using System.Collections.Generic;
    using System;
    using UnityEngine;
    public class XPluginAPI
    {
        public static readonly XPluginAPI instance = new XPluginAPI();
        private Action onInitFailed = null;          //失败init
        private Action onReplayKitFinshed = null;    //结束录屏
        private XPluginAPI() { }

        #region ShareSDK
        public void ShareSDK_RegisterShareSuccessCallBack(XPluginBehavior.ShareSDK_ShareCallBack sharesdk_ShareSuccesscallback)
        { 
            XPluginBehavior.instance.sharesdk_ShareSuccesscallback = sharesdk_ShareSuccesscallback;
        }
        public void ShareSDK_RegisterShareFailedCallBack(XPluginBehavior.ShareSDK_ShareCallBack sharesdk_ShareFailedcallback)
        {
            XPluginBehavior.instance.sharesdk_ShareFailedcallback = sharesdk_ShareFailedcallback;
        }
        public void ShareSDK_RegisterShareSkippedCallBack(XPluginBehavior.ShareSDK_ShareCallBack sharesdk_ShareSkippedcallback)
        {
            XPluginBehavior.instance.sharesdk_ShareSkippedcallback = sharesdk_ShareSkippedcallback;
        }
        public void ShareSDK_shareImage(string imagePath) { ShareSDKImpl.ShareImage(imagePath); }
        #endregion

        #region sylanixSDK
        /// <summary>
        /// 初始化泉外SDK
        /// </summary>
        public void InitSuperSDK()
        {

        }
        /// <summary>
        /// 泉外SDK登陆
        /// </summary>
        public void SuperSdkLogin()
        { 
        
        }
        /// <summary>
        /// 泉外SDK登出 暂时无用
        /// </summary>
        public void SuperSdkLogOut()
        {
           
        }
        /// <summary>
        /// 泉外SDK支付
        /// </summary>
        public void SylanixSdkPay(sylanixPayInfo msyinfo,sylanixRoleInfo msyroleinfo)
        {
            PayManager.sylanixPay(msyinfo, msyroleinfo);
        }
        /// <summary>
        /// 获取内玩支付回调的orderId 以传递给游戏后台
        /// </summary>
        public void SylanixGetOrderId()
        {
            PayManager.sylanixGetOrderId();
        }
        /// <summary>
        /// 泉外SDK进入游戏
        /// </summary>
        public void SuperSdkEnterGame(RoleParams param)
        {
              
        }
        /// <summary>
        /// 泉外SDK创建角色
        /// </summary>
        public void SuperSdkCreateRole(RoleParams param)
        {
         
        }
        /// <summary>
        /// 泉外SDK进入大厅
        /// </summary>
        public void SuperSdkEnterMainMenu()
        {
           
        }
        /// <summary>
        /// 泉外SDK退出游戏
        /// </summary>
        public void SylanixSdkExitGame()
        {
            PayManager.sylanixQuit();
        }
        /// <summary>
        /// 泉外SDK特殊调用 暂时无用
        /// </summary>
        public void SuperSpecialCall(string productParams)
        {
          
        }

        /// <summary>
        /// 内玩BA
        /// </summary>
        
        //获取角色信息
        public void SylanixSdkBARoleLogin(sylanixRoleInfo msyrole, sylanixBaType msybytype)
        {
            PayManager.sylanixBARoleInfo(msyrole, msybytype);
        }
        /// <summary>
        /// 泉外BA上传事件
        /// </summary>
        public void SuperSdkBAPay(BAPayParams param)
        {
            SuperSDKImpl.BAPay(param);
        }

        /// <summary>
        /// 注册泉外SDK初始化成功事件
        /// </summary>
        public void RegisterSuperSdkInitSuccessEvent(Action eventHandler)
        {
            SuperSDKImpl.InitSuccessEvent += eventHandler;
        }
        
        /// <summary>
        /// 注册泉外SDK初始化失败事件
        /// </summary>
        public void RegisterSuperSdkInitFailedEvent(Action eventHandler)
        {
            SuperSDKImpl.InitFailedEvent += eventHandler;
        }
        
        /// <summary>
        /// 注册泉外SDK登录成功事件  这个用不到 因为添加了监听
        /// </summary>
        public void RegisterSuperSdkLoginSuccessEvent(Action eventHandler)
        {
            SuperSDKImpl.LoginSuccessEvent += eventHandler;
        }

        /// <summary>
        /// 注册泉外SDK登录失败事件
        /// </summary>
        public void RegisterSuperSdkLoginFailedEvent(Action evenHandler)
        {
            SuperSDKImpl.LoginFailedEvent += evenHandler;
        }

        /// <summary>
        /// 注册登出事件
        /// </summary>
        public void RegisterSuperSdkLogoutEvent(Action eventHandler)
        {
            SuperSDKImpl.LogoutEvent += eventHandler;
        }
        /// <summary>
        /// 注册泉外SDK支付成功事件
        /// </summary>
        public void RegisterSuperSdkPaySuccessEvent(Action<string, string, string> eventHandler)
        {
            SuperSDKImpl.PaySuccessEvent += eventHandler;
        }

        /// <summary>
        /// 注册泉外SDK支付失败事件
        /// </summary>
        public void RegisterSuperSdkPayFailedEvent(Action eventHandler)
        {
            SuperSDKImpl.PayFailedEvent += eventHandler;
        }

        /// <summary>
        /// 注册泉外SDK异常事件
        /// </summary>
        public void RegisterSuperSdkExectionEvent(Action<int, string> eventHandler)
        {
            SuperSDKImpl.ExceptionEvent += eventHandler;
        }

        /// <summary>
        /// 注册泉外SDK平台方调用事件
        /// </summary>
        public void RegisterSuperSdkCallSpecialEvent(Action<string> eventHanlder)
        {
            SuperSDKImpl.CallSpecialEvent += eventHanlder;
        }
        #endregion

        #region 友盟SDK
        /// <summary>
        /// 发送自定义友盟分析
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        public void UmengEvent(string eventId)
        {
         
        }

        /// <summary>
        /// 发送自定义友盟分析
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="attributes">Attributes.</param>
        public void UmengEvent(string eventId, Dictionary<string, string> attributes)
        {
          
        }
        #endregion

        #region IPV6_Utils

        /// <summary>
        /// 网络类型选择
        /// </summary>
        /// <param name="serverIp">Server ip.</param>
        /// <param name="serverPorts">Server ports.</param>
        /// <param name="newServerIp">New server ip.</param>
        /// <param name="mIPType">M I pt ype.</param>
        public static void getIPType(string serverIp,string serverPorts, out string newServerIp, out System.Net.Sockets.AddressFamily mIPType) {
            mIPType = System.Net.Sockets.AddressFamily.InterNetwork;
            newServerIp = serverIp;
            Debuger.Log (LOGID.Old, "getIpv6 finish");
            return;
        }
        #endregion

        #region 极光推送
        public void JPUSH_Init(bool isdebug)
        {
            JPUSHImpl.JPUSH_Init(isdebug);
        }

        public void JPUSH_AddLocalNotification(LocalNotificationMsg localNotificationMsg)
        {
            JPUSHImpl.JPUSH_AddLocalNotificaiton(localNotificationMsg);
        }
        public void JPUSH_ClearLocalNotification()
        {
            JPUSHImpl.ClearLocalNotification();
        }

        public void JPUSH_ResetBadgeNumber()
        {
            JPUSHImpl.ResetBadgeNumber();
        }
        #endregion

        #region iOS GameCenter
        /// <summary>
        /// 游戏中心登录
        /// </summary>
        public void GameCenter_Login(Action<bool> loginCallBack)
        {
            GameCenterImpl.Login(loginCallBack);
        }

        /// <summary>
        /// 游戏中心ID
        /// 玩家已登入情况下 返回anus系统用户唯一id  否则为空
        /// </summary>
        public string GameCenter_ID()
        {
            return GameCenterImpl.GameCenter_ID();
        }

        /// <summary>
        /// 成就上传
        /// </summary>
        public void GameCenter_UploadAchievement(string achievementId, double percentCompleted, Action<bool> uploadCallBack)
        {
            GameCenterImpl.UploadAchievement(achievementId, percentCompleted, uploadCallBack);
        }

        /// <summary>
        /// 排行榜上传
        /// </summary>
        public void GameCenter_UploadScore(string achievementId, double score, Action<bool> uploadCallBack)
        {
            GameCenterImpl.UploadScore(achievementId,score,uploadCallBack);
        }

        /// <summary>
        /// 显示成就UI界面
        /// </summary>
        public void GameCenter_ShowAchievementsUI()
        {
            GameCenterImpl.ShowAchievementsUI();
        }

        /// <summary>
        /// 显示排行榜UI界面
        /// </summary>
        public void GameCenter_ShowRankUI()
        {
            GameCenterImpl.ShowRankUI();
        }
        #endregion

        #region ReplayKit
        /// <summary>
        /// 录屏功能是否可用
        /// </summary>
        public bool IsReplayKitAvailable()
        {
            return BOBroadcast.Available;
        }

        /// <summary>
        /// 判断是否已经开启了录制
        /// </summary>
        public bool IsBroadcasting()
        {
            return BOBroadcast.Instance.Broadcasting;
        }

        /// <summary>
        /// 开始广播录制(调用此方法默认打开音频录制)
        /// </summary>
        public void StartBroadcast()
        {
            if (string.IsNullOrEmpty(BOBroadcast.Instance.ServiceBundleID()))
            {
                Debuger.Log (LOGID.Old, " @ BOBroadcastSample.OnStartStopButtonClicked(): ServiceBundleID == null!!!");
                return;
            }
            if (!BOBroadcast.Instance.Broadcasting)
            {
                BOBroadcast.Instance.BroadcastStart();
            }
            Debuger.Log (LOGID.Old, " @ BOBroadcastSample.OnStartStopButtonClicked(): " + BOBroadcast.Instance.GetError());
        }

        /// <summary>
        /// 停止广播录制(调用此方法默认停止音频录制)
        /// </summary>
        public void StopBroadcast()
        {
            if (string.IsNullOrEmpty(BOBroadcast.Instance.ServiceBundleID()))
            {
                Debuger.Log (LOGID.Old, " @ BOBroadcastSample.OnStartStopButtonClicked(): ServiceBundleID == null!!!");
                return;
            }

            if (BOBroadcast.Instance.Broadcasting)
            {
               
                BOBroadcast.Instance.BroadcastFinish();

            }

            Debuger.Log (LOGID.Old, " @ BOBroadcastSample.OnStartStopButtonClicked(): " + BOBroadcast.Instance.GetError());
        }

        /// <summary>
        ///选择广播服务,在IOS上开启底层相应的服务，应该在游戏运行一开始就调用。
        /// </summary>
        public bool SelectBroadcastService()
        {
            if (!BOBroadcast.Available)
            {
                Debuger.Log(LOGID.Old, " @ BOBroadcastSample.OnSelectServiceButtonClicked(): BOBroadcast.Available == false!!!");
                return false;
            }

            if (BOBroadcast.Instance.Broadcasting)
            {
                Debuger.Log(LOGID.Old, " @ BOBroadcastSample.OnSelectServiceButtonClicked(): Broadcasting == true!!!");
                return false;
            }
            BOBroadcast.Instance.SelectService();

            Debuger.Log(LOGID.Old, " @ BOBroadcastSample.OnSelectServiceButtonClicked(): " + BOBroadcast.Instance.GetError());
            
            return true;
        }

        /// <summary>
        /// 设置录屏前置摄像机是否开启,在点击开始录屏之前设置
        /// </summary>
        public void SetCamEnable(bool isEnable)
        {
            if (!isEnable)
            {
                BOBroadcast.Instance.HideBroadcastCam();
            }
            BOBroadcast.Instance.UseCam = isEnable;
            if (BOBroadcast.Instance.UseCam)
            {
                Rect l_viewRect = new Rect(0, 0, 150, 100);
                BOBroadcast.Instance.CamViewRect = l_viewRect;
                BOBroadcast.Instance.ShowBroadcastCam();
            }
        }

        /// <summary>
        /// 设置录屏声音是否开启,在点击开始录屏之前设置
        /// </summary>
        public void SetMicEnable(bool isEnable)
        {
            BOBroadcast.Instance.UseMic = isEnable;
        }

        /// <summary>
        /// 移动摄像框
        /// </summary>
        /// <param name="movePosition">Move position.(移动到的坐标)</param>
        public void SetCamPosition(Vector2 movePosition)
        {
            if (BOBroadcast.Instance.UseCam)
            {
                BOBroadcast.Instance.CamViewRect = new Rect(movePosition.x, movePosition.y, 150, 100);
            }
        }

        /// <summary>
        /// 暂停/恢复录屏
        /// </summary>
        public void PauseResumeBroadcast()
        {
            if (!BOBroadcast.Instance.Broadcasting)
            {
                Debuger.Log (LOGID.Old, " @ BOBroadcastSample.OnPauseResumeButtonClicked(): Broadcasting == false!!!");
                return;
            }

            if (BOBroadcast.Instance.BroadcastStreaming)
            {
                BOBroadcast.Instance.BroadcastPause();
            }
            else
            {
                BOBroadcast.Instance.BroadcastResume();
            }
            Debuger.Log (LOGID.Old, " @ BOBroadcastSample.OnPauseResumeButtonClicked(): " + BOBroadcast.Instance.GetError());
        }

        /// <summary>
        /// 是否已经开启广播录制
        /// </summary>
        public bool IsBroadcastStreaming()
        {
            return BOBroadcast.Instance.BroadcastStreaming;
        }

        /// <summary>
        /// 注册选择服务回调
        /// </summary>
        public void RegisterServiceSelectedCallBack(Action callBack)
        {
            BOBroadcast.Instance.OnServiceSelected += callBack;
        }

        /// <summary>
        /// 注册选择服务失败回调
        /// </summary>
        public void RegisterServiceSelectedFailedCallBack(Action callBack)
        {
            BOBroadcast.Instance.OnServiceSeletedFailed += callBack;
        }

        /// <summary>
        /// 录屏摄像机是否开启
        /// </summary>
        /// <returns></returns>
        public bool IsBroadcastEnable()
        {
            return BOBroadcast.Instance.UseCam;
        }

        public Vector2 GetCanViewPosition()
        {
            Rect l_rect = BOBroadcast.Instance.CamViewRect.Value;
            return new Vector2(l_rect.x, l_rect.y);
        }

        /// <summary>
        /// 注册录屏初始化失败的回调
        /// </summary>
        /// <param name="failedCallback"></param>
        public void RegisterInitFailedCallback(Action failedCallback)
        {
            onInitFailed = failedCallback;
        }

        /// <summary>
        /// 二次验证失败后外层的回调
        /// </summary>
        public void OnReplaykitInitFailed()
        {
            if (onInitFailed != null)
            {
                onInitFailed();
            }
        }

        /// <summary>
        /// 注册结束录屏的回调
        /// </summary>
        /// <param name="finishCallback"></param>
        public void RegisterReplayKitFinishCallback(Action finishCallback)
        {
            onReplayKitFinshed = finishCallback;
        }

        /// <summary>
        /// 录屏结束后调用外层回调
        /// </summary>
        public void OnRlayKitFinished()
        {
            if (onReplayKitFinshed != null)
            {
                onReplayKitFinshed();
            }
        }
        #endregion

        #region 音乐处理
        /// <summary>
        /// 启用外部播放器打开音乐
        /// </summary>
        /// <param name="musicUrl">外部音乐上的uri.</param>
        public void OpenMusicBrower(string musicUrl)
        {
             IMusicImpl.OpenMusicBrower(musicUrl);
        }
        #endregion

        #region HeyZap
        /// <summary>
        /// 初始化HeyZap
        /// </summary>
        public void InitHeyzapAd(string publicId)
        {
        }

        /// <summary>
        /// 判断广告是否可用
        /// </summary>
        /// <returns><c>true</c>, if heyzap available was ised, <c>false</c> otherwise.</returns>
        public bool IsHeyzapAvailable()
        {
			return false;

		}

		/// <summary>
		/// 获取一则广告（加载资源）
		/// </summary>
		public void FetchHeyzapAd()
        {
        }

        /// <summary>
        /// 展示逻辑货币广告
        /// </summary>
        public void ShowHeyzapAd()
        {
        }

        /// <summary>
        /// 展示广告菜单（必须是广告可以播放的情况下）
        /// </summary>
        public void ShowAdMenu()
        {
        }

        /// <summary>
        /// 注册展示和完成广告的事件
        /// </summary>
        /// <param name="showEvent">Show event.</param>
        public void RegisterShowAdEventHandler(System.Action showEvent)
        {
        }
        public void RegisterFinishAdEventHandler(System.Action FinishEvent)
        {
        }
        #endregion

        #region UmengAD
        public void InitUMVIDEOSDK() {
            UMVideoImpl.Init();
        }
        /// <summary>
        /// 是否可以展示视频广告
        /// 友盟该接口永远返回true
        /// </summary>
        /// <returns></returns>
        public bool IsVideoAdReady()
        {

            Debuger.Log(LOGID.Old, "关闭视频广告");
            return true;
        }

        public bool IsInterstitialAdReady()
        {
            Debuger.Log(LOGID.Old, "关闭插屏广告");
            return false;
        }

        public void InitAdVideo()
        {
            Debuger.Log(LOGID.Old, "=========UMVideo Init=========");
            UMVideoImpl.InitAdVideo();
        }
        /// <summary>
        /// 加载视频或者插屏资源
        /// </summary>
        public void LoadUMVideo()
        {
            Debuger.Log(LOGID.Old, "=========UMVideo Load=========");
            UMVideoImpl.LoadUMVideo();
        }

        /// <summary>
        /// 播放视频广告
        /// </summary>
        public void ShowUMVideo()
        {
            Debuger.Log(LOGID.Old, "播放广告");
            UMVideoImpl.ShowUMVideo();
        }

        public void LoadUmInterstitialAd()
        {
            UMVideoImpl.LoadUmInterstitialAd();
        }

        public void ShowUmInterstitialAd()
        {
        }
        /// <summary>
        /// 注册视频加载完成事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterVideoLoadedEvent(Action eventHandler)
        {
            UMVideoImpl.OnVideoLoadedEvent += eventHandler;
        }
        /// <summary>
        /// 反注册视频加载完成事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void UnRegisterVideoLoadedEvent(Action eventHandler)
        {
            UMVideoImpl.OnVideoLoadedEvent -= eventHandler;
        }

        /// <summary>
        /// 注册视频显示事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterVideoShowEvent(Action eventHandler)
        {
            UMVideoImpl.OnVideoShowEvent += eventHandler;
        }

        public void UnRegisterVideoShowEvent(Action eventHandler)
        {
            UMVideoImpl.OnVideoShowEvent -= eventHandler;
        }

        /// <summary>
        /// 注册开始播放事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterVideoStartedEvent(Action eventHandler)
        {
            UMVideoImpl.OnVideoStartedEvent += eventHandler;
        }

        /// <summary>
        /// 注册视频关闭事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterVideoClosedEvent(Action eventHandler)
        {
            UMVideoImpl.OnVideoClosedEvent += eventHandler;
        }
        public void UnRegisterVideoClosedEvent(Action eventHandler)         
        {
            UMVideoImpl.OnVideoClosedEvent -= eventHandler;
        }

        /// <summary>
        /// 注册视频失败事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterVideoLoadFailedEvent(Action eventHandler)
        {
            UMVideoImpl.OnVideoLoadFailedEvent += eventHandler;
        }

        /// <summary>
        /// 注册视频回馈事件（比如用户观看完视频，给予特定奖励）
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterVideoRewardedEvent(Action eventHandler)
        {
            UMVideoImpl.OnVideoRewardedEvent += eventHandler;
        }
        public void UnRegisterVideoRewardedEvent(Action eventHandler)
        {
            UMVideoImpl.OnVideoRewardedEvent -= eventHandler;
        }

        /// <summary>
        /// 注册视频点击事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterVideoClickEvent(Action eventHandler)
        {
            UMVideoImpl.OnVideoClickEvent += eventHandler;
        }

        /// <summary>
        ///  注册插屏加载完成事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterInterstitialLoadSuccessEvent(Action eventHandler)
        {
            UMVideoImpl.OnInterstitialLoadSuccessEvent += eventHandler;
        }

        /// <summary>
        /// 注册插屏加载失败事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterInterstitialLoadFailEvent(Action eventHandler)
        {
            UMVideoImpl.OnInterstitialLoadFailEvent += eventHandler;
        }

        /// <summary>
        /// 注册插屏展示成功事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterInterstitialShowSuccessEvent(Action eventHandler)
        {
            UMVideoImpl.OnInterstitialShowSuccessEvent += eventHandler;
        }

        /// <summary>
        /// 注册插屏点击事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterInterstitialClickEvent(Action eventHandler)
        {
            UMVideoImpl.OnInterstitialClickEvent += eventHandler;
        }

        /// <summary>
        /// 注册插屏关闭事件
        /// </summary>
        /// <param name="eventHandler"></param>
        public void RegisterInterstitialCloseEvent(Action eventHandler)
        {
            UMVideoImpl.OnInterstitialCloseEvent += eventHandler;
        }

        #endregion

    }
    #endregion

    #region 实现类
    /// <summary>
    /// Ipv6声明类
    /// </summary>
    public class IPVSixImpl
    {

        [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "getIPv6")]
        extern static string getIPv6(string mHost,string mPort);

        public static string GetIPv6(string mHost, string mPort)
        {

            return mHost + "&&ipv4";
        }
    }
    #endregion

}
