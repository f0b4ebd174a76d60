using System;
using Client.UI;
using Game;
using UnityEngine;
using Xunit;

// The chest slots of the relay dialog against the game server stand-in: a league chest in the first slot (bought, as a
// relay's first three win one), unlocked and opened now from the slot's own button.
public class ChestSlotTests : IDisposable
{
    const string Slots = "UIRoot/eNormal/DlgRelayMain/Chests/";
    readonly ChestsDataManager m_chests = ChestsDataManager.singleton;

    public ChestSlotTests()
    {
        m_chests.initialiazed = false;
        GameHost.NewPlayer();
        Assert.True(GameHost.Until(() => m_chests.initialiazed));
        SaveManager.Instance.GetLevelProgress(1, 2).finished = true; // the relay's rules: level 1-3 and tutorial step 20
        SaveManager.Instance.RegisterTutorialCompleted(20);
        GameHost.Click("MainMenuGuiManager/Main Menu Controller Panel(Clone)/Root/Buttons/RelayLockedGo", 5);
        GameNetManager.singleton.SendPurchase(DataShopManager.Instance.DataList.Find(d => d.ItemId == 15001));
        Assert.True(GameHost.Until(() => m_chests.leagueChestsData[0] != null && m_chests.leagueChestsData[0].BoxId == 15001));
        GameHost.Click(Slots + "LeagueChest0"); // no chest is unlocking: this one starts
        Assert.True(GameHost.Until(() => m_chests.leagueChestsData[0].State == 1));
    }

    public void Dispose()
    {
        DlgOpenChestNow.singleton.SetVisible(false);
        DlgMoneyEmergency.singleton.SetVisible(false);
        DlgRelayMain.singleton.SetVisible(false);
        SaveManager.Instance.GetLevelProgress(1, 2).finished = false;
        SaveManager.Instance.RegisterTutorialCompleted(20, false);
    }

    [Fact]
    public void TheUnlockingSlotCountsDownOnItsOwnTimer_TheEmptySlotStaysEmpty()
    {
        string first = GameHost.Text(Slots + "LeagueChest0/inCooldown/timeText");
        GameHost.Wait(2.5f);
        Assert.NotEqual(first, GameHost.Text(Slots + "LeagueChest0/inCooldown/timeText"));
        Assert.Equal(PublicMethods.singleton.TimeToString(m_chests.leagueChestsData[0].LeftTime), GameHost.Text(Slots + "LeagueChest0/inCooldown/timeText"));
        Assert.True(GameHost.Find(Slots + "LeagueChest0/openNow").activeSelf);
        Assert.Equal("", GameHost.Text(Slots + "LeagueChest1/inCooldown/timeText"));
        Assert.True(GameHost.Find(Slots + "LeagueChest1/emptyTip").activeSelf);
        Assert.False(GameHost.Find(Slots + "LeagueChest1/openNow").activeSelf);

        GameHost.Click(Slots + "LeagueChest0"); // while unlocking: the open-now dialog at the slot's price
        Assert.True(DlgOpenChestNow.singleton.IsVisible());
        Assert.Equal(GameHost.Text(Slots + "LeagueChest0/openNow/unlockCostText"), DlgOpenChestNow.singleton.uiBehaviour.m_MoneyCountText.GetText());
    }

    [Fact]
    public void OpenNowWithTooFewGemsAsksForGemsAndKeepsTheChest()
    {
        DataShop coinsForGems = DataShopManager.Instance.GetDataListByShopId(1).Find(d => d.CostType == 2 && d.CostValue > 0);
        while (SaveManager.Instance.diamonds >= coinsForGems.CostValue) // gems spent on coins down to less than any price
        {
            int before = SaveManager.Instance.diamonds;
            GameNetManager.singleton.SendPurchase(coinsForGems);
            Assert.True(GameHost.Until(() => SaveManager.Instance.diamonds < before));
        }
        int diamonds = SaveManager.Instance.diamonds;
        GameHost.Click(Slots + "LeagueChest0");
        int price = int.Parse(DlgOpenChestNow.singleton.uiBehaviour.m_MoneyCountText.GetText());
        Assert.True(price > diamonds);
        GameHost.Click(GameHost.Find("UIRoot/eNormal/DlgOpenChestNow/ButtonsLayout/OpenNowButton/BtnOpenByCash"), 60);
        Assert.True(DlgMoneyEmergency.singleton.IsVisible());
        Assert.Equal(1u, m_chests.leagueChestsData[0].State); // nothing was sent: the chest still unlocks, the gems are kept
        Assert.Equal(diamonds, SaveManager.Instance.diamonds);
        Assert.False(DlgOpenChest.singleton.IsVisible());
    }
}
