using System;
using Client.GameMain;
using Elvizo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The real-fight rooms of the arena button (DlgFightMain), the game (started as the Player starts it) against a second
// player that speaks the protocol on its own socket.
public class FightRoomTests : IDisposable
{
    const string Dlg = "UIRoot/eNormal/DlgFightMain/";
    ProtocolPeer m_other;

    void OtherInRoom(MSGID id, uint roomId)
    {
        m_other.Send(id, CombatMatchRoomData.SerializeToBytes(new CombatMatchRoomData { Id = m_other.Id, Name = "other", RoomId = roomId }));
    }

    static Button RightButton() { return GameObject.Find(Dlg + "RightDown/BtnRightDown").GetComponent<Button>(); }

    public void Dispose()
    {
        Client.UI.DlgFightMain.singleton.SetVisible(false);
        GameManager.singleton.CurrentGameMode = EGameMode.eGameMode_Arena; // the game's first mode
        ArenaGameData.singleton.Clear();
        SaveManager.Instance.GetLevelProgress(1, 5).finished = false;
        SaveManager.Instance.RegisterTutorialCompleted(20, false);
        if (m_other != null) m_other.Dispose();
    }

    [Fact]
    public void ARoomIsCreatedJoinedAndStarted_AKickedMemberIsSentOut_AndTheStartMatchesTheMembers()
    {
        GameHost.NewPlayer();
        SaveManager.Instance.GetLevelProgress(1, 5).finished = true; // the arena's rules: level 2-2 and tutorial step 20
        SaveManager.Instance.RegisterTutorialCompleted(20);
        GameHost.Click("MainMenuGuiManager/Main Menu Controller Panel(Clone)/Root/Buttons/ArenaLockedGo");
        GameHost.Frames(5);
        GameHost.Click(Dlg + "CenterMain/BtnCreateRoom");
        Assert.True(GameHost.Until(() => FightingDataManager.instance.roomID != 0));
        uint room = (uint)FightingDataManager.instance.roomID;
        Assert.Equal("Room:" + room, GameObject.Find(Dlg + "Top/TextTitle").GetComponent<Text>().text);

        m_other = new ProtocolPeer();

        // joined: the second slot shows him, kicked by the owner: he is sent out
        OtherInRoom(MSGID.COMBAT_MATCH_APPOINT, room);
        m_other.Read(MSGID.MATCH_ROOM_DATA);
        Assert.True(GameHost.Until(() => FightingDataManager.instance.roomMembers.Count == 2));
        GameHost.Frames(2);
        Assert.Equal(m_other.Name, GameObject.Find(Dlg + "CenterRoom/ListMatchPos/Slot2/SpriteName/LabelName").GetComponent<Text>().text);
        Assert.False(RightButton().interactable); // the member is not ready yet
        GameHost.Click(Dlg + "CenterRoom/ListMatchPos/Slot2/SpriteMatchItem/BtnKick");
        GameHost.Frames(2);
        GameHost.Click("UIRoot/eNormal/DlgOKCancel/Center/BtnOK");
        GameHost.Frames(30); // the dialog closes, then its action runs
        Assert.True(MatchRomeResponse.Deserialize(m_other.Read(MSGID.MATCH_ROOM_DATA)).Members.Find(m => m.Id == m_other.Id).GoutRoom);
        Assert.True(GameHost.Until(() => FightingDataManager.instance.roomMembers.Count == 1));

        // back in and ready: the owner's start forms the fight of the two
        OtherInRoom(MSGID.COMBAT_MATCH_APPOINT, room);
        OtherInRoom(MSGID.COMBAT_MATCH_READY, room);
        Assert.True(GameHost.Until(() => RightButton().interactable));
        GameHost.Click(Dlg + "RightDown/BtnRightDown");
        Assert.True(GameHost.Until(() => GameManager.singleton.CurrentGameMode == EGameMode.eGameMode_RealFight));
        GameHost.Frames(5);
        m_other.Send(MSGID.PVP_COMBAT_MATCH, PvpCombatMatchReq.SerializeToBytes(new PvpCombatMatchReq { Name = "other", Type = (uint)ROOMTYPE.ARENA }));
        CombatMatchNotify notify = CombatMatchNotify.Deserialize(m_other.Read(MSGID.PVP_COMBAT_MATCH_NOTIFY));
        Assert.Equal(2, notify.Members.Count);
        Assert.True(GameHost.Until(() => ArenaGameData.singleton.GetArenaMembers().Count == 2));
        Assert.Equal(EGameMode.eGameMode_RealFight, GameManager.singleton.CurrentGameMode);
        Assert.Equal(notify.MapIds, ArenaGameData.singleton.ArenaMapIds);
    }

