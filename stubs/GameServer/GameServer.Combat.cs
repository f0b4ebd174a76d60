// Stand-in for the game's server: matchmaking that pairs the clients that ask, rooms, and the relay of PvP sync.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elvizo;
using Game;

public sealed partial class GameServer
{
    const int RoomSize = 4;

    class Combat
    {
        public uint Id;
        public bool Pvp;      // a real fight (PVP_COMBAT_* messages) rather than a relay or arena (COMBAT_*)
        public uint Mode;     // EGameMode: 1 relay, 2 arena, 3 real fight
        public uint SubType;
        public uint Start;    // 0 until every member is ready
        public readonly List<Account> Accounts = new List<Account>();
        public readonly List<CombatMember> Members = new List<CombatMember>();
        public readonly HashSet<ulong> Ready = new HashSet<ulong>();
        public readonly HashSet<ulong> Over = new HashSet<ulong>();
        public List<int> MapIds;
    }

    class Room
    {
        public uint Id;
        public readonly List<RoomMemberCreate> Members = new List<RoomMemberCreate>();
        public readonly List<Account> Accounts = new List<Account>();
        public Combat Combat;
    }

    readonly Dictionary<string, Account> m_waiting = new Dictionary<string, Account>();
    readonly List<Combat> m_combats = new List<Combat>();
    readonly List<Room> m_rooms = new List<Room>();
    uint m_nextCombat = 1, m_nextRoom = 1001;

    void HandleCombat(Session s, MSGID id, Stream body)
    {
        Account a = s.Account;
        Combat c = a.Combat;
        switch (id)
        {
            case MSGID.COMBAT_MATCH:
                CombatMatchReq match = CombatMatchReq.Deserialize(body);
                Match(s, false, match.Type == (uint)ROOMTYPE.RANK ? 1u : 2u, match.SubType);
                break;
            case MSGID.PVP_COMBAT_MATCH:
                Match(s, true, 3u, PvpCombatMatchReq.Deserialize(body).SubType);
                break;
            case MSGID.COMBAT_READY:
            case MSGID.PVP_COMBAT_READY:
                if (c == null || c.Start != 0) break;
                c.Ready.Add(a.Id);
                if (c.Ready.Count < c.Accounts.Count) break;
                c.Start = Now();
                CombatStartNotify start = new CombatStartNotify();
                start.CombatId = c.Id;
                start.LeftTime = CombatSeconds;
                foreach (Account m in c.Accounts) Send(m, c.Pvp ? MSGID.PVP_COMBAT_START_NOTIFY : MSGID.COMBAT_START_NOTIFY, start, CombatStartNotify.Serialize);
                break;
            case MSGID.COMBAT_DATA_SYNC:
                CombatDataSync sync = CombatDataSync.Deserialize(body);
                if (c == null || sync.Data == null) break;
                sync.Id = a.Id;
                uint miles = MilepostOf(c, a);
                UpdateMember(c, a, sync.Data.Score, sync.Data.Range);
                if (c.Mode == 1) Milepost(c, a, miles);
                foreach (Account m in c.Accounts.Where(m => m != a)) Send(m, MSGID.COMBAT_DATA_SYNC, sync, CombatDataSync.Serialize);
                break;
            case MSGID.COMBAT_MEMBER_GAME_OVER:
                CombatMemberGameOver over = CombatMemberGameOver.Deserialize(body);
                if (c == null) break;
                if (over.Data != null) UpdateMember(c, a, over.Data.Score, over.Data.Range);
                c.Over.Add(a.Id);
                if (c.Over.Count >= c.Accounts.Count) Finish(c);
                break;
            case MSGID.PVP_COMBAT_DATA_SYNC:
                PvpCombatDataSync pvpSync = PvpCombatDataSync.Deserialize(body);
                if (c == null || pvpSync.Data == null) break;
                UpdateMember(c, a, pvpSync.Data.Score, pvpSync.Data.Range);
                PvpCombatDataRevive relay = new PvpCombatDataRevive();
                relay.Id = a.Id;
                relay.Data = pvpSync.Data;
                foreach (Account m in c.Accounts.Where(m => m != a)) Send(m, MSGID.PVP_COMBAT_DATA_SYNC_REVIVE, relay, PvpCombatDataRevive.Serialize);
                break;
            case MSGID.PVP_COMBAT_DATA_SYNC_REAL:
                PvpCombatDataReal real = PvpCombatDataReal.Deserialize(body);
                if (c == null) break;
                real.Id = a.Id;
                foreach (Account m in c.Accounts.Where(m => m != a)) Send(m, MSGID.PVP_COMBAT_DATA_SYNC_REAL_REVIVE, real, PvpCombatDataReal.Serialize);
                break;
            case MSGID.PVP_COMBAT_RELOAD_GAME:
                if (c != null) Send(s, MSGID.PVP_COMBAT_RELOAD_GAME_REVIVE, Relogin(c), ClientReloginResponse.Serialize);
                break;
            case MSGID.PVP_COMBAT_GET_LEFT_TIME:
                PvpCombatReturnLeftTime left = new PvpCombatReturnLeftTime();
                left.LeftTime = c != null ? LeftTime(c) : 0;
                Send(s, MSGID.PVP_COMBAT_RETURN_LEFT_TIME, left, PvpCombatReturnLeftTime.Serialize);
                break;
            case MSGID.COMBAT_MATCH_CREATE:
            case MSGID.COMBAT_MATCH_APPOINT:
            case MSGID.COMBAT_MATCH_QUICK:
            case MSGID.COMBAT_MATCH_LEAVE:
            case MSGID.MATCH_ROOM_DATA:
            case MSGID.COMBAT_MATCH_READY:
            case MSGID.COMBAT_MATCH_START:
                HandleRoom(s, id, CombatMatchRoomData.Deserialize(body));
                break;
        }
    }

