using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace Client.GameMain
{
    public class RelayGameData : Singleton<RelayGameData>
    {
        private const string RELIVE_COST = "2_5;2_10;2_20"; //复活价格 类型_数量

        private float m_relayStartTime = -10000;
        private float m_relayGameDuration = 300f; //联赛游戏时长
        private List<int> m_mapIds = new List<int>();
        private Dictionary<UInt64, Elvizo.CombatMember> m_dictRelayMember = new Dictionary<UInt64, Elvizo.CombatMember>();
        private int m_nextSegmentIndex = 0;
        private uint m_bestScore = 0;

        public static Color selfGreen = new Color(149 / 255f, 242 / 255f, 30 / 255f);

        public List<LevelData> relaySegmentsData = new List<LevelData>();

        /// <summary>
        /// 本局接力获得的分数
        /// </summary>
        public int addedScoreByRelay = 0;

        public static int SortByCurScore(Elvizo.CombatMember a, Elvizo.CombatMember b)
        {
            return b.CurScore.CompareTo(a.CurScore);
        }

        #region 联赛段位
        public uint LeagueRankId { get; set; }

        public uint LeagueScore { get; set; }

        public uint LastLeagueRankId { get; set; }

        public uint LastLeagueScore { get; set; }

        /// <summary>
        /// 到达该段位需要的联赛积分
        /// </summary>
        public int GetRequiredScore(int rankId)
        {
            Game.DataPvp_rank data = Game.DataPvp_rankManager.Instance.GetDataByRankId(rankId);
            if (null == data)
            {
                List<Game.DataPvp_rank> list = Game.DataPvp_rankManager.Instance.DataList;
                return list.Count > 0 ? list[list.Count - 1].Score : 0;
            }
            return data.Score;
        }

        /// <summary>
        /// 从该段位升到下一段位需要的积分
        /// </summary>
        public int GetUpgradeRequiredScore(int rankId)
        {
            return Mathf.Max(1, GetRequiredScore(rankId + 1) - GetRequiredScore(rankId));
        }

        /// <summary>
        /// 在该段位内已获得的积分
        /// </summary>
        public int GetCurRankScore(int leagueScore, int rankId)
        {
            return leagueScore - GetRequiredScore(rankId);
        }

        /// <summary>
        /// 下一段位是否是新的徽章
        /// </summary>
        public bool IsNextUpgradeBadge(int rankId)
        {
            Game.DataPvp_rank cur = Game.DataPvp_rankManager.Instance.GetDataByRankId(rankId);
            Game.DataPvp_rank next = Game.DataPvp_rankManager.Instance.GetDataByRankId(rankId + 1);
            return null != cur && null != next && cur.RankLevel != next.RankLevel;
        }
        #endregion

        #region 本场比赛
        public Action<bool> GameEndAlert;
        private bool m_notifyGameEnd = false;
        public bool NotifyGameEnd
        {
            get { return m_notifyGameEnd; }
            set
            {
                m_notifyGameEnd = value;
                if (null != GameEndAlert)
                {
                    GameEndAlert(value);
                }
            }
        }

        public List<int> RelayMapIds
        {
            get { return m_mapIds; }
            set
            {
                m_mapIds.Clear();
                m_mapIds.AddRange(value);
            }
        }

        public float LastRelayStartTime
        {
            get { return m_relayStartTime; }
            set { m_relayStartTime = value; }
        }

        public float RelayGameDuration
        {
            get { return m_relayGameDuration; }
            set { m_relayGameDuration = value; }
        }

        public bool Dirty { get; set; }

        public int ReviveCount { get; set; }

        /// <summary>
        /// 本局接力次数
        /// </summary>
        public int RelayCount { get; set; }

        private int m_points = 0;
        /// <summary>
        /// 本局技能额外获得的分数
        /// </summary>
        public int Points
        {
            get { return m_points; }
            set
            {
                m_points = value;
                RefreshBestScore();
            }
        }

        private int m_farthestIndex = 0;
        public int FarthestIndex
        {
            get { return m_farthestIndex; }
            set
            {
                m_farthestIndex = value;
                RefreshBestScore();
            }
        }

        /// <summary>
        /// 本局分数
        /// </summary>
        public uint RelayScore
        {
            get { return (uint)Mathf.Max(0, m_farthestIndex + m_points + addedScoreByRelay); }
        }

        /// <summary>
        /// 本场比赛的最好分数
        /// </summary>
        public uint BestScore
        {
            get
            {
                RefreshBestScore();
                return m_bestScore;
            }
        }

        private void RefreshBestScore()
        {
            uint score = RelayScore;
            if (score > m_bestScore)
            {
                m_bestScore = score;
                UpdateScore(PvpSyncManager.singleton.MyID, score);
                Dirty = true;
            }
        }

        public bool IsInRelayFight()
        {
            return (Time.unscaledTime - LastRelayStartTime) < RelayGameDuration;
        }

        public float RemainTime()
        {
            if (IsInRelayFight())
            {
                return RelayGameDuration - (Time.unscaledTime - LastRelayStartTime);
            }
            return 0;
        }
        #endregion

        #region 成员
        public Dictionary<UInt64, Elvizo.CombatMember> GetRelayMembers()
        {
            return m_dictRelayMember;
        }

        public void UpdateRelayMember(Elvizo.CombatMember member)
        {
            m_dictRelayMember[member.Id] = member;
            if (member.Id == PvpSyncManager.singleton.MyID && member.CurScore > m_bestScore)
            {
                m_bestScore = member.CurScore;
            }
        }

        public void UpdateScore(UInt64 uId, uint score)
        {
            if (m_dictRelayMember.ContainsKey(uId))
            {
                m_dictRelayMember[uId].CurScore = score;
            }
        }
        #endregion

        #region 复活
        public int GetRemainReviveTime()
        {
            return Singleton<Config.ConfigManager>.singleton.GetMaxReviveTime() - ReviveCount;
        }

        public int GetReviveCost(int reviveTime, out int costType)
        {
            string[] rcost = RELIVE_COST.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            string[] singleCost = rcost[Mathf.Clamp(reviveTime, 0, rcost.Length - 1)].Split('_');
            costType = int.Parse(singleCost[0]);
            return int.Parse(singleCost[1]);
        }
        #endregion

        #region 地图
        public void LoadRelaySegmentsData()
        {
            relaySegmentsData.Clear();
            m_nextSegmentIndex = 0;
            for (int i = 0; i < RelayMapIds.Count; i++)
            {
                Segment seg = SegmentDatabase.Instance.GetSegment(RelayMapIds[i]);
                if (null != seg)
                {
                    relaySegmentsData.Add(SegmentDatabase.Instance.ReadSegment(seg));
                }
            }
        }

        public LevelData GetNextSegmentData()
        {
            if (m_nextSegmentIndex < relaySegmentsData.Count)
            {
                return relaySegmentsData[m_nextSegmentIndex++];
            }
            return null;
        }

        /// <summary>
        /// 接力地图用完后返回null，之后随机生成
        /// </summary>
        public Segment GetNextSegment()
        {
            Segment seg = null;
            if (m_nextSegmentIndex < RelayMapIds.Count)
            {
                seg = SegmentDatabase.Instance.GetSegment(RelayMapIds[m_nextSegmentIndex]);
                m_nextSegmentIndex++;
            }
            return seg;
        }
        #endregion

        /// <summary>
        /// 重新开始一局
        /// </summary>
        public void Reset()
        {
            m_farthestIndex = 0;
            m_points = 0;
            addedScoreByRelay = 0;
            RelayCount = 0;
            ReviveCount = 0;
            m_nextSegmentIndex = 0;
        }

        /// <summary>
        /// 新的比赛
        /// </summary>
        public void Clear()
        {
            Reset();
            m_dictRelayMember.Clear();
            m_mapIds.Clear();
            relaySegmentsData.Clear();
            m_bestScore = 0;
            Dirty = false;
            m_relayStartTime = -10000;
        }
    }
}
