using Client.UI;
using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class DialogTests
{
    // A pointer click as the Player gives one.
    static void Click(IXUIObject widget)
    {
        GameObject go = ((Component)widget).gameObject;
        ExecuteEvents.ExecuteHierarchy(go, new PointerEventData(EventSystem.current) { pointerPress = go }, ExecuteEvents.pointerClickHandler);
    }

    static string Text(IXUILabel label) { return label.GetText(); }

    [Fact]
    public void NotifyOKShowsItsTextsAndOKClosesAfterTheAnimationThenRunsTheCallback()
    {
        GameHost.UseFreshDataFolder();
        int ran = 0;
        NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", () => ran++);
        GameHost.Frames(1);

        DlgOKBehaviour view = DlgOK.singleton.uiBehaviour;
        Assert.True(DlgOK.singleton.IsVisible());
        Assert.NotEqual("", Text(view.m_LabelTitle));
        Assert.NotEqual("title_global_networkFail", Text(view.m_LabelTitle));
        Assert.NotEqual("", Text(view.m_LabelContent));

        Click(view.m_BtnOK);
        GameHost.Frames(10);
        Assert.True(DlgOK.singleton.IsVisible());
        Assert.Equal(0, ran);
        GameHost.Frames(10);
        Assert.False(DlgOK.singleton.IsVisible());
        Assert.Equal(1, ran);
    }

    [Fact]
    public void OKCancelRunsTheCallbackOfTheButtonClicked()
    {
        GameHost.UseFreshDataFolder();
        string ran = "";
        NotifyController.Instance.NotifyOKCancelDlg("push_title_Notice", "push_text_Notice", () => ran += "ok", () => ran += "cancel");
        GameHost.Frames(1);
        Click(DlgOKCancel.singleton.uiBehaviour.m_BtnCancel);
        GameHost.Frames(20);
        Assert.Equal("cancel", ran);
        Assert.False(DlgOKCancel.singleton.IsVisible());

        NotifyController.Instance.NotifyOKCancelDlg("push_title_Notice", "push_text_Notice", () => ran += "ok", () => ran += "cancel");
        GameHost.Frames(1);
        Click(DlgOKCancel.singleton.uiBehaviour.m_BtnOK);
        GameHost.Frames(20);
        Assert.Equal("cancelok", ran);
    }

    [Fact]
    public void ASecondNoticeWaitsUntilTheFirstIsClosed()
    {
        GameHost.UseFreshDataFolder();
        string ran = "";
        NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", () => ran += "1");
        NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", () => ran += "2");
        GameHost.Frames(1);
        Click(DlgOK.singleton.uiBehaviour.m_BtnOK);
        GameHost.Frames(40);
        Assert.Equal("1", ran);
        Assert.True(DlgOK.singleton.IsVisible());
        Click(DlgOK.singleton.uiBehaviour.m_BtnOK);
        GameHost.Frames(20);
        Assert.Equal("12", ran);
    }

    [Fact]
    public void TipShowsItsTextAndGoesByItself()
    {
        GameHost.UseFreshDataFolder();
        NotifyController.Instance.NotifyTip("a plain tip", false);
        GameHost.Frames(1);
        Assert.True(DlgTips.singleton.IsVisible());
        Assert.Equal("a plain tip", Text(DlgTips.singleton.uiBehaviour.m_LabelTips));
        GameHost.Frames(30 * 5);
        Assert.False(DlgTips.singleton.IsVisible());
    }

    [Fact]
    public void NewItemShowsTheItemGivenAndAnUnknownItemIsNotShown()
    {
        GameHost.UseFreshDataFolder();
        Client.Data.DataManager.Instance.Init();
        Game.DataItem hat = Game.DataItemManager.Instance.GetDataByItemId(12001);
        NotifyController.Instance.NotifyNewItem(new Elvizo.ItemData { ItemId = 12001, ItemNum = 1 });
        GameHost.Frames(1);
        Assert.True(DlgNewItem.singleton.IsVisible());
        Assert.Equal(Client.GameMain.GameManager.singleton.GetUniformString(hat.Name), Text(DlgNewItem.singleton.uiBehaviour.m_LabelItemName));
        DlgNewItem.singleton.SetVisible(false);

        NotifyController.Instance.NotifyNewItem(new Elvizo.ItemData { ItemId = 999999, ItemNum = 1 });
        GameHost.Frames(1);
        Assert.False(DlgNewItem.singleton.IsVisible());
    }

    [Fact]
    public void PrivacyConsentIsStoredOnlyOnceTheBoxIsTickedAndNextClicked()
    {
        GameHost.UseFreshDataFolder();
        PlayerPrefs.DeleteKey("KnowPrivacy");
        var entry = new GameObject("UnityGameEntry").AddComponent<UnityGameEntry>(); // the Init scene's root it greys the button with
        DlgPrivatePolicy.singleton.SetVisible(true);
        DlgPrivatePolicyBehaviour view = DlgPrivatePolicy.singleton.uiBehaviour;
        Assert.False(((Component)view.m_BtnNext).GetComponent<UnityEngine.UI.Button>().interactable);

        Click(view.m_ToggleKnowIt);
        Click(view.m_BtnNext);
        GameHost.Frames(1);
        Assert.Equal("true", PlayerPrefs.GetString("KnowPrivacy"));
        Assert.False(DlgPrivatePolicy.singleton.IsVisible());
        Object.DestroyImmediate(entry.gameObject);
    }

    [Fact]
    public void LeagueUpShowsItsInfoAndBackOnceTheBadgeHasTurnedAndBackClosesIt()
    {
        GameHost.Boot();
        Client.GameMain.RelayGameData.singleton.LastLeagueRankId = 3; // bronze to silver
        Client.GameMain.RelayGameData.singleton.LeagueRankId = 4;
        DlgLeagueUp.singleton.SetVisible(true);
        GameHost.Frames(1);
        DlgLeagueUpBehaviour view = DlgLeagueUp.singleton.uiBehaviour;
        Assert.False(view.m_BtnBack.IsVisible());
        Assert.False(view.m_SpriteInfo.IsVisible());

        GameHost.Frames(30); // the badge turns away and back, then its info shows
        Assert.True(view.m_SpriteInfo.IsVisible());
        Assert.Equal(Client.GameMain.GameManager.singleton.GetUniformString("name_league_silver"), Text(view.m_LabelBadgeName));
        Click(view.m_BtnBack);
        GameHost.Frames(1);
        Assert.False(DlgLeagueUp.singleton.IsVisible());
    }
}