    /// <summary>The first who asks waits; the next who asks the same is paired with them.</summary>
    void Match(Session s, bool pvp, uint mode, uint subType)
    {
        Account a = s.Account;
        if (a.Combat != null)
        {
            Error(s, pvp ? MSGID.PVP_COMBAT_MATCH : MSGID.COMBAT_MATCH, EC.ROOM_DUPLICATE_MATCH);
            return;
        }
        if (mode == 2)
        {
            DataPvp_arena arena = DataPvp_arenaManager.Instance.GetDataByArenaId((int)subType);
            if (arena != null && !a.FirstPvpArena && !Pay(s, MSGID.COMBAT_MATCH, arena.CostType, arena.CostValue)) return;
            a.FirstPvpArena = false;
        }
        Room room = a.Room;
        if (room != null && room.Members.Count > 0 && room.Members[0].Start)
        {
            // the members of a started room play together: the combat forms when all of them have asked
            if (room.Combat == null) room.Combat = NewCombat(pvp, mode, subType);
            Join(room.Combat, a);
            if (room.Combat.Accounts.Count >= room.Accounts.Count) Notify(room.Combat);
            return;
        }
        string key = pvp + "/" + mode + "/" + subType;
        Account other;
        if (!m_waiting.TryGetValue(key, out other) || other == a || other.Session == null)
        {
            LeaveQueues(a);
            m_waiting[key] = a;
            return;
        }
        m_waiting.Remove(key);
        Combat c = NewCombat(pvp, mode, subType);
        Join(c, other);
        Join(c, a);
        Notify(c);
    }

    Combat NewCombat(bool pvp, uint mode, uint subType)
    {
        Combat c = new Combat { Id = m_nextCombat++, Pvp = pvp, Mode = mode, SubType = subType };
        List<int> maps = DataMapManager.Instance.DataList.Select(m => m.MapId).ToList();
        c.MapIds = Enumerable.Range(0, Math.Min(3, maps.Count)).Select(_ => maps[m_random.Next(maps.Count)]).ToList();
        m_combats.Add(c);
        return c;
    }

