// Stand-in for the XPlugin ShareSDK bridge (ShareSDKImpl): there is no share SDK on this player, so a share fails.
using UnityEngine;

namespace XPlugin
{
    public static class ShareSDKImpl
    {
        public static void ShareImage(string imagePath)
        {
            Debug.Log("ShareSDK: cannot share " + imagePath + ", no share SDK on this player");
            if (XPluginBehavior.instance.sharesdk_ShareFailedcallback != null)
            {
                XPluginBehavior.instance.sharesdk_ShareFailedcallback();
            }
        }
    }
}
