using System.Threading;
using Client.UI;
using Client.UI.UICommon;
using Game;
using UnityEngine;
using Xunit;

// Missions, achievements, chests and the mailbox against the game server stand-in run in-process (its mail service
// on GAME_HTTP), the game started from its Init scene as the Player starts it.
public class MetaTests
{
    public MetaTests()
    {
        MissionsDataManager.singleton.initialiazed = false;
        ChestsDataManager.singleton.initialiazed = false;
        MailsDataManager.instance.initialiazed = false;
        GameHost.NewPlayer();
        Assert.True(GameHost.Until(() => MissionsDataManager.singleton.initialiazed && ChestsDataManager.singleton.initialiazed
            && MailsDataManager.instance.initialiazed));
        SaveManager.Instance.RegisterTutorialCompleted(0);
    }

    static void Click(object widget) { GameHost.Click(((Component)widget).gameObject, 1); }

    // The coins and diamonds a reward string "itemId_count" gives.
    static (int coins, int diamonds) Gives(string reward)
    {
        string[] parts = reward.Split('_');
        int count = int.Parse(parts[1]);
        return parts[0] == "10000" ? (count, 0) : (0, count);
    }

    [Fact]
    public void TheDaysFirstMissionProgressesWithTheGameAndItsRewardIsPaidOnce()
    {
        MissionsDataManager missions = MissionsDataManager.singleton;
        DataMission mission = missions.currentMission;
        DlgDailyMissions.singleton.Show();
        GameHost.Frames(2);
        UIDailyMissions ui = UnityEngine.Object.FindObjectOfType<UIDailyMissions>();
        Assert.Equal("0/" + mission.ConditionCount, ui.processText.text);
        DlgDailyMissions.singleton.SetVisible(false);

        missions.initialiazed = false;
        GameNetManager.singleton.SendUpdateMissionsData(); // the list comes again, as at each login
        Assert.True(GameHost.Until(() => missions.initialiazed));
        Client.GameMain.GameManager.singleton.CurrentGameMode = EGameMode.eGameMode_PVE; // a stage of the adventure is played
        GameConditionController.singleton.onConditionReached((GameCondition)mission.GameCondition);
        Assert.Equal(1, SaveDataManager.singleton.missionsSave.recordedMissionProcess);
        for (int i = 1; i < mission.ConditionCount; i++)
            GameConditionController.singleton.onConditionReached((GameCondition)mission.GameCondition);
        Assert.True(GameHost.Until(() => missions.missions[0].State == (uint)MissionState.WaitComplete));

        DlgDailyMissions.singleton.Show(); // back in the menu
        GameHost.Frames(2);
        Assert.Equal(mission.ConditionCount + "/" + mission.ConditionCount, ui.processText.text);
        int coins = SaveManager.Instance.coins, diamonds = SaveManager.Instance.diamonds;
        Click(ui.receieveButton);
        Assert.True(GameHost.Until(() => missions.missionIndex == 1));
        Assert.Equal((uint)MissionState.Completed, missions.missions[0].State);
        GameNetManager.singleton.SendReceieveMissionReward((uint)mission.Id); // claimed already: the server refuses
        GameHost.Wait(2);
        var reward = Gives(mission.Rewards);
        Assert.Equal(coins + reward.coins, SaveManager.Instance.coins);
        Assert.Equal(diamonds + reward.diamonds, SaveManager.Instance.diamonds);
    }

