using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Client.GameMain;
using Elvizo;
using Game;
using Xunit;

// PvP matches through the server stand-in: the game (started as the Player starts it) against a second player that
// speaks the protocol on its own socket.
public class MatchFlowTests : IDisposable
{
    Opponent m_other;

    sealed class Opponent : IDisposable
    {
        readonly TcpClient m_client;
        readonly NetworkStream m_stream;
        public ulong Id;

        public Opponent(int port)
        {
            m_client = new TcpClient("127.0.0.1", port);
            m_stream = m_client.GetStream();
            Send(MSGID.LOGIN, ClientLoginRequest.SerializeToBytes(new ClientLoginRequest { Account = "opponent" + Guid.NewGuid(), Token = "", Version = "", Language = "en", ThirdAccount = "" }));
            Id = ClientLoginResponse.Deserialize(Read(MSGID.LOGIN)).Id;
        }

        public void Send(MSGID id, byte[] body)
        {
            byte[] frame = new byte[8 + body.Length];
            pelvivel.NetworkMgr.WriteInt(frame, 0, 4 + body.Length, pelvivel.Endian.Big);
            pelvivel.NetworkMgr.WriteInt(frame, 4, (int)id, pelvivel.Endian.Big);
            Buffer.BlockCopy(body, 0, frame, 8, body.Length);
            m_stream.Write(frame, 0, frame.Length);
        }

        /// <summary>The body of the next frame with that id (others are passed over).</summary>
        public byte[] Read(MSGID wanted)
        {
            m_client.ReceiveTimeout = 10000;
            while (true)
            {
                byte[] head = Exactly(8);
                byte[] body = Exactly(pelvivel.NetworkMgr.ReadInt(head, 0, pelvivel.Endian.Big) - 4);
                if (pelvivel.NetworkMgr.ReadInt(head, 4, pelvivel.Endian.Big) == (int)wanted) return body;
            }
        }

        byte[] Exactly(int n)
        {
            byte[] b = new byte[n];
            for (int read = 0; read < n;)
            {
                int got = m_stream.Read(b, read, n - read);
                if (got <= 0) throw new EndOfStreamException();
                read += got;
            }
            return b;
        }

        public void Dispose() { m_client.Close(); }
    }

    public void Dispose()
    {
        if (m_other != null) m_other.Dispose();
    }

    void Play(EGameMode mode, uint opponentScore, uint myScore)
    {
        GameManager.singleton.CurrentGameMode = mode;
        GameNetManager.singleton.SendMatch(mode);
        CombatMatchReq req = new CombatMatchReq { RoleId = 1, Name = "opponent", Type = (uint)(mode == EGameMode.eGameMode_Relay ? ROOMTYPE.RANK : ROOMTYPE.ARENA), SubType = mode == EGameMode.eGameMode_Relay ? 0u : (uint)ArenaGameData.singleton.ArenaMode };
        m_other.Send(MSGID.COMBAT_MATCH, CombatMatchReq.SerializeToBytes(req));
        m_other.Read(MSGID.COMBAT_MATCH_NOTIFY);
        GameHost.Wait(1);
        m_other.Send(MSGID.COMBAT_MEMBER_GAME_OVER, CombatMemberGameOver.SerializeToBytes(new CombatMemberGameOver { Id = m_other.Id, Data = new CombatData { Score = opponentScore, Range = opponentScore } }));
        GameNetManager.singleton.SendGameOver(new CombatMemberGameOver { Id = PvpSyncManager.singleton.MyID, Data = new CombatData { Score = myScore, Range = myScore } });
        m_other.Read(MSGID.COMBAT_FINISH_NOTIFY);
        GameHost.Wait(1);
    }

    [Fact]
    public void TheFirstArenaGameIsFreeTheNextPaysTheFeeAndOnlyTheWinnerTakesTheReward()
    {
        GameHost.NewPlayer();
        m_other = new Opponent(GameHost.Server.Port);
        DataPvp_arena arena = DataPvp_arenaManager.Instance.DataList.First(d => d.CostType == (int)CURRENCYTYPE.COIN && d.CostValue > 0);
        ArenaGameData.singleton.ArenaMode = (ArenaGameData.EArenaMode)arena.ArenaId;
        Assert.True(SaveManager.Instance.FirstPVPArena);

        Play(EGameMode.eGameMode_Arena, 5, 50); // won, free
        Assert.Equal(1000 + arena.Rewards, SaveManager.Instance.coins);
        Assert.False(SaveManager.Instance.FirstPVPArena);
        Assert.Equal(2, ArenaGameData.singleton.GetArenaMembers().Count);

        Play(EGameMode.eGameMode_Arena, 50, 5); // lost, paid
        Assert.Equal(1000 + arena.Rewards - arena.CostValue, SaveManager.Instance.coins);
    }

    [Fact]
    public void RelayWinsRaiseTheLeagueScoreUntilTheRankOfTheTableIsReached()
    {
        GameHost.NewPlayer();
        m_other = new Opponent(GameHost.Server.Port);
        RelayGameData relay = RelayGameData.singleton;
        uint first = relay.LeagueRankId;
        int next = relay.GetRequiredScore((int)relay.LeagueRankId + 1);

        Play(EGameMode.eGameMode_Relay, 50, 5); // a loss takes nothing below zero
        Assert.Equal(0u, relay.LeagueScore);
        while (relay.LeagueScore < next)
        {
            Assert.Equal(first, relay.LeagueRankId);
            uint before = relay.LeagueScore;
            Play(EGameMode.eGameMode_Relay, 5, 50);
            Assert.True(relay.LeagueScore > before);
        }
        Assert.Equal(first + 1, relay.LeagueRankId);
        Assert.Equal(first, relay.LastLeagueRankId);
        Assert.Equal(relay.LeagueScore - next, (uint)relay.GetCurRankScore((int)relay.LeagueScore, (int)first + 1));
    }
}
