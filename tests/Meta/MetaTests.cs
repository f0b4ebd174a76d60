using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Client.UI;
using Client.UI.UICommon;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// Missions, achievements, chests and the mailbox against the game server stand-in run in-process (its mail service
// on GAME_HTTP), the game started from its Init scene as the Player starts it.
public class MetaTests : IDisposable
{
    GameServer m_server;

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // Frames with a little real time between them until the condition holds (the network is real).
    static bool Until(Func<bool> done, int max = 1500)
    {
        for (int i = 0; i < max && !done(); i++)
        {
            Engine.Step();
            Thread.Sleep(2);
        }
        return done();
    }

    // A little real time for answers that must not come (or change nothing).
    static void Settle()
    {
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            Thread.Sleep(3);
        }
    }

    void StartGame()
    {
        GameHost.UseFreshDataFolder();
        GameNetManager.singleton.DisConnect();
        MissionsDataManager.singleton.initialiazed = false;
        ChestsDataManager.singleton.initialiazed = false;
        MailsDataManager.instance.initialiazed = false;
        string http = "http://127.0.0.1:" + FreePort();
        Environment.SetEnvironmentVariable("GAME_HTTP", http);
        m_server = GameServer.Start(0, http);
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + m_server.Port);
        BuildScenes.Register();
        Engine.LoadSceneNow(0);
        Assert.True(Until(() => GameNetManager.singleton.IsLogin && MissionsDataManager.singleton.initialiazed && ChestsDataManager.singleton.initialiazed
            && MailsDataManager.instance.initialiazed && UnityEngine.Object.FindObjectOfType<PlayerCurrency>() != null, 4000));
        GameHost.Frames(10);
        SaveManager.Instance.RegisterTutorialCompleted(0);
    }

    static void Click(Component target)
    {
        ExecuteEvents.ExecuteHierarchy(target.gameObject, new PointerEventData(EventSystem.current) { pointerPress = target.gameObject }, ExecuteEvents.pointerClickHandler);
        GameHost.Frames(1);
    }

    static void Click(IXUIObject widget)
    {
        Click(((MonoBehaviour)widget).transform);
    }

    // The coins and diamonds a reward string "itemId_count" gives.
    static (int coins, int diamonds) Gives(string reward)
    {
        string[] parts = reward.Split('_');
        int count = int.Parse(parts[1]);
        return parts[0] == "10000" ? (count, 0) : (0, count);
    }

    public void Dispose()
    {
        GameNetManager.singleton.DisConnect();
        if (m_server != null) m_server.Dispose();
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        Environment.SetEnvironmentVariable("GAME_HTTP", null);
    }

    [Fact]
    public void TheDaysFirstMissionProgressesWithTheGameAndItsRewardIsPaidOnce()
    {
        StartGame();
        MissionsDataManager missions = MissionsDataManager.singleton;
        DataMission mission = missions.currentMission;
        DlgDailyMissions.singleton.Show();
        GameHost.Frames(2);
        UIDailyMissions ui = UnityEngine.Object.FindObjectOfType<UIDailyMissions>();
        Assert.Equal("0/" + mission.ConditionCount, ui.processText.text);
        DlgDailyMissions.singleton.SetVisible(false);

        Client.GameMain.GameManager.singleton.CurrentGameMode = EGameMode.eGameMode_PVE; // a stage of the adventure is played
        for (int i = 0; i < mission.ConditionCount; i++)
            GameConditionController.singleton.onConditionReached((GameCondition)mission.GameCondition);
        Assert.True(Until(() => missions.missions[0].State == (uint)MissionState.WaitComplete));

        DlgDailyMissions.singleton.Show(); // back in the menu
        GameHost.Frames(2);
        Assert.Equal(mission.ConditionCount + "/" + mission.ConditionCount, ui.processText.text);
        int coins = SaveManager.Instance.coins, diamonds = SaveManager.Instance.diamonds;
        Click(ui.receieveButton);
        Assert.True(Until(() => missions.missionIndex == 1));
        Assert.Equal((uint)MissionState.Completed, missions.missions[0].State);
        GameNetManager.singleton.SendReceieveMissionReward((uint)mission.Id); // claimed already: the server refuses
        Settle();
        var reward = Gives(mission.Rewards);
        Assert.Equal(coins + reward.coins, SaveManager.Instance.coins);
        Assert.Equal(diamonds + reward.diamonds, SaveManager.Instance.diamonds);
    }

    [Fact]
    public void AnAchievementReachedPaysItsPointsAndRewardOnce()
    {
        StartGame();
        DataAchievement first = DataAchievementManager.Instance.DataList[0];
        AchievementsDataManager.singleton.CheckAchievements(first.GameCondition, first.ConditionCount);
        Assert.True(SaveDataManager.singleton.achievementsSave.IsAchievementInAlert(first.Id));

        DlgAchievements.singleton.Show(true);
        GameHost.Frames(2);
        UIAchievements ui = UnityEngine.Object.FindObjectOfType<UIAchievements>();
        int points = AchievementsDataManager.singleton.points, coins = SaveManager.Instance.coins, diamonds = SaveManager.Instance.diamonds;
        Click(ui.rewardButton);
        Assert.True(Until(() => AchievementsDataManager.singleton.HasAchievementCompleted(first.Id)));
        Click(ui.rewardButton); // a second claim is refused
        Settle();
        var reward = Gives(first.Rewards);
        Assert.Equal(points + first.Point, AchievementsDataManager.singleton.points);
        Assert.Equal(coins + reward.coins, SaveManager.Instance.coins);
        Assert.Equal(diamonds + reward.diamonds, SaveManager.Instance.diamonds);
        Assert.False(SaveDataManager.singleton.achievementsSave.IsAchievementInAlert(first.Id));
    }

    [Fact]
    public void AChestCountsDownOpensWhenReadyAndOpensNowForGems()
    {
        StartGame();
        ChestsDataManager chests = ChestsDataManager.singleton;
        int coins = SaveManager.Instance.coins;
        Assert.Equal(0u, chests.freeChestData.LeftTime);
        GameNetManager.singleton.SendChestOpen(1); // the free chest is ready
        Assert.True(Until(() => DlgOpenChest.singleton.IsVisible()));
        Assert.True(SaveManager.Instance.coins > coins);
        uint cd = (uint)DataBoxManager.Instance.GetDataByBoxId((int)chests.freeChestData.BoxId).Cd;
        Assert.Equal(cd, chests.freeChestData.LeftTime);
        GameHost.Frames(100);
        Assert.Equal(cd - 3, chests.freeChestData.LeftTime);
        DlgOpenChest.singleton.SetVisible(false);

        // a league chest in slot 3: unlocking starts its timer, opening it now costs gems by the time left
        GameNetManager.singleton.SendPurchase(DataShopManager.Instance.DataList.Find(d => d.ItemId == 15001));
        Assert.True(Until(() => chests.leagueChestsData[0] != null && chests.leagueChestsData[0].BoxId == 15001));
        GameNetManager.singleton.SendChestOpen(3);
        Assert.True(Until(() => chests.leagueChestsData[0].State == 1));
        Elvizo.BoxInfo box = chests.leagueChestsData[0];
        Thread.Sleep(1100);
        GameHost.Frames(31);
        DlgOpenChestNow.singleton.ShowUI(box.BoxId, box.LeftTime, box.Position, true);
        int price = (int)(box.LeftTime / 900 + 1) * 2;
        Assert.Equal(price.ToString(), DlgOpenChestNow.singleton.uiBehaviour.m_MoneyCountText.GetText());
        int diamonds = SaveManager.Instance.diamonds;
        coins = SaveManager.Instance.coins;
        Click(DlgOpenChestNow.singleton.uiBehaviour.m_BtnOpenByCash);
        Assert.True(Until(() => chests.leagueChestsData[0].BoxId == 0 && DlgOpenChest.singleton.IsVisible()));
        Assert.Equal(diamonds - price, SaveManager.Instance.diamonds);
        Assert.True(SaveManager.Instance.coins > coins);
    }

    [Fact]
    public void TheMailboxListsReadsClaimsOnceAndDeletes()
    {
        StartGame();
        MailsDataManager mails = MailsDataManager.instance;
        DlgMails.singleton.Show();
        GameHost.Frames(2);
        DlgMailsBehaviour ui = DlgMails.singleton.uiBehaviour;
        Assert.Equal(2, mails.mails.Count);
        Assert.Equal("Welcome", ui.m_MailsList.GetItemByIndex(0).CachedTransform.Find("TitleText").GetComponent<UnityEngine.UI.Text>().text);

        Click(ui.m_MailsList.GetItemByIndex(0).CachedTransform.Find("Bg"));
        Assert.True(Until(() => mails.mails[0].state == "1"));
        Assert.Equal("Welcome", ui.m_TitleLabel.GetText());

        int coins = SaveManager.Instance.coins, diamonds = SaveManager.Instance.diamonds;
        Click(ui.m_ReceieveButton);
        Assert.True(Until(() => mails.mails[0].state == "2"));
        GameNetManager.singleton.SendReceieveMailAttachments(mails.mails[0].id); // claimed already: refused
        Settle();
        Assert.Equal(coins + 500, SaveManager.Instance.coins);
        Assert.Equal(diamonds + 20, SaveManager.Instance.diamonds);
        Assert.False(((MonoBehaviour)ui.m_ReceieveButton).gameObject.activeSelf);

        Click(ui.m_DeleteButton);
        Assert.True(Until(() => mails.mails.Count == 1));
        Assert.Equal("Notice", mails.mails[0].title);
    }

    [Fact]
    public void TheRedeemDialogSendsATypedCodeAndNothingForAnEmptyOne()
    {
        StartGame();
        DlgRedeemCode.singleton.Load();
        DlgRedeemCode.singleton.SetOnBtnOKClick(null);
        DlgRedeemCode.singleton.SetVisible(true);
        DlgRedeemCodeBehaviour ui = DlgRedeemCode.singleton.uiBehaviour;
        Click(ui.m_BtnOK);
        Settle();
        Assert.Equal(2, MailsDataManager.instance.mails.Count);
        Assert.True(DlgRedeemCode.singleton.IsVisible());

        ui.m_InputField.SetText("GIFT2024");
        Click(ui.m_BtnOK);
        Assert.False(DlgRedeemCode.singleton.IsVisible());
        Assert.True(Until(() => MailsDataManager.instance.mails.Count == 3));
        Assert.Equal("Redeem code", MailsDataManager.instance.mails[0].title);
    }
}
