// Stand-in for the RenvoZo ad SDK (RenvoZo, AdsIndexer): the SDK is native only, so on this player no banner shows and no check runs.
using UnityEngine;

namespace Assets.Plugins.RenvoZoSDK
{
    public enum AdsIndexer
    {
        SelectAvatar,
    }

    public class RenvoZo
    {
        public static readonly RenvoZo inst = new RenvoZo();

        public void checkPay(AdsIndexer index) { Debug.Log("RenvoZo: no ad SDK for " + index); }

        public void onSetupShowBannerAd() { }

        public void onSetupCloseBannerAd() { }
    }
}