    static void Join(Combat c, Account a)
    {
        List<uint> equips = a.Characters.Values.FirstOrDefault() ?? new List<uint>();
        CombatMember m = new CombatMember();
        m.Id = a.Id;
        m.Name = a.Name;
        m.RoleId = a.Characters.Keys.FirstOrDefault();
        m.Position = (uint)c.Members.Count + 1;
        m.Avatar = a.Avatar;
        m.Flag = a.Flag;
        m.Rank = a.Rank;
        m.Score = a.Score;
        m.EquipHead = equips.FirstOrDefault(e => e / 1000 == 12);
        m.EquipHand = equips.FirstOrDefault(e => e / 1000 == 14);
        c.Members.Add(m);
        c.Accounts.Add(a);
        a.Combat = c;
    }

    static void Notify(Combat c)
    {
        CombatMatchNotify notify = new CombatMatchNotify();
        notify.CombatId = c.Id;
        notify.Members = c.Members;
        notify.MapIds = c.MapIds;
        foreach (Account m in c.Accounts) Send(m, c.Pvp ? MSGID.PVP_COMBAT_MATCH_NOTIFY : MSGID.COMBAT_MATCH_NOTIFY, notify, CombatMatchNotify.Serialize);
    }

    static void UpdateMember(Combat c, Account a, uint score, uint range)
    {
        CombatMember m = c.Members.Find(x => x.Id == a.Id);
        if (m == null) return;
        m.CurScore = Math.Max(m.CurScore, score);
        m.CurRange = Math.Max(m.CurRange, range);
    }

    /// <summary>The relay's mileposts: every MilepostRange of distance reached in a game pays MilepostCoins.</summary>
    const uint MilepostRange = 50, MilepostCoins = 10;

    static uint MilepostOf(Combat c, Account a)
    {
        CombatMember m = c.Members.Find(x => x.Id == a.Id);
        return m == null ? 0 : m.CurRange / MilepostRange;
    }

    void Milepost(Combat c, Account a, uint before)
    {
        for (uint i = before + 1; i <= MilepostOf(c, a); i++)
        {
            a.Coin += MilepostCoins;
            Send(a, MSGID.COMBAT_MILEPOST_NOTIFY, new CombatMilepostNotify { Range = i * MilepostRange, Coin = MilepostCoins }, CombatMilepostNotify.Serialize);
        }
    }

    static uint LeftTime(Combat c)
    {
        if (c.Start == 0) return CombatSeconds;
        uint gone = Now() - c.Start;
        return gone >= CombatSeconds ? 0 : CombatSeconds - gone;
    }

    static ClientReloginResponse Relogin(Combat c)
    {
        ClientReloginResponse rsp = new ClientReloginResponse();
        rsp.Type = c.Mode;
        rsp.SubType = c.SubType;
        rsp.CombatId = c.Id;
        rsp.Ready = c.Start != 0;
        rsp.LeftTime = LeftTime(c);
        rsp.Members = c.Members;
        rsp.MapIds = c.MapIds;
        return rsp;
    }

    void FinishExpiredCombats()
    {
        foreach (Combat c in m_combats.Where(c => c.Start != 0 && LeftTime(c) == 0).ToList()) Finish(c);
    }

