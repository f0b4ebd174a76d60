using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Client.UI;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The game's link to the server (GameNetManager) against the server stand-in run in-process, the game started from
// its Init scene as the Player starts it.
public class GameServerLinkTests : IDisposable
{
    GameServer m_server;

    static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Frames with a little real time between them, until the condition holds (the network is real).</summary>
    internal static bool FramesUntil(Func<bool> done, int max = 600)
    {
        for (int i = 0; i < max && !done(); i++)
        {
            Engine.Step();
            Thread.Sleep(2);
        }
        return done();
    }

    internal static GameServer StartGame(int port = 0)
    {
        GameHost.UseFreshDataFolder();
        GameNetManager.singleton.DisConnect();
        GameServer server = GameServer.Start(port, "http://127.0.0.1:" + FreePort());
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Port);
        BuildScenes.Register();
        Engine.LoadSceneNow(0);
        Assert.True(FramesUntil(() => GameNetManager.singleton.IsLogin && UnityEngine.Object.FindObjectOfType<PlayerCurrency>() != null, 2000));
        GameHost.Frames(10);
        return server;
    }

    internal static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        ExecuteEvents.ExecuteHierarchy(go, new PointerEventData(EventSystem.current) { pointerPress = go }, ExecuteEvents.pointerClickHandler);
    }

    public void Dispose()
    {
        GameNetManager.singleton.DisConnect();
        if (m_server != null) m_server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
    }

    [Fact]
    public void LoginBringsTheServersNameAndCoinsToTheMenu()
    {
        m_server = StartGame();
        UIPlayerSummary summary = UnityEngine.Object.FindObjectOfType<UIPlayerSummary>();
        Assert.Equal("Player" + AccountDataManager.singleton.playerId, summary.nameText.text);
        Assert.Equal(1000, SaveManager.Instance.coins);
        Assert.Equal(50, SaveManager.Instance.diamonds);
    }

    [Fact]
    public void APurchaseThatCanBePaidIsTakenOneThatCannotShowsTheNotEnoughDialog()
    {
        m_server = StartGame();
        DataShop cheap = DataShopManager.Instance.DataList.Find(d => d.CostType == 1 && d.CostValue > 0 && d.CostValue <= 1000);
        GameNetManager.singleton.SendPurchase(cheap);
        Assert.True(FramesUntil(() => SaveManager.Instance.coins == 1000 - cheap.CostValue));
        Assert.False(DlgMoneyEmergency.singleton.IsVisible());

        // the client thinks it holds enough diamonds; the server knows it holds 50
        DataShop dear = DataShopManager.Instance.DataList.Find(d => d.CostType == 2 && d.CostValue > 50);
        SaveManager.Instance.SetDiamonds(dear.CostValue);
        GameNetManager.singleton.SendPurchase(dear);
        Assert.True(FramesUntil(() => DlgMoneyEmergency.singleton.IsVisible()));
        Assert.Equal(dear.CostValue, SaveManager.Instance.diamonds);
    }

    [Fact]
    public void HeartbeatsKeepTheLinkASilentServerTimesOutWithTheTipsAndAReturningOneIsReconnected()
    {
        m_server = StartGame();
        FramesUntil(() => false, 30 * 30); // 30 s of heartbeats, answered
        Assert.True(GameNetManager.singleton.IsLogin);
        int port = m_server.Port;
        m_server.Dispose();

        // a server on the same address that accepts and never answers
        TcpListener silent = new TcpListener(IPAddress.Loopback, port);
        silent.Start();
        try
        {
            Assert.True(FramesUntil(() => DlgOK.singleton.IsVisible()));
            Click("UIRoot/eTop/DlgOK/Body/BtnOK");
            Assert.True(FramesUntil(() => pelvivel.NetworkMgr.Instance.NetState == pelvivel.netState.Connected));
            GameHost.Frames(19 * 30);
            Assert.True(GameNetManager.singleton.IsLoginning);
            GameHost.Frames(2 * 30);
            Assert.False(GameNetManager.singleton.IsLoginning);
            Assert.True(FramesUntil(() => DlgOK.singleton.IsVisible()));
        }
        finally
        {
            silent.Stop();
        }

        m_server = GameServer.Start(port, "http://127.0.0.1:" + FreePort());
        Click("UIRoot/eTop/DlgOK/Body/BtnOK");
        Assert.True(FramesUntil(() => GameNetManager.singleton.IsLogin));
    }
}
