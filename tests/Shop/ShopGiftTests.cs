using System.Linq;
using Client.UI;
using UnityEngine;
using Xunit;

// The shop's first look, and the main menu's gifts: the secret gift (a video ad) and the gift bags (real money).
public class ShopGiftTests
{
    public ShopGiftTests()
    {
        GameHost.Boot();
        DlgShop.singleton.SetVisible(false);
        DlgCharacters.singleton.SetVisible(false);
    }

    [Fact]
    public void AShopOpenedForTheFirstTimeShowsOnlyTheCoinsListUnderItsTabLabels()
    {
        var shop = new DlgShop(); // a shop dialog never shown before
        shop.Show(false, 0);
        GameHost.Wait(0.2f);
        try
        {
            Transform view = shop.uiBehaviour.transform;
            Assert.True(view.Find("CoinItemsList").gameObject.activeSelf);
            Assert.False(view.Find("GemItemsList").gameObject.activeSelf);
            Assert.False(view.Find("ChestItemsList").gameObject.activeSelf);
            Assert.Equal(new[] { "coins", "gems", "chests" }, new[] { "CoinsTag", "GemsTag", "ChestsTag" }
                .Select(t => view.Find("Tags/" + t + "/Text").GetComponent<UnityEngine.UI.Text>().text));
        }
        finally
        {
            shop.SetVisible(false);
            Object.DestroyImmediate(shop.uiBehaviour.gameObject);
        }
    }

    [Fact]
    public void TheSecretGiftWithoutAVideoAdGivesNothingAndCloses()
    {
        const string Gift = "UIRoot/eNormal/DlgSecretGift/";
        int coins = SaveManager.Instance.coins, gems = SaveManager.Instance.diamonds;
        GameHost.Menu.OpenSecretGift();
        GameHost.Wait(0.5f);
        Assert.True(GameHost.Find(Gift + "Body").activeSelf);

        GameHost.Click(Gift + "Body/BtnShowAD");
        GameHost.Wait(1);
        Assert.True(GameHost.Find(Gift + "Body").activeSelf);
        Assert.False(GameHost.Find(Gift + "GiftBody").activeSelf);
        Assert.False(GameHost.Find(Gift + "GetGift").activeSelf);
        Assert.Equal((coins, gems), (SaveManager.Instance.coins, SaveManager.Instance.diamonds));

        GameHost.Click(Gift + "Body/BtnClose");
        GameHost.Wait(1);
        Assert.False(DlgSecretGift.singleton.IsVisible());
    }

    [Fact]
    public void GiftBagsPaidWithRealMoneyStayUnpaid()
    {
        const string Bag = "UIRoot/eNormal/DlgGiftBag/Body/";
        int coins = SaveManager.Instance.coins, gems = SaveManager.Instance.diamonds;
        MainMenuControllerPanel menu = GameHost.Menu;
        menu.OpenNewPlayerGiftBagUI();
        GameHost.Wait(0.5f);
        Assert.Equal("$" + ShopManager.singleton.GetProductPrice("elvizo3_bundle_newbie"), GameHost.Text(Bag + "UIFrame/BGLowHarf/Text"));
        GameHost.Click(Bag + "PurchaseButton");
        GameHost.Wait(3);
        Assert.False(msyandroidCallback.Instance.existenceOrder());

        // the first-purchase gift is claimed only after a first payment, which never came
        DlgGiftBag.singleton.SetVisible(false);
        menu.OpenFirstChargeGiftBagUI();
        GameHost.Wait(0.5f);
        GameHost.Click(Bag + "PurchaseButton");
        GameHost.Wait(3);
        Assert.Equal((coins, gems), (SaveManager.Instance.coins, SaveManager.Instance.diamonds));
        DlgGiftBag.singleton.SetVisible(false);
    }
}
