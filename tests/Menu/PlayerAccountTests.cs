using System.Collections.Generic;
using Client.UI;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The player's name and avatar, from the menu's account and avatar dialogs through the game server (in-process).
public class PlayerAccountTests
{
    const string Panel = "MainMenuGuiManager/Main Menu Controller Panel(Clone)/";
    const string Avatars = "UIRoot/eNormal/DlgSelectAvatar/Body/UIAvatars/";

    /// <summary>The same player logged in again, with what the client held forgotten: what shows is what the server kept.</summary>
    static void LogInAgain()
    {
        GameNetManager.singleton.DisConnect();
        AccountDataManager.singleton.playerName = string.Empty;
        AccountDataManager.singleton.avatarId = 20000;
        GameHost.Frames(1);
        GameHost.Boot();
    }

    static void Swipe(float dx) { GameHost.Drag(Avatars + "ScrollRect", dx); }

    [Fact]
    public void TheAccountDialogRenamesThePlayerThroughTheServer_AndRefusesAnEmptyOrTooLongName()
    {
        GameHost.NewPlayer();
        GameHost.Click(Panel + "Root/TopBar/AccountButton");
        InputField field = GameHost.Find("UIRoot/eNormal/DlgAccount/Body/PlayerInfo/InputField").GetComponent<InputField>();
        field.TypeAndEndEdit("Rolly");
        Assert.True(GameHost.Until(() => AccountDataManager.singleton.playerName == "Rolly"), "not renamed");
        GameHost.Frames(2);
        Assert.Equal("Rolly", GameHost.Text("UIRoot/eNormal/DlgAccount/Body/PlayerInfo/NameText"));

        field.TypeAndEndEdit("   ");
        GameHost.Frames(2);
        Assert.Equal("The name cannot be empty.", GameHost.Text("UIRoot/eTop/DlgTips/Center/LabelTips"));
        Assert.Equal("Rolly", field.text);
        GameHost.Click("UIRoot/eNormal/DlgAccount/Body/UIFrame/CloseButton");
        GameHost.Wait(1);
        GameHost.Click(Panel + "Root/TopBar/AccountButton"); // opened again: the name is still held to 16 letters
        field.TypeAndEndEdit("ABCDEFGHIJKLMNOPQ");
        GameHost.Wait(1);
        Assert.Equal("Rolly", AccountDataManager.singleton.playerName);

        LogInAgain();
        Assert.Equal("Rolly", AccountDataManager.singleton.playerName);
        Assert.Equal("Rolly", GameHost.Text(Panel + "Root/TopBar/PlayerSummary/NameText"));
    }

    [Fact]
    public void ADragMovesTheAvatarListByAvatars_AGemAvatarIsBoughtAndApplied_AndOneTooDearIsRefused()
    {
        GameHost.NewPlayer(); // 1000 coins, 50 gems
        List<DataAvatar> list = DataAvatarManager.Instance.DataList;
        int coins = SaveManager.Instance.coins, gems = SaveManager.Instance.diamonds;
        int dear = list.FindIndex(a => a.Source == (int)UnlockSource.UnlockSourcePurchase && a.CostType == (int)CurrencyType.COIN && a.CostValue > coins);
        int bought = list.FindIndex(a => a.Source == (int)UnlockSource.UnlockSourcePurchase && a.CostType == (int)CurrencyType.DIAMOND && a.CostValue <= gems);
        Assert.True(dear > 0 && bought > 0);
        GameHost.Click(Panel + "Root/TopBar/AvatarButton");
        ScrollRectSnap snap = GameHost.Find(Avatars + "ScrollRect").GetComponent<ScrollRectSnap>();

        for (int i = 1; i <= dear; i++)
        {
            Swipe(-125f);
            Assert.Equal(i, snap.Target);
        }
        Assert.Equal(list[dear].CostValue.ToString(), GameHost.Text(Avatars + "moneyCostText"));
        GameHost.Click(Avatars + "unlockByPurchaseButton");
        Assert.True(DlgMoneyEmergency.singleton.IsVisible());
        Assert.Equal("Not enough coins", GameHost.Text("UIRoot/eNormal/DlgMoneyEmergency/Body/UIFrame/Title/TitleText"));
        DlgMoneyEmergency.singleton.CloseUI();
        GameHost.Wait(1);

        Swipe(125f * (dear - bought));
        Assert.Equal(bought, snap.Target);
        GameHost.Click(Avatars + "unlockByPurchaseButton");
        GameHost.Click("UIRoot/eNormal/DlgSecondConfirmInPurchase/Body/ConfirmButton");
        Assert.True(GameHost.Until(() => SaveManager.Instance.diamonds == gems - list[bought].CostValue), "not bought");
        Assert.Equal(coins, SaveManager.Instance.coins);
        GameHost.Frames(2);
        GameHost.Click(Avatars + "applyButton");
        Assert.True(GameHost.Until(() => AccountDataManager.singleton.avatarId == list[bought].AvatarId), "not applied");
        Assert.True(GameHost.Find(Avatars + "applied").activeInHierarchy);
        string icon = Resources.Load<Sprite>(DataItemManager.Instance.GetDataByItemId(list[bought].AvatarId).Icon).name;
        Assert.StartsWith(icon, GameHost.Find(Panel + "Root/TopBar/PlayerSummary/AvatarImage").GetComponent<Image>().sprite.name);

        LogInAgain();
        Assert.Equal((uint)list[bought].AvatarId, AccountDataManager.singleton.avatarId);
        Assert.StartsWith(icon, GameHost.Find(Panel + "Root/TopBar/PlayerSummary/AvatarImage").GetComponent<Image>().sprite.name);
    }
}
