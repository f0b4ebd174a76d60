using System.Linq;
using Client.UI;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The characters dialog opened from the main menu, as the player swipes, buys and dresses a character.
public class CharacterChoiceTests
{
    const string Dlg = "UIRoot/eNormal/DlgCharacters/";

    public CharacterChoiceTests()
    {
        GameHost.Boot();
        DlgShop.singleton.SetVisible(false);
        DlgCharacters.singleton.SetVisible(false);
        GameHost.Menu.OpenCharacters();
        GameHost.Wait(1);
    }

    static void Swipe(float dx) { GameHost.Drag(Dlg + "Bottm/BoxList", dx); }

    static void SwipeTo(CharacterId id)
    {
        for (int i = 0; i < 12 && DlgCharacters.singleton.SelectedCharId != id; i++)
            Swipe(DlgCharacters.singleton.SelectedCharId < id ? -100f : 100f);
        Assert.Equal(id, DlgCharacters.singleton.SelectedCharId);
    }

    static DataCharacter Data(CharacterId id) { return DataCharacterManager.Instance.GetDataByCharacterId((int)id); }

    [Fact]
    public void SwipingTheListBringsTheNextCharacterToTheMiddle()
    {
        SwipeTo(CharacterId.Blob);
        Swipe(-100f);
        Assert.Equal(CharacterId.Alien, DlgCharacters.singleton.SelectedCharId);
        Assert.Equal("Alien", GameHost.Text(Dlg + "Middle/DescLeft/LabelCharacterName"));
        Assert.True(GameHost.Find(Dlg + "Middle/SpriteCharacter/CurCharacter/Alien(Clone)").activeSelf);
    }

    [Fact]
    public void ALockedCharacterBoughtWithCoinsIsPaidOnTheServerAndPresentedAsNew()
    {
        SwipeTo(CharacterId.Alien);
        int cost = Data(CharacterId.Alien).CostValue, coins = SaveManager.Instance.coins;
        Assert.Equal(cost.ToString(), GameHost.Text(Dlg + "Bottm/SpriteUnlockCash/LabelPriceCoin"));

        GameHost.Click(Dlg + "Bottm/SpriteUnlockCash/BtnUnlockByCash");
        GameHost.Click("UIRoot/eNormal/DlgSecondConfirmInPurchase/Body/ConfirmButton");
        Assert.True(GameHost.Until(() => DlgNewCharacter.singleton.IsVisible()));

        Assert.Equal(coins - cost, SaveManager.Instance.coins);
        Assert.True(SaveManager.Instance.HasOwnedCharacter(CharacterId.Alien));
        Assert.Equal("Alien", GameHost.Text("UIRoot/eNormal/DlgNewCharacter/Body/Name/NameText"));
        Assert.False(GameHost.Find(Dlg + "Bottm/BoxList/Item1/IconLock").activeSelf);
        Assert.True(GameHost.Find(Dlg + "Bottm/BtnCheck").activeSelf);
        GameHost.Click("UIRoot/eNormal/DlgNewCharacter/Body/ConfirmButon");
        GameHost.Wait(1);
    }

    [Fact]
    public void ACharacterDearerThanTheCoinsOffersTheNotEnoughDialogAndStaysLocked()
    {
        SwipeTo(CharacterId.Hei);
        int coins = SaveManager.Instance.coins;
        // the client holds fewer coins than the price (the server's account may hold more after other tests' purchases)
        SaveManager.Instance.SetCoins(Data(CharacterId.Hei).CostValue - 1);
        try
        {
            GameHost.Click(Dlg + "Bottm/SpriteUnlockCash/BtnUnlockByCash");
            GameHost.Wait(1);
            Assert.True(DlgMoneyEmergency.singleton.IsVisible());
            Assert.False(DlgSecondConfirmInPurchase.singleton.IsVisible());
            Assert.False(SaveManager.Instance.HasOwnedCharacter(CharacterId.Hei));
        }
        finally
        {
            DlgMoneyEmergency.singleton.CloseUI();
            SaveManager.Instance.SetCoins(coins);
        }
    }

    [Fact]
    public void TheHatChosenForTheCharacterIsInTheSaveFilesAtTheNextStart()
    {
        SwipeTo(CharacterId.Blob);
        GameHost.Click(Dlg + "Middle/DescRight/BtnCustomize");
        GameHost.Wait(1);
        const string Customize = "UIRoot/eNormal/DlgCustomize/Middle/";
        GameHost.Click(Customize + "SpritePopupBG/ItemsList/Item1/SpriteEquip");
        Assert.Equal("Angle Hat", GameHost.Text(Customize + "EquipInfo/LabelEquipName"));
        if (!SaveManager.Instance.HasOwnedAccesory(HatId.Angle)) // another test's chest may have brought it
        {
            GameHost.Click(Customize + "EquipInfo/SpriteUnlockCash/BtnUnlockByCash");
            GameHost.Click("UIRoot/eNormal/DlgSecondConfirmInPurchase/Body/ConfirmButton");
            Assert.True(GameHost.Until(() => SaveManager.Instance.HasOwnedAccesory(HatId.Angle)));
            GameHost.Wait(1);
            GameHost.Click(Customize + "SpritePopupBG/ItemsList/Item1/SpriteEquip");
        }
        Assert.Equal(HatId.Angle, SaveManager.Instance.GetCharacter(CharacterId.Blob).hatAccesory.hatId);
        GameHost.Click("UIRoot/eNormal/DlgCustomize/BottomLeft/BtnBack"); // saves the choice

        // what the next start reads: the main menu save of the data folder
        GameSaveDatabase.GetFilePath(SaveDataType.MainMenuSaveData, out string file, out string backup);
        var saved = (MainMenuSaveData)GameSaveDatabase.Deserialize(SaveDataType.MainMenuSaveData, FixKeyEncryptor.Decrypt(System.IO.File.ReadAllText(file)));
        Assert.Equal(HatId.Angle, saved.OwnedCharacters.First(c => c.character == CharacterId.Blob).hatAccesory.hatId);
        GameHost.Wait(1);
        Assert.True(DlgCharacters.singleton.IsVisible());
    }
}