    [Fact]
    public void TheRealFightsEndShowsItsRankingAfterTheResult()
    {
        GameHost.NewPlayer();
        SaveManager.Instance.GetLevelProgress(1, 5).finished = true;
        SaveManager.Instance.RegisterTutorialCompleted(20);
        GameHost.Click("MainMenuGuiManager/Main Menu Controller Panel(Clone)/Root/Buttons/ArenaLockedGo");
        GameHost.Frames(5);
        GameHost.Click(Dlg + "CenterMain/BtnCreateRoom");
        Assert.True(GameHost.Until(() => FightingDataManager.instance.roomID != 0));
        m_other = new ProtocolPeer();
        OtherInRoom(MSGID.COMBAT_MATCH_APPOINT, (uint)FightingDataManager.instance.roomID);
        OtherInRoom(MSGID.COMBAT_MATCH_READY, (uint)FightingDataManager.instance.roomID);
        Assert.True(GameHost.Until(() => RightButton().interactable));
        GameHost.Click(Dlg + "RightDown/BtnRightDown");
        m_other.Send(MSGID.PVP_COMBAT_MATCH, PvpCombatMatchReq.SerializeToBytes(new PvpCombatMatchReq { Name = "other", Type = (uint)ROOMTYPE.ARENA }));
        m_other.Read(MSGID.PVP_COMBAT_MATCH_NOTIFY);
        m_other.Send(MSGID.PVP_COMBAT_READY, CombatReadyReq.SerializeToBytes(new CombatReadyReq()));
        System.IO.TextWriter error = Console.Error;
        var log = new System.IO.StringWriter();
        Console.SetError(log);
        try { Assert.True(GameHost.Until(() => GameController.Instance != null && GameController.Instance.state == GameState.BallAppeared), "the stage did not start"); }
        finally { Console.SetError(error); }
        Assert.DoesNotContain("LookGamera", log.ToString()); // the names wait for the theme's camera, which comes after the balls
        Camera camera = GameController.Instance.cameraController.gameCamera;
        foreach (BallController balls in UnityEngine.Object.FindObjectsOfType<BallController>())
            Assert.True(Mathf.Abs(Quaternion.Dot(camera.transform.rotation, balls.ball.transform.Find("BallName(Clone)").rotation)) > 0.99f); // each name turned as the camera looks

        m_other.Send(MSGID.COMBAT_MEMBER_GAME_OVER, CombatMemberGameOver.SerializeToBytes(new CombatMemberGameOver { Data = new CombatData() }));
        GameManager.singleton.SendGameOver();
        Assert.True(GameHost.Until(() => Client.UI.DlgResult.singleton.IsVisible(), 600), "no result");
        GameHost.Click("UIRoot/eNormal/DlgResult/Center/BtnNext");
        Assert.True(GameHost.Until(() => Client.UI.DlgRelayEnds.singleton.IsVisible()), "no ranking");
        Assert.Equal(m_other.Name, GameHost.Text("UIRoot/eNormal/DlgRelayEnds/Center/ListRank/Row2/LabelName"));
        GameHost.Click("UIRoot/eNormal/DlgRelayEnds/Bottom/BtnNext");
        Assert.False(Client.UI.DlgRelayEnds.singleton.IsVisible());
    }
}
