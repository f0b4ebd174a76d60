using System;
using System.Collections.Generic;
using System.Linq;
using Client.GameMain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The league leaderboard of the relay dialog: the loop scroll rows take the server's ranks in order, each row its own.
public class LeaderBoardTests : IDisposable
{
    const string Rows = "UIRoot/eNormal/DlgLeaderBoard/Center/ListRank/Viewport/Content/Item";
    readonly List<ProtocolPeer> m_others = new List<ProtocolPeer>();

    public void Dispose()
    {
        Client.UI.DlgLeaderBoard.singleton.SetVisible(false);
        Client.UI.DlgRelayMain.singleton.SetVisible(false);
        SaveManager.Instance.GetLevelProgress(1, 2).finished = false;
        SaveManager.Instance.RegisterTutorialCompleted(20, false);
        foreach (ProtocolPeer p in m_others) p.Dispose();
    }

    static string Name(int row) { return GameObject.Find(Rows + row + "/Info/LabelName").GetComponent<Text>().text; }

    [Fact]
    public void EachRowShowsItsOwnRank_RowsPastTheListAreEmpty()
    {
        GameHost.Boot();
        m_others.Add(new ProtocolPeer("second"));
        m_others.Add(new ProtocolPeer("third"));
        SaveManager.Instance.GetLevelProgress(1, 2).finished = true; // the relay's rules: level 1-3 and tutorial step 20
        SaveManager.Instance.RegisterTutorialCompleted(20);
        GameHost.Click("MainMenuGuiManager/Main Menu Controller Panel(Clone)/Root/Buttons/RelayLockedGo");
        GameHost.Frames(5);
        GameHost.Click("UIRoot/eNormal/DlgRelayMain/BottomLeft/BtnLeaderBoard");
        Assert.True(GameHost.Until(() => GameObject.Find(Rows + "0/Info/LabelName") != null && Name(0).Length > 0));

        Assert.Equal(AccountDataManager.singleton.playerName, Name(0)); // equal scores: the first account leads
        Assert.Equal(3, new[] { Name(0), Name(1), Name(2) }.Distinct().Count(n => n.Length > 0));
        Assert.False(GameObject.Find(Rows + "3/Info") != null && GameObject.Find(Rows + "3/Info").activeSelf);
    }
}
