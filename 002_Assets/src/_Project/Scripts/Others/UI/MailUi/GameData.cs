using System;

public class GameData
{
    private static GameData mInstance = null;

    public static GameData getInstance()
    {
        if (mInstance == null)
        {
            mInstance = new GameData();
        }

        return mInstance;
    }

    /// <summary>
    /// 当前时间戳（秒），用于签名
    /// </summary>
    public string GetTimeSpan()
    {
        TimeSpan span = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        return Convert.ToInt64(span.TotalSeconds).ToString();
    }
}
