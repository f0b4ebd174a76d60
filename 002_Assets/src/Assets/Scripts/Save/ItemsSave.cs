using System;
using System.Collections.Generic;
using Elvizo;

// The items part of the local save: coins and gems obtained go to the purse, tools give their effect
// (double score, double coins, free revive) for a time; each effect is kept with the time it ends.
public class ItemsSave
{
    public Dictionary<EffectType, long> effectsEndTime = new Dictionary<EffectType, long>();

    public event Action obtainItems;

    // The effects still running, in the order of EffectType.
    public List<EffectType> itemEffects
    {
        get
        {
            List<EffectType> effects = new List<EffectType>();
            foreach (EffectType effectType in Enum.GetValues(typeof(EffectType)))
            {
                if (GetItemTimeLeft(effectType) > 0)
                {
                    effects.Add(effectType);
                }
            }
            return effects;
        }
    }

    public void OnItemsObtained(List<ItemData> items)
    {
        bool effectObtained = false;
        for (int i = 0; i < items.Count; i++)
        {
            Game.DataItem dataItem = Game.DataItemManager.Instance.GetDataByItemId((int)items[i].ItemId);
            if (dataItem == null)
            {
                continue;
            }

            if (dataItem.ItemType == (int)ItemType.COIN)
            {
                SaveManager.Instance.AddCoins((int)items[i].ItemNum);
            }
            else if (dataItem.ItemType == (int)ItemType.GEM)
            {
                SaveManager.Instance.AddDiamonds((int)items[i].ItemNum);
            }
            else
            {
                Game.DataTool dataTool = Game.DataToolManager.Instance.DataList.Find(data => data.ItemId == dataItem.ItemId);
                if (dataTool == null)
                {
                    continue;
                }

                // a tool's Value is the seconds its effect lasts
                EffectType effectType = (EffectType)dataTool.EffectType;
                long now = DailyTimeController.Instance.curTime;
                long endTime;
                if (!effectsEndTime.TryGetValue(effectType, out endTime) || endTime < now)
                {
                    endTime = now;
                }
                effectsEndTime[effectType] = endTime + (long)dataItem.Value * items[i].ItemNum;
                effectObtained = true;
            }
        }

        if (effectObtained && obtainItems != null)
        {
            obtainItems();
        }
    }

    public uint GetItemTimeLeft(EffectType effectType)
    {
        long endTime;
        if (!effectsEndTime.TryGetValue(effectType, out endTime))
        {
            return 0;
        }

        long timeLeft = endTime - DailyTimeController.Instance.curTime;
        return timeLeft > 0 ? (uint)timeLeft : 0;
    }

    public int GetEffectTypeIndex(EffectType effectType)
    {
        return itemEffects.IndexOf(effectType);
    }

    public void SaveItemsData()
    {
        RemoveEndedEffects();
    }

    public void OnSaveInitialiazed()
    {
        if (effectsEndTime == null)
        {
            effectsEndTime = new Dictionary<EffectType, long>();
        }
        RemoveEndedEffects();
    }

    // The clock went on during the pause: the effects that ended meanwhile are gone.
    public void ReturnFromPause(uint pauseTime)
    {
        if (RemoveEndedEffects() && obtainItems != null)
        {
            obtainItems();
        }
    }

    bool RemoveEndedEffects()
    {
        List<EffectType> ended = new List<EffectType>();
        foreach (KeyValuePair<EffectType, long> pair in effectsEndTime)
        {
            if (GetItemTimeLeft(pair.Key) == 0)
            {
                ended.Add(pair.Key);
            }
        }

        for (int i = 0; i < ended.Count; i++)
        {
            effectsEndTime.Remove(ended[i]);
        }
        return ended.Count > 0;
    }
}