    [Fact]
    public void AnAchievementReachedPaysItsPointsAndRewardOnce()
    {
        DataAchievement first = DataAchievementManager.Instance.DataList[0];
        AchievementsDataManager.singleton.CheckAchievements(first.GameCondition, first.ConditionCount);
        Assert.True(SaveDataManager.singleton.achievementsSave.IsAchievementInAlert(first.Id));

        DlgAchievements.singleton.Show(true);
        GameHost.Frames(2);
        UIAchievements ui = UnityEngine.Object.FindObjectOfType<UIAchievements>();
        int points = AchievementsDataManager.singleton.points, coins = SaveManager.Instance.coins, diamonds = SaveManager.Instance.diamonds;
        Click(ui.rewardButton);
        Assert.True(GameHost.Until(() => AchievementsDataManager.singleton.HasAchievementCompleted(first.Id)));
        Click(ui.rewardButton); // a second claim is refused
        GameHost.Wait(2);
        var reward = Gives(first.Rewards);
        Assert.Equal(points + first.Point, AchievementsDataManager.singleton.points);
        Assert.Equal(coins + reward.coins, SaveManager.Instance.coins);
        Assert.Equal(diamonds + reward.diamonds, SaveManager.Instance.diamonds);
        Assert.False(SaveDataManager.singleton.achievementsSave.IsAchievementInAlert(first.Id));
    }

    [Fact]
    public void EachAchievementRowShowsItsOwnPointsAndProgress()
    {
        DlgAchievements.singleton.Show(true);
        GameHost.Frames(2);
        const string Rows = "UIRoot/eNormal/DlgAchievements/scrollRect/Viewport/Content/Item";
        var list = DataAchievementManager.Instance.DataList;
        for (int i = 0; i < list.Count; i++)
        {
            AchievementItem row = GameHost.Find(Rows + i).GetComponent<AchievementItem>();
            int total = list[i].GameCondition == (int)AchievementCondition.SeqWinInVoidRace ? 1 : list[i].ConditionCount;
            Assert.Equal(list[i].Point.ToString(), row.pointText.text);
            Assert.EndsWith("/" + total, row.processText.text);
        }
        UIAchievements ui = UnityEngine.Object.FindObjectOfType<UIAchievements>(); // its own detail: the selected first row
        Assert.Equal(list[0].Point.ToString(), ui.pointText.text);
        Assert.Equal(GameHost.Find(Rows + "0").GetComponent<AchievementItem>().processText.text, ui.processText.text);

        // a drag of one row's width selects the next row, and back
        const string List = "UIRoot/eNormal/DlgAchievements/scrollRect";
        ScrollRectSnap snap = GameHost.Find(List).GetComponent<ScrollRectSnap>();
        GameHost.Drag(List, -100f);
        Assert.Equal(1, snap.Target);
        Assert.Equal(GameHost.Find(Rows + "1").GetComponent<AchievementItem>().processText.text, ui.processText.text);
        GameHost.Drag(List, 100f);
        Assert.Equal(0, snap.Target);
        Assert.Equal(list[0].Point.ToString(), ui.pointText.text);
    }

    [Fact]
    public void AChestCountsDownOpensWhenReadyAndOpensNowForGems()
    {
        ChestsDataManager chests = ChestsDataManager.singleton;
        int coins = SaveManager.Instance.coins;
        Assert.Equal(0u, chests.freeChestData.LeftTime);
        GameNetManager.singleton.SendChestOpen(1); // the free chest is ready
        Assert.True(GameHost.Until(() => DlgOpenChest.singleton.IsVisible()));
        Assert.True(SaveManager.Instance.coins > coins);
        uint cd = (uint)DataBoxManager.Instance.GetDataByBoxId((int)chests.freeChestData.BoxId).Cd;
        Assert.Equal(cd, chests.freeChestData.LeftTime);
        GameHost.Frames(100);
        Assert.Equal(cd - 3, chests.freeChestData.LeftTime);
        DlgOpenChest.singleton.SetVisible(false);

        // a league chest in slot 3: unlocking starts its timer, opening it now costs gems by the time left
        GameNetManager.singleton.SendPurchase(DataShopManager.Instance.DataList.Find(d => d.ItemId == 15001));
        Assert.True(GameHost.Until(() => chests.leagueChestsData[0] != null && chests.leagueChestsData[0].BoxId == 15001));
        GameNetManager.singleton.SendChestOpen(3);
        Assert.True(GameHost.Until(() => chests.leagueChestsData[0].State == 1));
        Elvizo.BoxInfo box = chests.leagueChestsData[0];
        Thread.Sleep(1100);
        GameHost.Frames(31);
        DlgOpenChestNow.singleton.ShowUI(box.BoxId, box.LeftTime, box.Position, true);
        int price = (int)(box.LeftTime / 900 + 1) * 2;
        Assert.Equal(price.ToString(), DlgOpenChestNow.singleton.uiBehaviour.m_MoneyCountText.GetText());
        int diamonds = SaveManager.Instance.diamonds;
        coins = SaveManager.Instance.coins;
        Click(DlgOpenChestNow.singleton.uiBehaviour.m_BtnOpenByCash);
        Assert.True(GameHost.Until(() => chests.leagueChestsData[0].BoxId == 0 && DlgOpenChest.singleton.IsVisible()));
        Assert.Equal(diamonds - price, SaveManager.Instance.diamonds);
        Assert.True(SaveManager.Instance.coins > coins);
    }

