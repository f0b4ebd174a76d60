using System.Net;
using System.Net.Sockets;
using Client.UI;
using Game;
using UnityEngine;
using Xunit;

// The game's link to the server (GameNetManager) against the server stand-in run in-process, the game started from
// its Init scene as the Player starts it.
public class GameServerLinkTests
{
    [Fact]
    public void APurchaseTheServerCannotPayShowsTheNotEnoughDialog()
    {
        GameHost.NewPlayer();

        // the client thinks it holds enough diamonds; the server knows it holds 50
        DataShop dear = DataShopManager.Instance.DataList.Find(d => d.CostType == 2 && d.CostValue > 50);
        SaveManager.Instance.SetDiamonds(dear.CostValue);
        GameNetManager.singleton.SendPurchase(dear);
        Assert.True(GameHost.Until(() => DlgMoneyEmergency.singleton.IsVisible()));
        Assert.Equal(dear.CostValue, SaveManager.Instance.diamonds);
        DlgMoneyEmergency.singleton.CloseUI();
        GameHost.Wait(1); // its close (other popups cannot close meanwhile)
    }

    [Fact]
    public void HeartbeatsKeepTheLinkASilentServerTimesOutWithTheTipsAndAReturningOneIsReconnected()
    {
        GameHost.Boot();
        GameHost.Wait(30); // 30 s of heartbeats, answered
        Assert.True(GameNetManager.singleton.IsLogin);
        GameHost.Server.Dispose();

        // a server on the same address that accepts and never answers
        TcpListener silent = new TcpListener(IPAddress.Loopback, GameHost.Server.Port);
        silent.Start();
        try
        {
            Assert.True(GameHost.Until(() => DlgOK.singleton.IsVisible()));
            GameHost.Click("UIRoot/eTop/DlgOK/Body/BtnOK", 0);
            Assert.True(GameHost.Until(() => pelvivel.NetworkMgr.Instance.NetState == pelvivel.netState.Connected));
            GameHost.Frames(19 * 30);
            Assert.True(GameNetManager.singleton.IsLoginning);
            GameHost.Frames(2 * 30);
            Assert.False(GameNetManager.singleton.IsLoginning);
            Assert.True(GameHost.Until(() => DlgOK.singleton.IsVisible()));
        }
        finally
        {
            silent.Stop();
            GameHost.StartServer();
        }

        GameHost.Click("UIRoot/eTop/DlgOK/Body/BtnOK", 0);
        Assert.True(GameHost.Until(() => GameNetManager.singleton.IsLogin));
    }
}
