using System;
using Client.UI;
using Game;
using UnityEngine;
using Xunit;

public class ShopTests
{
    const string Shop = "UIRoot/eNormal/DlgShop/";

    public ShopTests()
    {
        GameHost.NewPlayer(); // 1000 coins, 50 diamonds
        DlgCharacters.singleton.SetVisible(false);
        GameHost.Menu.OpenShop();
        GameHost.Wait(1);
    }

    [Fact]
    public void ShopListsEachTabsRowsWithPrices()
    {
        GameHost.Click(Shop + "Tags/GemsTag");
        var gems = DataShopManager.Instance.GetDataListByShopId(2);
        Assert.Equal(gems.Count, GameHost.Find(Shop + "GemItemsList").transform.childCount - 1);
        Assert.Equal("X" + gems[0].ItemCount, GameHost.Text(Shop + "GemItemsList/Item0/Item/NameLabel"));
        Assert.Equal("$" + ShopManager.singleton.GetProductPrice(gems[0].PurchaseID), GameHost.Text(Shop + "GemItemsList/Item0/Cost/CostLabel"));
        Assert.False(GameHost.Find(Shop + "CoinItemsList").activeSelf);

        GameHost.Click(Shop + "Tags/ChestsTag");
        Assert.True(GameHost.Find(Shop + "ChestItemsList/Item0").activeInHierarchy);
        Assert.False(GameHost.Find(Shop + "GemItemsList").activeSelf);
    }

    static int RowOf(int shopId, Func<DataShop, bool> which)
    {
        return DataShopManager.Instance.GetDataListByShopId(shopId).FindIndex(d => which(d));
    }

    [Fact]
    public void ConfirmedPurchaseGoesThroughTheServerAndAddsTheItem()
    {
        GameHost.Click(Shop + "Tags/CoinsTag");
        int row = RowOf(1, d => d.CostType == 2 && d.CostValue > 0 && d.CostValue <= SaveManager.Instance.diamonds);
        DataShop data = DataShopManager.Instance.GetDataListByShopId(1)[row];
        int coins = SaveManager.Instance.coins, gems = SaveManager.Instance.diamonds;

        GameHost.Click(Shop + "CoinItemsList/Item" + row + "/PurchaseButton");
        GameHost.Click("UIRoot/eNormal/DlgSecondConfirmInPurchase/Body/ConfirmButton");

        Assert.True(GameHost.Until(() => SaveManager.Instance.coins != coins));
        Assert.Equal(coins + data.ItemCount, SaveManager.Instance.coins);
        Assert.Equal(gems - data.CostValue, SaveManager.Instance.diamonds);
    }

    [Fact]
    public void PurchaseWithTooLittleMoneyOffersTheMoneyEmergencyDialogAndKeepsTheMoney()
    {
        GameHost.Click(Shop + "Tags/CoinsTag");
        int row = RowOf(1, d => d.CostType == 2 && d.CostValue > SaveManager.Instance.diamonds);
        int coins = SaveManager.Instance.coins, gems = SaveManager.Instance.diamonds;

        GameHost.Click(Shop + "CoinItemsList/Item" + row + "/PurchaseButton");
        GameHost.Click("UIRoot/eNormal/DlgSecondConfirmInPurchase/Body/ConfirmButton");
        GameHost.Wait(1);

        Assert.True(DlgMoneyEmergency.singleton.IsVisible());
        Assert.Equal("Not enough gems", GameHost.Text("UIRoot/eNormal/DlgMoneyEmergency/Body/UIFrame/Title/TitleText"));
        Assert.Equal((coins, gems), (SaveManager.Instance.coins, SaveManager.Instance.diamonds));
        DlgMoneyEmergency.singleton.CloseUI();
        GameHost.Wait(1); // its close (other popups cannot close meanwhile)
    }

    [Fact]
    public void AChestWithEveryLeagueSlotFullIsRefusedBeforePaying()
    {
        GameHost.Click(Shop + "Tags/CoinsTag"); // 1000 coins for 10 gems: 2000 coins
        GameHost.Click(Shop + "CoinItemsList/Item" + RowOf(1, d => d.ItemCount == 1000 && d.CostType == 2) + "/PurchaseButton");
        GameHost.Click("UIRoot/eNormal/DlgSecondConfirmInPurchase/Body/ConfirmButton");
        Assert.True(GameHost.Until(() => SaveManager.Instance.coins == 2000));

        GameHost.Click(Shop + "Tags/ChestsTag");
        int wooden = RowOf(3, d => d.ItemId == 15001);
        int price = DataShopManager.Instance.GetDataListByShopId(3)[wooden].CostValue;
        ChestsDataManager chests = ChestsDataManager.singleton;
        for (int i = 0; i < 4; i++)
        {
            GameHost.Click(Shop + "ChestItemsList/Item" + wooden + "/PurchaseButton");
            GameHost.Click("UIRoot/eNormal/DlgSecondConfirmInPurchase/Body/ConfirmButton");
            GameHost.Wait(1);
        }
        Assert.All(chests.leagueChestsData, c => Assert.Equal(15001u, c.BoxId)); // three slots, three chests
        Assert.Equal(2000 - 3 * price, SaveManager.Instance.coins); // the fourth was not paid
        Assert.False(DlgMoneyEmergency.singleton.IsVisible());

        GameNetManager.singleton.DisConnect(); // nor on the server
        GameNetManager.singleton.ConnectToServer(false);
        Assert.True(GameHost.Until(() => GameNetManager.singleton.IsLogin));
        Assert.Equal((uint)(2000 - 3 * price), AccountDataManager.singleton.coinsFromServer);
    }

    [Fact]
    public void RealMoneyOrderStaysUnpaidAndItsReplayGrantsNothing()
    {
        GameHost.Click(Shop + "Tags/GemsTag");
        int gems = SaveManager.Instance.diamonds;

        GameHost.Click(Shop + "GemItemsList/Item0/PurchaseButton");
        GameHost.Wait(3);
        Assert.Equal(gems, SaveManager.Instance.diamonds);
        Assert.False(msyandroidCallback.Instance.existenceOrder());

        // the SDK's own success callback, called by the test: the order is kept pending and handed to the server, which has no payment for it
        msyandroidCallback.Instance.paySuccess(msyandroidCallback.orderIDs + "|elvizo3_gem_20|" + AccountDataManager.singleton.playerId + "||||6");
        GameHost.Wait(3);
        Assert.True(msyandroidCallback.Instance.existenceOrder());
        Assert.Equal(gems, SaveManager.Instance.diamonds);
        PlayerPrefs.DeleteKey("sylanixSingletransfer");
    }
}
