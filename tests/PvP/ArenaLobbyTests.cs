using System;
using System.IO;
using System.Net.Sockets;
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
    TcpClient m_client;
    NetworkStream m_stream;

    void Send(MSGID id, byte[] body)
    {
        byte[] frame = new byte[8 + body.Length];
        pelvivel.NetworkMgr.WriteInt(frame, 0, 4 + body.Length, pelvivel.Endian.Big);
        pelvivel.NetworkMgr.WriteInt(frame, 4, (int)id, pelvivel.Endian.Big);
        Buffer.BlockCopy(body, 0, frame, 8, body.Length);
        m_stream.Write(frame, 0, frame.Length);
    }

    void Read(MSGID wanted)
    {
        m_client.ReceiveTimeout = 10000;
        while (true)
        {
            byte[] head = Exactly(8);
            byte[] body = Exactly(pelvivel.NetworkMgr.ReadInt(head, 0, pelvivel.Endian.Big) - 4);
            if (pelvivel.NetworkMgr.ReadInt(head, 4, pelvivel.Endian.Big) == (int)wanted) return;
        }
    }

    byte[] Exactly(int n)
    {
        byte[] b = new byte[n];
        for (int read = 0, got; read < n; read += got)
            if ((got = m_stream.Read(b, read, n - read)) <= 0) throw new EndOfStreamException();
        return b;
    }

    /// <summary>A new player on the menu and the other player, who asks for the same match and is ready at once.</summary>
    void OtherAsksFor(ROOMTYPE type, uint subType)
    {
        m_client = new TcpClient("127.0.0.1", GameHost.Server.Port);
        m_stream = m_client.GetStream();
        Send(MSGID.LOGIN, ClientLoginRequest.SerializeToBytes(new ClientLoginRequest { Account = "other" + Guid.NewGuid(), Token = "", Version = "", Language = "en", ThirdAccount = "" }));
        Read(MSGID.LOGIN);
        Send(MSGID.COMBAT_MATCH, CombatMatchReq.SerializeToBytes(new CombatMatchReq { RoleId = 1, Name = "other", Type = (uint)type, SubType = subType }));
    }

    void OtherReadyUntilTheStageStarts()
    {
        Read(MSGID.COMBAT_MATCH_NOTIFY);
        Send(MSGID.COMBAT_READY, CombatReadyReq.SerializeToBytes(new CombatReadyReq()));
        Assert.True(GameHost.Until(() => GameController.Instance != null && GameController.Instance.state == GameState.BallAppeared), "the stage did not start");
    }

    public void Dispose()
    {
        GameManager.singleton.CurrentGameMode = EGameMode.eGameMode_Arena; // the game's first mode
        SaveManager.Instance.SetUnlockedLevelIndex(0);
        if (m_client != null) m_client.Close();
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

        Send(MSGID.COMBAT_MEMBER_GAME_OVER, CombatMemberGameOver.SerializeToBytes(new CombatMemberGameOver { Data = new CombatData() }));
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
