using System.Linq;
using Client.UI;
using UnityEngine;
using Xunit;

// The shop's first look, and the main menu's secret gift (a video ad).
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
}
