using System;
using hotupdate;

namespace UnityPlugin
{
    /// <summary>
    /// 版本检查: compares the shipped version with the update server's. The game ships with no update server,
    /// so the check finds the shipped version the newest and reports itself done on the next Update.
    /// </summary>
    public class UpdateManager : Singleton<UpdateManager>
    {
        Action<bool> m_onCheckFinished;

        public void Init()
        {
            m_onCheckFinished = null;
            Debuger.Log(LOGID.Old, "UpdateManager:Init AppVersion " + LocalUpdateInfo.Singleton.AppVersion);
        }

        public void CheckUpdate(Action<bool> onFinished)
        {
            UpdateInfo.Singleton = LocalUpdateInfo.Singleton;
            m_onCheckFinished = onFinished;
        }

        public void Update()
        {
            if (m_onCheckFinished != null)
            {
                Action<bool> onFinished = m_onCheckFinished;
                m_onCheckFinished = null;
                onFinished(true);
            }
        }
    }
}
