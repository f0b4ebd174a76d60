using System.Linq;
using Client.UI;
using Game;
using UnityEngine;
using Xunit;

public class CharactersTests
{
    const string Dlg = "UIRoot/eNormal/DlgCharacters/";

    public CharactersTests()
    {
        GameHost.Boot();
        DlgShop.singleton.SetVisible(false);
        GameHost.Menu.OpenCharacters();
        GameHost.Wait(1);
    }

    [Fact]
    public void CharacterListShowsTheTablesCharactersLockedAndOwned()
    {
        Transform list = GameHost.Find(Dlg + "Bottm/BoxList").transform;
        int rows = PrefabDatabase.Instance.ballPrefabEntries.Count(e => DataCharacterManager.Instance.GetDataByCharacterId((int)e.id) != null);
        Assert.Equal(rows, list.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.GetComponent<UILib.XUIListItem>() != null));
        Assert.True(list.Find("Item0/IconCheck").gameObject.activeSelf);
        Assert.True(list.Find("Item2/IconLock").gameObject.activeSelf);
    }
}
