using System;
using Client.GameMain;
using Client.UI;
using Elvizo;
using Game;
using UnityEngine;
using Xunit;

// The arena from its lobby to its end dialog, and the relay's stage start, the game (started as the Player starts it)
// against a second player that speaks the protocol on its own socket.
public class ArenaLobbyTests : IDisposable
{
    const string Dlg = "UIRoot/eNormal/";
    ProtocolPeer m_other;

    /// <summary>A new player on the menu and the other player, who asks for the same match and is ready at once.</summary>
    void OtherAsksFor(ROOMTYPE type, uint subType)
    {
        m_other = new ProtocolPeer();
        m_other.Send(MSGID.COMBAT_MATCH, CombatMatchReq.SerializeToBytes(new CombatMatchReq { RoleId = 1, Name = "other", Type = (uint)type, SubType = subType }));
    }

    void OtherReadyUntilTheStageStarts()
    {
        m_other.Read(MSGID.COMBAT_MATCH_NOTIFY);
        m_other.Send(MSGID.COMBAT_READY, CombatReadyReq.SerializeToBytes(new CombatReadyReq()));
        Assert.True(GameHost.Until(() => GameController.Instance != null && GameController.Instance.state == GameState.BallAppeared), "the stage did not start");
    }

    public void Dispose()
    {
        GameManager.singleton.CurrentGameMode = EGameMode.eGameMode_Arena; // the game's first mode
        SaveManager.Instance.SetUnlockedLevelIndex(0);
        if (m_other != null) m_other.Dispose();
        Engine.LoadSceneNow(6);
    }

    [Fact]
    public void TheArenaLobbysPlayMatchesTheTwoAndTheEndShowsTheArenaReward()
    {
        GameHost.NewPlayer();
        Assert.True(DlgArenaMain.singleton.IsVisible()); // the first menu arrival in the first mode
        Assert.Equal("0", GameHost.Text(Dlg + "DlgArenaMain/Center/LabelPrice")); // the first game is free
        GameHost.Click(Dlg + "DlgArenaMain/Center/ToggleGroup/ToggleNormal"); // locked for a new player
        Assert.Equal(ArenaGameData.EArenaMode.eArenaEasy, ArenaGameData.singleton.ArenaMode);
        int pack = PrefabDatabase.Instance.levelPacks.Length - 1; // the last stage reached unlocks it
        SaveManager.Instance.SetUnlockedLevelIndex(pack * 10000 + PrefabDatabase.Instance.levelPacks[pack].levelResources.Length - 1);
        GameHost.Click(Dlg + "DlgArenaMain/Center/ToggleGroup/ToggleNormal");
        DataPvp_arena arena = DataPvp_arenaManager.Instance.GetDataByArenaId((int)ArenaGameData.EArenaMode.eArenaNormal);
        Assert.Equal(ArenaGameData.EArenaMode.eArenaNormal, ArenaGameData.singleton.ArenaMode);
        Assert.Equal(arena.Rewards.ToString(), GameHost.Text(Dlg + "DlgArenaMain/Center/ToggleGroup/ToggleNormal/Reward/LabelNormalReward"));

        OtherAsksFor(ROOMTYPE.ARENA, (uint)ArenaGameData.EArenaMode.eArenaNormal);
        GameHost.Click(Dlg + "DlgArenaMain/Center/BtnPlay");
        Assert.True(DlgArenaMatch.singleton.IsVisible());
        OtherReadyUntilTheStageStarts();
        Assert.True(DlgArenaIngame.singleton.IsVisible());

        m_other.Send(MSGID.COMBAT_MEMBER_GAME_OVER, CombatMemberGameOver.SerializeToBytes(new CombatMemberGameOver { Data = new CombatData() }));
        GameManager.singleton.SendGameOver();
        Assert.True(GameHost.Until(() => DlgResult.singleton.IsVisible(), 600), "no result");
        GameHost.Click(Dlg + "DlgResult/Center/BtnNext");
        Assert.True(DlgArenaEnd.singleton.IsVisible());
        Assert.Equal(arena.Rewards.ToString(), GameHost.Text(Dlg + "DlgArenaEnd/Center/SpriteLeftBG/SpriteReward/LabelReward"));
        Assert.False(SaveManager.Instance.FirstPVPArena);
        GameHost.Click(Dlg + "DlgArenaEnd/Bottom/BtnNext");
        Assert.True(GameHost.Until(() => DlgArenaMain.singleton.IsVisible()), "not back in the arena lobby");
        Assert.Equal(arena.CostValue.ToString(), GameHost.Text(Dlg + "DlgArenaMain/Center/LabelPrice"));
    }

    [Fact]
    public void TheRelayStageStartShowsItsIngameDialogAndTheLandingsCount()
    {
        GameHost.NewPlayer();
        OtherAsksFor(ROOMTYPE.RANK, 0);
        GameManager.singleton.CurrentGameMode = EGameMode.eGameMode_Relay;
        RelayGameData.singleton.Clear();
        GameNetManager.singleton.SendMatch(EGameMode.eGameMode_Relay);
        GameNetManager.singleton.SendReady();
        OtherReadyUntilTheStageStarts();
        Assert.True(DlgRelayIngame.singleton.IsVisible());

        Input.Press(KeyCode.Space);
        Ball ball = GameController.Instance.ballController.ball;
        Assert.True(GameHost.Until(() => ball.GetPosition().index >= 3), "the ball did not roll");
        Assert.True(RelayGameData.singleton.RelayScore > 0);
    }
}
