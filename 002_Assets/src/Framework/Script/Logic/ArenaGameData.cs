/*
 * Holds the client-side state of one arena match as a shared singleton: the mode, the ordered map
 * ids for the segments, timing, revive count, progress and the combat members keyed by player id.
 * Match code fills the member table through UpdateArenaMember, then advances FarthestIndex as the
 * player moves; the setter turns that into a percentage and pushes new bests into the player's own
 * member entry. GetNextSegment walks ArenaMapIds through the NextSegmentMapIndex cursor. Reset
 * clears per-attempt values, and Clear also wipes members, maps, tries and the start time between
 * matches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace Client.GameMain
{
    public class ArenaGameData : Singleton<ArenaGameData>
    {
        /// <summary>
        /// Each value is cast to int and used as the arena id when looking up arena config rows, in
        /// GetReviveCost and IsArenaModeUnlocked.
        /// </summary>
        public enum EArenaMode
        {
            eArenaEasy = 1,
            eArenaNormal = 2,
            eArenaHard = 3,
            eArenaElite = 4,
        }

        /// <summary>
        /// The start time sits far in the past, so unscaledTime plus 10000 always exceeds the
        /// duration and IsInArenaFight reports false until a real start time is set.
        /// </summary>
        private float m_arenaStartTime = -10000;
        private float m_arenaGameDuration = 180f; //竞技场游戏时长
        private List<int> m_mapIds = new List<int>();
        private EArenaMode m_arenaMode = EArenaMode.eArenaEasy;

        public static Color gray  = new Color(50 / 255f, 50 / 255f, 50 / 255f);
        public static Color red  = new Color(254 / 255f, 30 / 255f, 248 / 255f);
        public static Color blue = new Color(30 / 255f, 93 / 255f, 254 / 255f);

        public static Color progressRed  = new Color(252 / 255f, 40 / 255f, 31 / 255f);
        public static Color selectableName = new Color(238 / 255f, 202 / 255f, 46 / 255f);
        public static Color selectableRewardTitle = new Color(150 / 255f, 150 / 255f, 150 / 255f);


        /// <summary>
        /// Keyed by member Id; the entry whose key equals PvpSyncManager's MyID is the local
        /// player, and any other key is treated as the opponent.
        /// </summary>
        private Dictionary<UInt64, Elvizo.CombatMember> m_dictArenaMember = new Dictionary<UInt64, Elvizo.CombatMember>();


        public List<LevelData> segmentsData = new List<LevelData>();
        public EArenaMode ArenaMode  {
            get { return m_arenaMode; }
            set { m_arenaMode = value; }
        }

        public Action<bool> GameEndAlert;
        private bool m_notifyGameEnd = false;
        public bool NotifyGameEnd {
            get
            {
                return m_notifyGameEnd;
            }
            // Every assignment raises GameEndAlert with the new value, even when the value does
            // not change.
            set
            {
                m_notifyGameEnd = value;
                if(null != GameEndAlert)
                {
                    GameEndAlert(value);
                }
            }
        }


        public List<int>ArenaMapIds {
            get
            {
                return m_mapIds;
            }
            // Copies into the existing list rather than replacing it, so a list obtained earlier
            // from the getter sees the new ids.
            set
            {
                m_mapIds.Clear();
                m_mapIds.AddRange(value);
            }
        }


        public int NextSegmentMapIndex {
            get; 
            set;
        }

        public float LastArenaStartTime {
            get { return m_arenaStartTime; }
            set { m_arenaStartTime = value; }
        }

        public float ArenaGameDuration {
            get { return m_arenaGameDuration; }
            set { m_arenaGameDuration = value; }
        }

        private int m_farthestIndex = 0;
        public int FarthestIndex {
            get { return m_farthestIndex; }
            // Only a new best does anything beyond storing the value: the player's own member
            // entry gets the percentage and the raw index as its range, and Dirty is raised. For
            // example, with LevelLength 50 and BestProgress 60, setting 37 gives 74, so 74 is
            // recorded.
            set
            {
                m_farthestIndex = value;
                if (CurrentProgress > BestProgress)
                {
                    UpdateMemberProgress(PvpSyncManager.singleton.MyID, CurrentProgress, (uint)value);
                    BestProgress = CurrentProgress;
                    Dirty = true;
                }
            }
        }


        public uint CurrentProgress
        {
            get
            {
                // Percent of the level reached, rounded: 37 of 50 gives 0.74, returned as 74. A
                // ratio at or past 1 returns 0 instead of 100.
                float part = FarthestIndex / (float)(LevelLength);              
                if (Mathf.Abs(part - 1) <= Mathf.Epsilon || part >= 1)
                {
                    return 0;
                }
                return (uint)Mathf.RoundToInt(part * 100);
            }
        }

        public uint LevelLength {
            get; 
            set;
        }

        public bool Dirty {
            get; set;
        }

        private int m_triesCount = 0;
        public int TriesCount
        {
            get { return m_triesCount; }
            set { m_triesCount = value; }
        }

        private int m_reviveCount = 0;
        public int ReviveCount {
            get { return m_reviveCount; }
            set { m_reviveCount = value; }
        }

        public bool SelfRedTeam {
            get; set;
        }

        public uint BestProgress {
            get; set;
        }

        private uint m_opponentLastScore = 0;
        public uint OpponentLastProgress 
        {
            get { return m_opponentLastScore; }
            set { m_opponentLastScore = value; }
        }


        public Dictionary<UInt64, Elvizo.CombatMember> GetArenaMembers()
        {
            return m_dictArenaMember;
        }

        public Elvizo.CombatMember GetOpponentMember()
        {
            foreach (UInt64 key in m_dictArenaMember.Keys)
            {
                if (key != PvpSyncManager.singleton.MyID)
                {
                    return m_dictArenaMember[key];
                }
            }
            return null;
        }

        public Elvizo.CombatMember GetSelfMember()
        {
            if (m_dictArenaMember.ContainsKey(PvpSyncManager.singleton.MyID))
            {
                return m_dictArenaMember[PvpSyncManager.singleton.MyID];
            }
            return null;
        }


        public bool IsSelfWin()
        {
            Elvizo.CombatMember member = GetSelfMember();
            Elvizo.CombatMember opponent = GetOpponentMember();
            if (null != member && null != opponent)
            {
                // Lower Position means a better rank, so the local player wins only when both
                // members exist and their Position is smaller.
                Logger.LogError(member.Position + "  " + opponent.Position);
                return member.Position < opponent.Position;
            }
            Logger.LogError((null == member) + "  " + (null == opponent));
            return false;
        }

        public bool IsRank(ulong playerID)
        {
            bool isWin = false;
            if (AbsBehaviour<msyandroidCallback>.Instance.listPlayers == null)
            {
                return false;
            }
            // Scans the whole player list and reports true only when the entry with this id has
            // Position 1.
            foreach (var iter in AbsBehaviour<msyandroidCallback>.Instance.listPlayers)
            {
                if (iter.Id == playerID)
                {
                    if (iter.Position == 1)
                    {
                        isWin = true;
                    }
                }
            }
           Debuger.Log(LOGID.Old,"当前的比赛结果 XYZ============= :  " + isWin);
            return isWin;
        }

        /// <summary>
        /// 当前是否在竞技场PK
        /// </summary>
        /// <returns></returns>
        public bool IsInArenaFight()
        {
            return (Time.unscaledTime - LastArenaStartTime) < ArenaGameDuration;
        }

        public float EscapedTime()
        {
            return Time.unscaledTime - LastArenaStartTime;
        }

        /// <summary>
        /// For example, a duration of 180, a start at 100 and a current time of 160 give 60 elapsed
        /// and 120 remaining; once the window has passed the result is 0, never negative.
        /// </summary>
        public float RemainTime()
        {
            float duration = ArenaGameDuration;
            float escaped = EscapedTime();
            if (IsInArenaFight())
            {
                return duration - escaped;
            }
            return 0;
        }

        public int GetRemainReviveTime()
        {
            return Singleton<Config.ConfigManager>.singleton.GetMaxReviveTime() - ReviveCount;
        }

        /// <summary>
        /// ReliveCost holds one entry per revive, separated by ';', each written as type_amount.
        /// For "1_20;2_50", reviveTime 1 selects "2_50", sets costType to 2 and returns 50. Without
        /// a matching entry the result is 10 and costType stays 1, unless TryParse already failed
        /// and set it to 0.
        /// </summary>
        public int GetReviveCost(int reviveTime, out int costType)
        {
            costType = 1;
            string strReliveCost = string.Empty;
            Game.DataPvp_arena arenaData = Game.DataPvp_arenaManager.Instance.GetDataByArenaId((int)ArenaMode);
            if (null != arenaData)
            {
                strReliveCost = arenaData.ReliveCost;
                string[] rcost = strReliveCost.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (rcost.Length > reviveTime)
                {
                    strReliveCost = rcost[reviveTime];
                    string[] singleCost = strReliveCost.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    if (singleCost.Length == 2 && int.TryParse(singleCost[0], out costType))
                    {
                        return int.Parse(singleCost[1]);
                    }
                }
            }
            return 10;
        }

        public void Clear()
        {
            // Reset runs first, so the per-attempt values are cleared along with the whole-session
            // state below.
            Reset();
            m_dictArenaMember.Clear();
            m_mapIds.Clear();
            BestProgress = 0;
            TriesCount = 0;
            m_arenaStartTime = -10000;
            SelfRedTeam = false;
        }

        public void Reset()
        {
            // LevelLength is set before FarthestIndex because that setter computes
            // CurrentProgress, which divides by LevelLength.
            LevelLength = 1;
            FarthestIndex = 0;
            ReviveCount = 0;
            NextSegmentMapIndex = 0;
        }

        public void UpdateArenaMember(Elvizo.CombatMember member)
        {
            // Inserts the member or replaces the existing one. For the local player, BestProgress
            // is overwritten with the member's score, so a later FarthestIndex only counts as a
            // new best above that score.
            m_dictArenaMember[member.Id] = member;
            if (member.Id == PvpSyncManager.singleton.MyID)
            {
                BestProgress = member.CurScore;
            }
        }


        public void UpdateMemberProgress(UInt64 uId, uint progress, uint range)
        {
            // Unknown ids are ignored. For the opponent, the previous score is kept as
            // OpponentLastProgress before the new one overwrites it.
            if (m_dictArenaMember.ContainsKey(uId))
            {
                if (uId != PvpSyncManager.singleton.MyID)
                {
                    m_opponentLastScore = m_dictArenaMember[uId].CurScore;
                }
                m_dictArenaMember[uId].CurScore = progress;
                m_dictArenaMember[uId].CurRange = range;
            }
        }

        public bool IsArenaModeUnlocked(EArenaMode mode)
        {
            if (Singleton<XTutorialManager>.singleton.IsCloseTutorial)
            {
                return true;
            }

            Game.DataPvp_arena arenaData = Game.DataPvp_arenaManager.Instance.GetDataByArenaId((int)mode);
            if (null != arenaData)
            {
                // The unlocked index packs area and level as area*10000+level, so 30012 becomes
                // area 3, level 12. That pair is mapped to a single level index and compared with
                // the mode's UnlockLevel. A mode with no config row stays locked unless the
                // tutorial is closed, which unlocks every mode.
                int currIndex = SaveManager.Instance.GetUnlockedLevelIndex();
                int AreaID = currIndex/10000;
                int LevelID = currIndex%10000;
                int UniqueLevelID = Singleton<GameManager>.singleton.GetLevelIndex(AreaID,LevelID);
                if (UniqueLevelID >= arenaData.UnlockLevel)
                {
                    return true;
                }
            }
            return false;
        }

        public Segment GetNextSegment()
        {
            Segment seg = null;
            // The cursor advances only when a map id is consumed, so after the last id every call
            // returns null and IsLastSegment stays true.
            if (NextSegmentMapIndex < ArenaMapIds.Count)
            {
                int tid = ArenaMapIds[NextSegmentMapIndex];

                seg = SegmentDatabase.Instance.GetSegment(tid);
                NextSegmentMapIndex++;
            }
            return seg;
        }

        public LevelData GetNextSegmentData()
        {
            LevelData levelData = null;
            if (NextSegmentMapIndex < ArenaMapIds.Count)
            {
            }
            return levelData;
        }

        /// <summary>
        /// True once every map id has been handed out, and also when the list is empty and the
        /// cursor is 0.
        /// </summary>
        public bool IsLastSegment()
        {
            return NextSegmentMapIndex == ArenaMapIds.Count;
        }
    }
}
