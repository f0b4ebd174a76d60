using System.Collections.Generic;
using XPlugin;

/// <summary>
/// 友盟统计事件
/// </summary>
public class DataStatisticsManager : Singleton<DataStatisticsManager>
{
    public void ToggleUMengEvent(string key, Dictionary<string, string> dic)
    {
        XPluginAPI.instance.UmengEvent(key, dic);
    }
}