    /// <summary>Places by score then distance; outside the arena each league score changes by its place's gain in
    /// pvp_rank_score (the table DlgRelayEnd and DlgRelayEnds show) and the winner's chest fills.</summary>
    void Finish(Combat c)
    {
        m_combats.Remove(c);
        List<CombatMember> order = c.Members.OrderByDescending(m => m.CurScore).ThenByDescending(m => m.CurRange).ToList();
        for (int i = 0; i < order.Count; i++)
        {
            CombatMember m = order[i];
            Account a = c.Accounts.Find(x => x.Id == m.Id);
            m.Position = (uint)i + 1;
            DataPvp_rank_score placeScore = DataPvp_rank_scoreManager.Instance.GetDataByRank(i + 1);
            if (placeScore != null && c.Mode != 2) a.Score = (uint)Math.Max(0L, (long)a.Score + placeScore.Score);
            if (i == 0 && order.Count > 1)
            {
                BoxInfo winner = Box(a, 2);
                if (winner.Value < 10)
                {
                    winner.Value++;
                    BoxGainResponse gain = new BoxGainResponse();
                    gain.GainBox = winner;
                    Send(a, MSGID.BOX_GAIN, gain, BoxGainResponse.Serialize);
                }
            }
            a.Rank = Math.Max(a.Rank, RankOf(a.Score));
            if (c.Mode == 1 && i < 3) GainLeagueBox(a, BoxLeague);
            m.Rank = a.Rank;
            m.Score = a.Score;
            a.Combat = null;
        }
        CombatFinishNotify finish = new CombatFinishNotify();
        finish.CombatId = c.Id;
        finish.Members = order;
        foreach (Account a in c.Accounts) Send(a, c.Pvp ? MSGID.PVP_COMBAT_FINISH_NOTIFY : MSGID.COMBAT_FINISH_NOTIFY, finish, CombatFinishNotify.Serialize);
        foreach (Room room in m_rooms.Where(r => r.Combat == c).ToList()) m_rooms.Remove(room);
    }

    /// <summary>The league score is kept whole; the rank is the highest whose required score (pvp_rank) it reaches.</summary>
    static uint RankOf(uint score)
    {
        int rank = DataPvp_rankManager.Instance.DataList.Where(r => r.Score <= score).Select(r => r.RankId).DefaultIfEmpty(0).Max();
        return (uint)Math.Min(rank, (int)COMMON.RANK_MAX);
    }

    void LeaveQueues(Account a)
    {
        if (a == null) return;
        foreach (string key in m_waiting.Where(w => w.Value == a).Select(w => w.Key).ToList()) m_waiting.Remove(key);
    }

    #region Rooms

    void HandleRoom(Session s, MSGID id, CombatMatchRoomData req)
    {
        Account a = s.Account;
        Room room;
        switch (id)
        {
            case MSGID.COMBAT_MATCH_CREATE:
                LeaveRoom(a);
                room = new Room { Id = m_nextRoom++ };
                m_rooms.Add(room);
                EnterRoom(room, a);
                break;
            case MSGID.COMBAT_MATCH_APPOINT:
            case MSGID.COMBAT_MATCH_QUICK:
                room = id == MSGID.COMBAT_MATCH_APPOINT
                    ? m_rooms.Find(r => r.Id == req.RoomId)
                    : m_rooms.Find(r => r.Accounts.Count < RoomSize && !r.Members[0].Start && !r.Accounts.Contains(a));
                if (room == null)
                {
                    Error(s, id, id == MSGID.COMBAT_MATCH_QUICK ? EC.MATCH_NOT_FOUND : EC.ROOM_NOT_FOUND);
                    return;
                }
                if (!room.Accounts.Contains(a))
                {
                    if (room.Accounts.Count >= RoomSize) { Error(s, id, EC.ROOM_MEMBER_LIMITED); return; }
                    if (room.Members[0].Start) { Error(s, id, EC.ROOM_STATE_ERROR); return; }
                    LeaveRoom(a);
                    EnterRoom(room, a);
                }
                break;
            case MSGID.COMBAT_MATCH_LEAVE:
                room = a.Room;
                if (room == null || room.Id != req.RoomId) { Error(s, id, EC.ROOM_NOT_FOUND); return; }
                Account leaver = req.Id == a.Id ? a : room.Accounts.Find(x => x.Id == req.Id);
                if (leaver == null) { Error(s, id, EC.ROOM_NOT_FOUND_ACTOR); return; }
                if (leaver != a && !Member(room, a).HomeOwner) { Error(s, id, EC.ROOM_STATE_ERROR); return; }
                Error(s, id, EC.OK);
                LeaveRoom(leaver);
                return;
            case MSGID.MATCH_ROOM_DATA:
                room = m_rooms.Find(r => r.Id == req.RoomId);
                if (room == null || !room.Accounts.Contains(a)) { Error(s, id, EC.ROOM_NOT_FOUND); return; }
                Send(s, MSGID.MATCH_ROOM_DATA, RoomData(room), MatchRomeResponse.Serialize);
                return;
            case MSGID.COMBAT_MATCH_READY:
                room = a.Room;
                if (room == null) { Error(s, id, EC.ROOM_NOT_FOUND); return; }
                Member(room, a).Ready = !Member(room, a).Ready;
                break;
            case MSGID.COMBAT_MATCH_START:
                room = a.Room;
                if (room == null) { Error(s, id, EC.ROOM_NOT_FOUND); return; }
                if (!Member(room, a).HomeOwner) { Error(s, id, EC.ROOM_STATE_ERROR); return; }
                if (room.Accounts.Count < 2 || room.Members.Any(m => !m.HomeOwner && !m.Ready)) { Error(s, id, EC.MATCH_NO_READY); return; }
                room.Members.ForEach(m => m.Start = true);
                break;
            default:
                return;
        }
        Error(s, id, EC.OK);
        Broadcast(room);
    }

