using System;
using System.IO;
using System.Net.Sockets;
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
    TcpClient m_client;
    NetworkStream m_stream;
    ulong m_otherId;

    void Send(MSGID id, byte[] body)
    {
        byte[] frame = new byte[8 + body.Length];
        pelvivel.NetworkMgr.WriteInt(frame, 0, 4 + body.Length, pelvivel.Endian.Big);
        pelvivel.NetworkMgr.WriteInt(frame, 4, (int)id, pelvivel.Endian.Big);
        Buffer.BlockCopy(body, 0, frame, 8, body.Length);
        m_stream.Write(frame, 0, frame.Length);
    }

    byte[] Read(MSGID wanted)
    {
        while (true)
        {
            byte[] head = new byte[8];
            Exactly(head);
            byte[] body = new byte[pelvivel.NetworkMgr.ReadInt(head, 0, pelvivel.Endian.Big) - 4];
            Exactly(body);
            if (pelvivel.NetworkMgr.ReadInt(head, 4, pelvivel.Endian.Big) == (int)wanted) return body;
        }
    }

    void Exactly(byte[] b)
    {
        for (int read = 0, got; read < b.Length; read += got)
            if ((got = m_stream.Read(b, read, b.Length - read)) <= 0) throw new EndOfStreamException();
    }

    void OtherInRoom(MSGID id, uint roomId)
    {
        Send(id, CombatMatchRoomData.SerializeToBytes(new CombatMatchRoomData { Id = m_otherId, Name = "other", RoomId = roomId }));
    }

    static Button RightButton() { return GameObject.Find(Dlg + "RightDown/BtnRightDown").GetComponent<Button>(); }

    public void Dispose()
    {
        Client.UI.DlgFightMain.singleton.SetVisible(false);
        GameManager.singleton.CurrentGameMode = EGameMode.eGameMode_Arena; // the game's first mode
        ArenaGameData.singleton.Clear();
        SaveManager.Instance.GetLevelProgress(1, 5).finished = false;
        SaveManager.Instance.RegisterTutorialCompleted(20, false);
        if (m_client != null) m_client.Close();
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

        m_client = new TcpClient("127.0.0.1", GameHost.Server.Port) { ReceiveTimeout = 10000 };
        m_stream = m_client.GetStream();
        Send(MSGID.LOGIN, ClientLoginRequest.SerializeToBytes(new ClientLoginRequest { Account = "other-" + System.Guid.NewGuid().ToString("N"), Token = "", Version = "", Language = "en", ThirdAccount = "" }));
        ClientLoginResponse login = ClientLoginResponse.Deserialize(Read(MSGID.LOGIN));
        m_otherId = login.Id;

        // joined: the second slot shows him, kicked by the owner: he is sent out
        OtherInRoom(MSGID.COMBAT_MATCH_APPOINT, room);
        Read(MSGID.MATCH_ROOM_DATA);
        Assert.True(GameHost.Until(() => FightingDataManager.instance.roomMembers.Count == 2));
        GameHost.Frames(2);
        Assert.Equal(login.Name, GameObject.Find(Dlg + "CenterRoom/ListMatchPos/Slot2/SpriteName/LabelName").GetComponent<Text>().text);
        Assert.False(RightButton().interactable); // the member is not ready yet
        GameHost.Click(Dlg + "CenterRoom/ListMatchPos/Slot2/SpriteMatchItem/BtnKick");
        GameHost.Frames(2);
        GameHost.Click("UIRoot/eNormal/DlgOKCancel/Center/BtnOK");
        GameHost.Frames(30); // the dialog closes, then its action runs
        Assert.True(MatchRomeResponse.Deserialize(Read(MSGID.MATCH_ROOM_DATA)).Members.Find(m => m.Id == m_otherId).GoutRoom);
        Assert.True(GameHost.Until(() => FightingDataManager.instance.roomMembers.Count == 1));

        // back in and ready: the owner's start forms the fight of the two
        OtherInRoom(MSGID.COMBAT_MATCH_APPOINT, room);
        OtherInRoom(MSGID.COMBAT_MATCH_READY, room);
        Assert.True(GameHost.Until(() => RightButton().interactable));
        GameHost.Click(Dlg + "RightDown/BtnRightDown");
        Assert.True(GameHost.Until(() => GameManager.singleton.CurrentGameMode == EGameMode.eGameMode_RealFight));
        GameHost.Frames(5);
        Send(MSGID.PVP_COMBAT_MATCH, PvpCombatMatchReq.SerializeToBytes(new PvpCombatMatchReq { Name = "other", Type = (uint)ROOMTYPE.ARENA }));
        CombatMatchNotify notify = CombatMatchNotify.Deserialize(Read(MSGID.PVP_COMBAT_MATCH_NOTIFY));
        Assert.Equal(2, notify.Members.Count);
        Assert.True(GameHost.Until(() => ArenaGameData.singleton.GetArenaMembers().Count == 2));
        Assert.Equal(EGameMode.eGameMode_RealFight, GameManager.singleton.CurrentGameMode);
        Assert.Equal(notify.MapIds, ArenaGameData.singleton.ArenaMapIds);
    }
}
