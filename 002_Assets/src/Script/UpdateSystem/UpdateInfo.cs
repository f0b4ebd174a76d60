using System.Xml.Linq;

namespace hotupdate
{
    /// <summary>
    /// 版本信息 (updateinfo.xml): the newest version as the last update check found it.
    /// </summary>
    public class UpdateInfo
    {
        public static UpdateInfo Singleton = new UpdateInfo();

        public string AppVersion = string.Empty;
        public string BetaAndroid = string.Empty;
        public string ServerIdAndroid = string.Empty;

        public void Read(string xml)
        {
            XElement root = XDocument.Parse(xml).Root;
            AppVersion = (string)root.Element("AppVersion") ?? string.Empty;
            BetaAndroid = (string)root.Element("BetaAndroid") ?? string.Empty;
            ServerIdAndroid = (string)root.Element("ServerIdAndroid") ?? string.Empty;
        }
    }
}
