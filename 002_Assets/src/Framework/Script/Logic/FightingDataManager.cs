using System;
using System.Collections.Generic;
using UnityEngine;
using Elvizo;

namespace Client.GameMain
{
    /// <summary>
    /// 多人对战房间数据
    /// </summary>
    public class FightingDataManager
    {
        private static FightingDataManager mInstance;

        public static FightingDataManager instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new FightingDataManager();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// 快速匹配等待时长(秒)
        /// </summary>
        public float quickMatchTime = 30f;

        /// <summary>
        /// 房间内等待准备的时长(秒)
        /// </summary>
        public float readyTime = 20f;

        /// <summary>
        /// 返回比赛的剩余时长(秒)
        /// </summary>
        public int backGameTime;

        /// <summary>
        /// 当前房间号，记在本地，重新登录后退出该房间
        /// </summary>
        public int roomID
        {
            get { return PlayerPrefs.GetInt("roomID"); }
            set { PlayerPrefs.SetInt("roomID", value); }
        }

        /// <summary>
        /// 房间成员，按位置
        /// </summary>
        public List<RoomMemberCreate> roomMembers = new List<RoomMemberCreate>();

        /// <summary>
        /// 房间操作结果 (消息号, 错误码)
        /// </summary>
        public Action<int, int> onMatchRes = delegate { };

        /// <summary>
        /// 房间成员变动
        /// </summary>
        public Action onMembersListUpdated = delegate { };
    }
}
