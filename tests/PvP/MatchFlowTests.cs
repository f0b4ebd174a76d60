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

    /// <summary>A match against the second player, both games over; the end as the second player reads it.</summary>
    CombatFinishNotify Play(EGameMode mode, uint opponentScore, uint myScore)
    {
        GameManager.singleton.CurrentGameMode = mode;
        GameNetManager.singleton.SendMatch(mode);
        CombatMatchReq req = new CombatMatchReq { RoleId = 1, Name = "opponent", Type = (uint)(mode == EGameMode.eGameMode_Relay ? ROOMTYPE.RANK : ROOMTYPE.ARENA), SubType = mode == EGameMode.eGameMode_Relay ? 0u : (uint)ArenaGameData.singleton.ArenaMode };
        m_other.Send(MSGID.COMBAT_MATCH, CombatMatchReq.SerializeToBytes(req));
        m_other.Read(MSGID.COMBAT_MATCH_NOTIFY);
        GameHost.Wait(1);
        m_other.Send(MSGID.COMBAT_MEMBER_GAME_OVER, CombatMemberGameOver.SerializeToBytes(new CombatMemberGameOver { Id = m_other.Id, Data = new CombatData { Score = opponentScore, Range = opponentScore } }));
        GameNetManager.singleton.SendGameOver(new CombatMemberGameOver { Id = PvpSyncManager.singleton.MyID, Data = new CombatData { Score = myScore, Range = myScore } });
        CombatFinishNotify finish = CombatFinishNotify.Deserialize(m_other.Read(MSGID.COMBAT_FINISH_NOTIFY));
        GameHost.Wait(1);
        return finish;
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

        CombatFinishNotify finish = Play(EGameMode.eGameMode_Arena, 50, 5); // lost, paid
        Assert.Equal(1000 + arena.Rewards - arena.CostValue, SaveManager.Instance.coins);
        Assert.All(finish.Members, m => Assert.Equal(0u, m.Score)); // the arena leaves the league score as it was
    }

    [Fact]
    public void RelayWinsRaiseTheLeagueScoreUntilTheRankOfTheTableIsReached()
    {
        GameHost.NewPlayer();
        m_other = new ProtocolPeer();
        RelayGameData relay = RelayGameData.singleton;
        uint first = relay.LeagueRankId;
        int next = relay.GetRequiredScore((int)relay.LeagueRankId + 1);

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

    [Fact]
    public void EachRelayPlaceGainsTheRankScoreTablesPointsTheEndDialogShows()
    {
        GameHost.NewPlayer();
        m_other = new ProtocolPeer();
        CombatFinishNotify finish = Play(EGameMode.eGameMode_Relay, 50, 5); // second
        // DlgRelayEnd shows "+" and the pvp_rank_score row of each place
        int first = DataPvp_rank_scoreManager.Instance.GetDataByRank(1).Score, second = DataPvp_rank_scoreManager.Instance.GetDataByRank(2).Score;
        Assert.Equal((uint)second, RelayGameData.singleton.LeagueScore);
        Assert.Equal((uint)first, finish.Members.Find(m => m.Id == m_other.Id).Score);
        Assert.Equal(2u, finish.Members.Find(m => m.Id == PvpSyncManager.singleton.MyID).Position);
        Client.UI.DlgRelayEnd.singleton.SetVisible(true); // as the relay dialog shows it back in the menu
        GameHost.Frames(5);
        Assert.Equal("+" + second, GameHost.Text("UIRoot/eNormal/DlgRelayEnd/Center/ListRank/Row2/LabelTierCount"));
    }
}