    [Fact]
    public void TheMailboxListsReadsClaimsOnceAndDeletes()
    {
        MailsDataManager mails = MailsDataManager.instance;
        DlgMails.singleton.Show();
        GameHost.Frames(2);
        DlgMailsBehaviour ui = DlgMails.singleton.uiBehaviour;
        Assert.Equal(2, mails.mails.Count);
        Assert.Equal("Welcome", ui.m_MailsList.GetItemByIndex(0).CachedTransform.Find("TitleText").GetComponent<UnityEngine.UI.Text>().text);

        // The menu's own mail check may answer at any time: its answer reloads the list, and a tap while the list
        // reloads is ignored (or read back unread), so each tap waits for the mailbox to hold its list.
        Assert.True(GameHost.Until(() => mails.initialiazed));
        Click(ui.m_MailsList.GetItemByIndex(0).CachedTransform.Find("Bg"));
        Assert.True(GameHost.Until(() => mails.mails[0].state == "1" && mails.initialiazed));
        Assert.Equal("Welcome", ui.m_TitleLabel.GetText());

        int coins = SaveManager.Instance.coins, diamonds = SaveManager.Instance.diamonds;
        Click(ui.m_ReceieveButton);
        Assert.True(GameHost.Until(() => mails.mails[0].state == "2" && mails.initialiazed));
        GameNetManager.singleton.SendReceieveMailAttachments(mails.mails[0].id); // claimed already: refused
        GameHost.Wait(2);
        Assert.Equal(coins + 500, SaveManager.Instance.coins);
        Assert.Equal(diamonds + 20, SaveManager.Instance.diamonds);
        Assert.False(((MonoBehaviour)ui.m_ReceieveButton).gameObject.activeSelf);

        Click(ui.m_DeleteButton);
        Assert.True(GameHost.Until(() => mails.mails.Count == 1));
        Assert.Equal("Notice", mails.mails[0].title);
    }

    [Fact]
    public void TheRedeemDialogSendsATypedCodeAndNothingForAnEmptyOne()
    {
        DlgRedeemCode.singleton.Load();
        DlgRedeemCode.singleton.SetOnBtnOKClick(null);
        DlgRedeemCode.singleton.SetVisible(true);
        DlgRedeemCodeBehaviour ui = DlgRedeemCode.singleton.uiBehaviour;
        Click(ui.m_BtnOK);
        GameHost.Wait(2);
        Assert.Equal(2, MailsDataManager.instance.mails.Count);
        Assert.True(DlgRedeemCode.singleton.IsVisible());
        DlgOK.singleton.SetVisible(false); // its "enter a code" notice

        ui.m_InputField.SetText("GIFT2024");
        Assert.True(GameHost.Until(() => MailsDataManager.instance.initialiazed)); // a reload for the menu's check is done
        Click(ui.m_BtnOK);
        Assert.False(DlgRedeemCode.singleton.IsVisible());
        Assert.True(GameHost.Until(() => MailsDataManager.instance.mails.Count == 3));
        Assert.Equal("Redeem code", MailsDataManager.instance.mails[0].title);
    }
}
