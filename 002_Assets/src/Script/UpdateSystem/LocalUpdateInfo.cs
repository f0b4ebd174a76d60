using UnityEngine;

namespace hotupdate
{
    /// <summary>
    /// 本地版本信息: the version information shipped with the game (Resources/updateinfo.xml).
    /// </summary>
    public class LocalUpdateInfo : UpdateInfo
    {
        const string LocalFile = "updateinfo";

        static LocalUpdateInfo s_singleton;

        public static new LocalUpdateInfo Singleton
        {
            get
            {
                if (s_singleton == null)
                {
                    s_singleton = new LocalUpdateInfo();
                    s_singleton.Read(Resources.Load<TextAsset>(LocalFile).text);
                }
                return s_singleton;
            }
        }
    }
}
