/*
 * Bridges server milestone notifications to local save data: a notification is stored as a
 * MileStoneData and its coins are credited. The milestone dialog later reads, advances and clears
 * the stored items through the three thin wrappers over SaveManager.
 */
using System;
using UnityEngine;


public class RelayMileStoneDataManager
{
	private static RelayMileStoneDataManager mInstance;

    [Serializable]
    public class MileStoneData : System.IComparable
    {
        public uint mile;
        public uint reward;

        public MileStoneData(uint mile, uint reward)
        {
            this.mile = mile;
            this.reward = reward;
        }

        /// <summary>
        /// Orders by mile only, so two items with equal mile compare as 0 whatever their reward.
        /// </summary>
        public int CompareTo(object obj)
        {
            MileStoneData item = obj as MileStoneData;

            if (this.mile > item.mile)
            {
                return 1;
            }
            else if (this.mile == item.mile)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Created on first access and reused after that.
    /// </summary>
    public static RelayMileStoneDataManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new RelayMileStoneDataManager();
            }

            return mInstance;
        }
    }

    public void OnCombatMilepostNotify(Elvizo.CombatMilepostNotify res)
    {
        Debuger.Log(LOGID.Old, "GetMileStoneFromServer: reach " + res.Range + ", get " + res.Coin);
        SaveManager.Instance.AddMileStone(new MileStoneData(res.Range, res.Coin));
		// Coin is a uint, and the int cast keeps values up to 2147483647 unchanged.
		SaveManager.Instance.AddCoins((int)res.Coin);
    }
        
    public MileStoneData GetRewardItem()
    {
        return SaveManager.Instance.GetMileStone();
    }

    public void NextRewardItem()
    {
        SaveManager.Instance.NextMileStone();
    }

    public void ClearRewardItem()
    {
        SaveManager.Instance.ClearMileStone();
    }
}
