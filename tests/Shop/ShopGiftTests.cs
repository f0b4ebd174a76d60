using System.Linq;
using Client.UI;
using UnityEngine;
using Xunit;

// The shop's first look, and the main menu's gifts: the secret gift (a video ad) and the gift bags (real money).
public class ShopGiftTests
{
    public ShopGiftTests()
    {
        MainMenuGame.Boot();
        DlgShop.singleton.SetVisible(false);
        DlgCharacters.singleton.SetVisible(false);
    }

    [Fact]
    public void AShopOpenedForTheFirstTimeShowsOnlyTheCoinsListUnderItsTabLabels()
    {
        var shop = new DlgShop(); // a shop dialog never shown before
        shop.Show(false, 0);
        MainMenuGame.Wait(0.2f);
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
        MainMenuGame.Menu.OpenSecretGift();
        MainMenuGame.Wait(0.5f);
        Assert.True(MainMenuGame.Find(Gift + "Body").activeSelf);

        MainMenuGame.Click(Gift + "Body/BtnShowAD");
        MainMenuGame.Wait(1);
        Assert.True(MainMenuGame.Find(Gift + "Body").activeSelf);
        Assert.False(MainMenuGame.Find(Gift + "GiftBody").activeSelf);
        Assert.False(MainMenuGame.Find(Gift + "GetGift").activeSelf);
        Assert.Equal((coins, gems), (SaveManager.Instance.coins, SaveManager.Instance.diamonds));

        MainMenuGame.Click(Gift + "Body/BtnClose");
        MainMenuGame.Wait(1);
        Assert.False(DlgSecretGift.singleton.IsVisible());
    }

    [Fact]
    public void GiftBagsPaidWithRealMoneyStayUnpaid()
    {
        const string Bag = "UIRoot/eNormal/DlgGiftBag/Body/";
        int coins = SaveManager.Instance.coins, gems = SaveManager.Instance.diamonds;
        MainMenuGame.Menu.OpenNewPlayerGiftBagUI();
        MainMenuGame.Wait(0.5f);
        Assert.Equal("$" + ShopManager.singleton.GetProductPrice("elvizo3_bundle_newbie"), MainMenuGame.Text(Bag + "UIFrame/BGLowHarf/Text"));
        MainMenuGame.Click(Bag + "PurchaseButton");
        MainMenuGame.Wait(3);
        Assert.False(msyandroidCallback.Instance.existenceOrder());

        // the first-purchase gift is claimed only after a first payment, which never came
        DlgGiftBag.singleton.SetVisible(false);
        MainMenuGame.Menu.OpenFirstChargeGiftBagUI();
        MainMenuGame.Wait(0.5f);
        MainMenuGame.Click(Bag + "PurchaseButton");
        MainMenuGame.Wait(3);
        Assert.Equal((coins, gems), (SaveManager.Instance.coins, SaveManager.Instance.diamonds));
        DlgGiftBag.singleton.SetVisible(false);
    }
}
