// Stand-in for the XPlugin Game Center bridge (GameCenterImpl): signs in through the engine's Social local user, which on this
// player never authenticates, so sign-in and uploads fail and the player id is empty.
using System;
using UnityEngine;

namespace XPlugin
{
    public static class GameCenterImpl
    {
        public static void Login(Action<bool> loginCallBack)
        {
            if (loginCallBack != null) loginCallBack(Social.localUser.authenticated);
        }

        public static string GameCenter_ID()
        {
            return string.Empty;
        }

        public static void UploadAchievement(string achievementId, double percentCompleted, Action<bool> uploadCallBack)
        {
            if (uploadCallBack != null) uploadCallBack(Social.localUser.authenticated);
        }

        public static void UploadScore(string leaderboardId, double score, Action<bool> uploadCallBack)
        {
            if (uploadCallBack != null) uploadCallBack(Social.localUser.authenticated);
        }

        public static void ShowAchievementsUI() { }

        public static void ShowRankUI() { }
    }
}
