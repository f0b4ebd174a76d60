/*
 * Groups shared client helpers behind a lazily created singleton: joining values into a string
 * with one reused builder, turning second counts into localized duration text through
 * GameManager's uniform strings, epoch-based date conversions, and granting rewards by recording
 * items in the save data before opening the rewards dialog. It also keeps a single preview
 * character object that each ShowCharacter call replaces. The only instance state is the shared
 * builder and the current character object, so every caller of singleton shares both.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using Common;
using UILib;
using UnityEngine;
using UnityEngine.UI;
using Utility;
using Elvizo;

/// <summary>
/// 公共方法类
/// </summary>
public class PublicMethods
{
    private static PublicMethods mSingleton;

    private StringBuilder mStringBulider = new StringBuilder();

    private GameObject mCharacterObj = null;

    /// <summary>
    /// Created on first access and kept in the static field afterwards.
    /// </summary>
    public static PublicMethods singleton
    {
        get
        {
            if (mSingleton == null)
            {
                mSingleton = new PublicMethods();
            }

            return mSingleton;
        }
    }

    /// <summary>
    /// Clears the shared builder and then appends each argument's string form, so a null args array
    /// yields an empty string. ToString returns a new string, so the result stays valid after the
    /// next call reuses the builder.
    /// </summary>
    public string StringBuilder(params object[] args)
    {
        mStringBulider.Remove(0, mStringBulider.Length);

        if (args != null)
        {
            var length = args.Length;
            for (int i = 0; i < length; i++)
            {
                mStringBulider.Append(args[i]);
            }
        }

        return mStringBulider.ToString();
    }

    /// <summary>
    /// 把秒转换为时间字符串
    /// </summary>
    public string TimeToString(uint seconds)
    {
        // Each unit is what remains after the larger units are removed, while second is taken
        // directly as seconds % 60.
        uint day = (uint) (seconds / 60 / 60 / 24);
        uint hour = (uint) ((seconds - day * 60 * 60 * 24) / 3600); //不足一天的小时
        uint minute = (uint) ((seconds - day * 60 * 60 * 24 - hour * 3600) / 60);
        uint second = (uint) (seconds % 60);
        // Example: 90061 seconds gives day 1, hour 1, minute 1 and second 1. Because that is at
        // least a day, only day and hour are shown, as time_day_hour with 1 and 1.
        if (seconds >= 24 * 60 * 60)
        {
            if (hour == 0)
            {
                return Singleton<GameManager>.singleton.GetUniformString("time_day", day.ToString());
            }

            return Singleton<GameManager>.singleton.GetUniformString("time_day_hour", day.ToString(), hour.ToString());
        }

        // Example: 7200 seconds has hour 2 and minute 0, so only time_hour with 2 is returned.
        if (seconds >= 60 * 60)
        {
            if (minute == 0)
            {
                return Singleton<GameManager>.singleton.GetUniformString("time_hour", hour.ToString());
            }

            return Singleton<GameManager>.singleton.GetUniformString("time_hour_minute", hour.ToString(),
                minute.ToString());
        }

        // Below an hour only minutes and seconds count. Anything under a minute falls through to
        // time_second, so 0 gives time_second with 0.
        if (seconds >= 60)
        {
            if (second == 0)
            {
                return Singleton<GameManager>.singleton.GetUniformString("time_minute", minute.ToString());
            }

            return Singleton<GameManager>.singleton.GetUniformString("time_minute_second", minute.ToString(),
                second.ToString());
        }

        return Singleton<GameManager>.singleton.GetUniformString("time_second", second.ToString());
    }

    /// <summary>
    /// 将C#时间戳转换为Unity客户端需要的时间DateTime(以秒为单位)
    /// </summary>
    public DateTime UnixTimeStampToDateTime(string timeStamp)
    {
        // The epoch is converted to local time with the current time zone, so the result is a
        // local clock time.
        DateTime start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10,000,000, the number of ticks per
        // second, so "5" becomes 50000000 ticks, or five seconds. Text that is not digits makes
        // long.Parse throw.
        long ticks = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(ticks);

        return start.Add(toNow);
    }

    /// <summary>
    /// 把秒转换为DateTime
    /// </summary>
    public DateTime GetDateTime(uint timeStamp)
    {
        Debuger.Log(LOGID.Old, "传入的时间戳" + timeStamp);
        DateTime start = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

        // The 10000000L literal makes the product a long, so even uint.MaxValue seconds cannot
        // overflow on the way to ticks.
        long ticks = timeStamp * 10000000L;
        TimeSpan toNow = new TimeSpan(ticks);
        DateTime aimDate_time = start.Add(toNow);

        return aimDate_time;
    }

    /// <summary>
    /// 把当前时间转换为时间戳 从1970-1-1 8：0：0开始计时
    /// </summary>
    public long DataTimeToUnixTimeStamp()
    {
        // The start has no time zone attached and is subtracted from the local clock.
        // Convert.ToInt64 rounds the fractional seconds to a whole number.
        DateTime start = new DateTime(1970, 1, 1, 8, 0, 0);

        return Convert.ToInt64((DateTime.Now - start).TotalSeconds);
    }

    public void GetReward(string rewardStr, Action onRewardsUIHided = null)
    {
        Debuger.Log(LOGID.Old, "发放奖励");
        // rewardStr must be "id_count"; for example, "1001_5" gives item 1001 with count 5. Fewer
        // than two parts throws IndexOutOfRangeException, and non-numeric parts make uint.Parse
        // throw.
        string[] gift = rewardStr.Split('_');
        uint itemId = uint.Parse(gift[0]);
        uint giftNum = uint.Parse(gift[1]);

        //更新缓存
        var itemData = new ItemData();
        itemData.ItemId = itemId;
        itemData.ItemNum = giftNum;
        List<ItemData> items = new List<ItemData>();
        items.Add(itemData);
        // Items are written to the save data before the dialog opens, so they are stored whatever
        // happens in the UI. onRewardsUIHided is passed to the dialog as it is.
        SaveDataManager.singleton.itemsSave.OnItemsObtained(items);

        DlgRewards.singleton.ShowUI(items, onRewardsUIHided);
    }

    public void GetRewards(string itemName, string itemDes, string rewardStr, Action onRewardsUIHided = null)
    {
        Debuger.Log(LOGID.Old, "发放奖励");

        // Same flow as GetReward, except the pair is comma separated, such as "1001,5", and the
        // dialog also receives a name and a description.
        string[] gift = rewardStr.Split(',');
        uint itemId = uint.Parse(gift[0]);
        uint giftNum = uint.Parse(gift[1]);

        //更新缓存
        var itemData = new Elvizo.ItemData();
        itemData.ItemId = itemId;
        itemData.ItemNum = giftNum;
        List<Elvizo.ItemData> items = new List<Elvizo.ItemData>();
        items.Add(itemData);
        SaveDataManager.singleton.itemsSave.OnItemsObtained(items);

        DlgRewards.singleton.ShowUIDes(itemName, itemDes, items, onRewardsUIHided);
    }

    public GameObject ShowCharacter(Transform parent, float scale, Action handler = null, bool inUse = true,
        CharacterId characterId = CharacterId.Blob)
    {
        // Only one preview character exists at a time. The previous one is destroyed first, even
        // when the prefab lookup below fails and null is returned.
        if (mCharacterObj != null)
        {
            UnityEngine.Object.Destroy(mCharacterObj);
            mCharacterObj = null;
        }

        // When inUse is true, the character saved as in use is picked and characterId is ignored;
        // otherwise characterId picks the prefab.
        var ball = PrefabDatabase.Instance.GetBallPrefab(
            inUse ? SaveManager.Instance.GetUsedCharacter() : characterId);
        if (ball == null)
        {
            return null;
        }

        mCharacterObj = GameObject.Instantiate(ball.gameObject, parent);
        // The given scale is multiplied by 200 on every axis, so a scale of 0.5 gives 100.
        mCharacterObj.transform.localScale = new Vector3(scale, scale, scale) * 200;
        mCharacterObj.transform.localPosition = new Vector3(0, 0, 1000);
        XUITool.SetLayer(mCharacterObj, 22);
        var ma = mCharacterObj.GetComponent<MovableAccessories>();
        // The handler is assigned before Start is called by hand below, so it is in place when
        // that Start runs. Without a handler, the component's existing callback is left unchanged.
        if (handler != null)
        {
            ma.OnCharacterDressedUp = handler;
        }

        ma.Start();

        return mCharacterObj;
    }

    public void ShowQuality(int quality, Image qualityImage, Text qualityText)
    {
        // Values other than the three listed leave the image and the text unchanged.
        switch ((EQuality) quality)
        {
            case EQuality.eCommon:
                qualityImage.color = DlgCharacters.green;
                qualityText.color = DlgCharacters.green;
                qualityText.text = Singleton<GameManager>.singleton.GetUniformString("Quality_Common");
                break;
            case EQuality.eRare:
                qualityImage.color = DlgCharacters.blue;
                qualityText.color = DlgCharacters.blue;
                qualityText.text = Singleton<GameManager>.singleton.GetUniformString("Quality_Rare");
                break;
            case EQuality.eLegendary:
                qualityImage.color = DlgCharacters.purple;
                qualityText.color = DlgCharacters.purple;
                qualityText.text = Singleton<GameManager>.singleton.GetUniformString("Quality_Legendary");
                break;
        }
    }

    public static Color GetColorWithCostType(int costType)
    {
        // Cost types other than 1 and 2 give white.
        switch (costType)
        {
            case 1:
                return new Color(1f, 0.78125f, 0f);
            case 2:
                return new Color(0.59375f, 0.57f, 1f);
        }

        return Color.white;
    }

    public const float popupCloseDuration = .5f;
    public const float windowCloseDuration = .5f;
}
