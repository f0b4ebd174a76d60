// Stand-in for the XPlugin UMeng ad bridge (UMVideoImpl): there is no ad SDK on this player, so no video or interstitial ever
// loads; a load or show request reports a load failure and nothing is shown, started, closed or rewarded.
using System;
using UnityEngine;

namespace XPlugin
{
    public static class UMVideoImpl
    {
        public static event Action OnVideoLoadedEvent;
        public static event Action OnVideoShowEvent;
        public static event Action OnVideoStartedEvent;
        public static event Action OnVideoClosedEvent;
        public static event Action OnVideoLoadFailedEvent;
        public static event Action OnVideoRewardedEvent;
        public static event Action OnVideoClickEvent;
        public static event Action OnInterstitialLoadSuccessEvent;
        public static event Action OnInterstitialLoadFailEvent;
        public static event Action OnInterstitialShowSuccessEvent;
        public static event Action OnInterstitialClickEvent;
        public static event Action OnInterstitialCloseEvent;

        public static void Init() { Debug.Log("UMVideo: no ad SDK on this player"); }

        public static void InitAdVideo() { }

        public static void LoadUMVideo() { VideoFailed(); }

        public static void ShowUMVideo() { VideoFailed(); }

        public static void LoadUmInterstitialAd()
        {
            if (OnInterstitialLoadFailEvent != null) OnInterstitialLoadFailEvent();
        }

        static void VideoFailed()
        {
            Debug.Log("UMVideo: no video available");
            if (OnVideoLoadFailedEvent != null) OnVideoLoadFailedEvent();
        }
    }
}
