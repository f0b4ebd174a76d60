// Stand-in for the XPlugin JPush bridge (JPUSHImpl): this player has no notification service; local notifications are only logged.
using UnityEngine;

namespace XPlugin
{
    public static class JPUSHImpl
    {
        public static void JPUSH_Init(bool isdebug) { Debug.Log("JPush: no push service on this player"); }

        public static void JPUSH_AddLocalNotificaiton(LocalNotificationMsg msg)
        {
            Debug.Log("JPush: local notification " + msg.MsgId + " in " + msg.NotificationTime + " s: " + msg.Content);
        }

        public static void ClearLocalNotification() { }

        public static void ResetBadgeNumber() { }
    }
}
