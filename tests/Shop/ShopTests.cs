using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Client.UI;
using Game;
using UnityEngine;
using Xunit;

// The game as the Player runs it up to the main menu, logged in to an in-process game server; booted once for the run
// (the game's managers are process-wide singletons).
public static class MainMenuGame
{
    static GameServer s_server;

    /// <summary>The main menu's panel (its menu methods open the dialogs, as its buttons do).</summary>
    public static MainMenuControllerPanel Menu { get; private set; }

    public static void Boot()
    {
        if (s_server != null) return;
        GameHost.UseFreshDataFolder();
        s_server = GameServer.Start(0, "http://127.0.0.1:" + FreePort());
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + s_server.Port);
        BuildScenes.Register();
        Engine.LoadSceneNow(0);
        Until(() => UnityEngine.Object.FindObjectOfType<MainMenuControllerPanel>() != null && GameNetManager.singleton.IsLogin
            && SaveManager.Instance.coins > 0);
        Menu = UnityEngine.Object.FindObjectOfType<MainMenuControllerPanel>();
    }

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>Runs frames (the server answers in real time) until the condition holds.</summary>
    public static void Until(Func<bool> condition, int seconds = 20)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out");
            GameHost.Frames(1);
            Thread.Sleep(2);
        }
    }

    public static void Wait(float seconds) { GameHost.Frames((int)Math.Ceiling(seconds / Time.FrameSeconds)); }

    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject root = Engine.Roots.First(r => r.name == parts[0]);
        return root.transform.Find(parts[1])?.gameObject;
    }

    public static void Click(string path)
    {
        GameObject go = Find(path);
        Assert.True(go != null && go.activeInHierarchy, path + " is not shown");
        go.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }

    public static string Text(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }
}

public class ShopTests
{
    const string Shop = "UIRoot/eNormal/DlgShop/";

    public ShopTests()
    {
        MainMenuGame.Boot();
        DlgCharacters.singleton.SetVisible(false);
        MainMenuGame.Menu.OpenShop();
        MainMenuGame.Wait(1);
    }

    [Fact]
    public void ShopListsEachTabsRowsWithPrices()
    {
        MainMenuGame.Click(Shop + "Tags/GemsTag");
        var gems = DataShopManager.Instance.GetDataListByShopId(2);
        Assert.Equal(gems.Count, Find(Shop + "GemItemsList").transform.childCount - 1);
        Assert.Equal("X" + gems[0].ItemCount, MainMenuGame.Text(Shop + "GemItemsList/Item0/Item/NameLabel"));
        Assert.Equal("$" + ShopManager.singleton.GetProductPrice(gems[0].PurchaseID), MainMenuGame.Text(Shop + "GemItemsList/Item0/Cost/CostLabel"));
        Assert.False(Find(Shop + "CoinItemsList").activeSelf);

        MainMenuGame.Click(Shop + "Tags/ChestsTag");
        Assert.True(Find(Shop + "ChestItemsList/Item0").activeInHierarchy);
        Assert.False(Find(Shop + "GemItemsList").activeSelf);
    }

    static GameObject Find(string path) { return MainMenuGame.Find(path); }

    static int RowOf(int shopId, Func<DataShop, bool> which)
    {
        return DataShopManager.Instance.GetDataListByShopId(shopId).FindIndex(d => which(d));
    }

    [Fact]
    public void ConfirmedPurchaseGoesThroughTheServerAndAddsTheItem()
    {
        MainMenuGame.Click(Shop + "Tags/CoinsTag");
        int row = RowOf(1, d => d.CostType == 2 && d.CostValue > 0 && d.CostValue <= SaveManager.Instance.diamonds);
        DataShop data = DataShopManager.Instance.GetDataListByShopId(1)[row];
        int coins = SaveManager.Instance.coins, gems = SaveManager.Instance.diamonds;

        MainMenuGame.Click(Shop + "CoinItemsList/Item" + row + "/PurchaseButton");
        MainMenuGame.Click("UIRoot/eNormal/DlgSecondConfirmInPurchase/Body/ConfirmButton");

        MainMenuGame.Until(() => SaveManager.Instance.coins != coins);
        Assert.Equal(coins + data.ItemCount, SaveManager.Instance.coins);
        Assert.Equal(gems - data.CostValue, SaveManager.Instance.diamonds);
    }

    [Fact]
    public void PurchaseWithTooLittleMoneyOffersTheMoneyEmergencyDialogAndKeepsTheMoney()
    {
        MainMenuGame.Click(Shop + "Tags/CoinsTag");
        int row = RowOf(1, d => d.CostType == 2 && d.CostValue > SaveManager.Instance.diamonds);
        int coins = SaveManager.Instance.coins, gems = SaveManager.Instance.diamonds;

        MainMenuGame.Click(Shop + "CoinItemsList/Item" + row + "/PurchaseButton");
        MainMenuGame.Click("UIRoot/eNormal/DlgSecondConfirmInPurchase/Body/ConfirmButton");
        MainMenuGame.Wait(1);

        Assert.True(DlgMoneyEmergency.singleton.IsVisible());
        Assert.Equal("Not enough gems", MainMenuGame.Text("UIRoot/eNormal/DlgMoneyEmergency/Body/UIFrame/Title/TitleText"));
        Assert.Equal((coins, gems), (SaveManager.Instance.coins, SaveManager.Instance.diamonds));
        DlgMoneyEmergency.singleton.CloseUI();
    }

    [Fact]
    public void RealMoneyOrderStaysUnpaidAndItsReplayGrantsNothing()
    {
        MainMenuGame.Click(Shop + "Tags/GemsTag");
        int gems = SaveManager.Instance.diamonds;

        MainMenuGame.Click(Shop + "GemItemsList/Item0/PurchaseButton");
        MainMenuGame.Wait(3);
        Assert.Equal(gems, SaveManager.Instance.diamonds);
        Assert.False(msyandroidCallback.Instance.existenceOrder());

        // the SDK's own success callback, called by the test: the order is kept pending and handed to the server, which has no payment for it
        msyandroidCallback.Instance.paySuccess(msyandroidCallback.orderIDs + "|elvizo3_gem_20|" + AccountDataManager.singleton.playerId + "||||6");
        MainMenuGame.Wait(3);
        Assert.True(msyandroidCallback.Instance.existenceOrder());
        Assert.Equal(gems, SaveManager.Instance.diamonds);
        PlayerPrefs.DeleteKey("sylanixSingletransfer");
    }
}
