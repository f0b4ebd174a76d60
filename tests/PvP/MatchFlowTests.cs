using System;
using System.Collections.Generic;
using System.Linq;
using Client.GameMain;
using Elvizo;
using Game;
using Xunit;

// PvP matches through the server stand-in: the game (started as the Player starts it) against a second player that
// speaks the protocol on its own socket.
public class MatchFlowTests : IDisposable
{
    ProtocolPeer m_other;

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
        m_other = new ProtocolPeer();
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
        m_other = new ProtocolPeer();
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