    static RoomMemberCreate Member(Room room, Account a)
    {
        return room.Members[room.Accounts.IndexOf(a)];
    }

    static void EnterRoom(Room room, Account a)
    {
        RoomMemberCreate m = new RoomMemberCreate();
        m.Id = a.Id;
        m.Name = a.Name;
        m.RoleId = a.Characters.Keys.FirstOrDefault();
        m.Avatar = a.Avatar;
        m.Flag = a.Flag;
        m.Rank = a.Rank;
        m.Score = a.Score;
        m.HomeOwner = room.Accounts.Count == 0;
        m.Ready = m.HomeOwner; // the owner is ready from the start: the room starts when the others are
        room.Accounts.Add(a);
        room.Members.Add(m);
        a.Room = room;
        Renumber(room);
    }

    /// <summary>A member leaves (or is sent out); when the owner leaves, the room is dissolved.</summary>
    void LeaveRoom(Account a)
    {
        Room room = a.Room;
        if (room == null) return;
        RoomMemberCreate m = Member(room, a);
        a.Room = null;
        if (m.HomeOwner)
        {
            room.Members.ForEach(x => x.DissRoom = true);
            Broadcast(room, a);
            room.Accounts.ForEach(x => x.Room = null);
            m_rooms.Remove(room);
            return;
        }
        m.GoutRoom = true;
        Broadcast(room, a);
        room.Members.Remove(m);
        room.Accounts.Remove(a);
        Renumber(room);
        Broadcast(room);
    }

    static void Renumber(Room room)
    {
        for (int i = 0; i < room.Members.Count; i++) room.Members[i].Position = (uint)i + 1;
    }

    static MatchRomeResponse RoomData(Room room)
    {
        MatchRomeResponse rsp = new MatchRomeResponse();
        rsp.Id = room.Id;
        rsp.Members = room.Members;
        return rsp;
    }

    static void Broadcast(Room room, Account also = null)
    {
        MatchRomeResponse rsp = RoomData(room);
        foreach (Account m in room.Accounts.Concat(also != null && !room.Accounts.Contains(also) ? new[] { also } : new Account[0]))
        {
            Send(m, MSGID.MATCH_ROOM_DATA, rsp, MatchRomeResponse.Serialize);
        }
    }

    #endregion
}
