// Stand-in for the XPlugin native-callback receiver (XPluginBehavior): holds the ShareSDK callbacks the game registers.
namespace XPlugin
{
    public class XPluginBehavior
    {
        public delegate void ShareSDK_ShareCallBack();

        public static readonly XPluginBehavior instance = new XPluginBehavior();

        public ShareSDK_ShareCallBack sharesdk_ShareSuccesscallback;
        public ShareSDK_ShareCallBack sharesdk_ShareFailedcallback;
        public ShareSDK_ShareCallBack sharesdk_ShareSkippedcallback;
    }
}
