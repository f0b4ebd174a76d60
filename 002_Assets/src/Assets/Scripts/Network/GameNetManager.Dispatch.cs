using System;
using System.Collections.Generic;
using Assets.HttpService;
using Client.GameMain;
using Client.UI;
using Client.UI.UICommon;
using Elvizo;
using Game;
using UnityEngine;

/// <summary>
/// The parts of GameNetManager that reach the game's managers and dialogs: the handler of each answer the server
/// sends, the requests built from the save, the mail service and the network tips.
/// </summary>
public partial class GameNetManager
{
    bool m_bLoadingShown;

    partial void RegisterHandlers()
    {
        On(MSGID.MODIFY_NAME_AVATAR, ModifyNameAvatar.Deserialize, res =>
        {
            m_strName = res.Name;
            m_uAvatar = res.Avatar;
            Singleton<PvpSyncManager>.singleton.Avatar = res.Avatar;
            AccountDataManager.singleton.ModifyNameAvatar(res);
        });
        On(MSGID.BIND_THIRD_ACCOUNT, BindThirdAccountS.Deserialize, res => Debuger.Log(LOGID.Old, "bind third account " + res.ThirdAccount + ": " + res.Code));
        On(MSGID.CLIENT_ADD_COIN, ClientAddCoin.Deserialize, res =>
        {
            SaveManager.Instance.ResetNotSavedCoin();
            SaveManager.Instance.SetCoins((int)res.Coin);
        });

        On(MSGID.SHOP_BUY_ITEM, ShopBuyItemResponse.Deserialize, OnPurchased);
        On(MSGID.CHARGE_ORDER, ChargeOrderS.Deserialize, res => Singleton<ShopManager>.singleton.PayChargeReponse(res));
        On(MSGID.UNFINISHED_ORDERS, UnfinishedOrdersS.Deserialize, res => Singleton<ShopManager>.singleton.RefreshUnFinishOrder(res));
        On(MSGID.ADS_REWARD, AdsRewardS.Deserialize, OnAdsReward);

        On(MSGID.BOX_LIST, BoxListResponse.Deserialize, res => ChestsDataManager.singleton.SynchronizeData(res));
        On(MSGID.BOX_GAIN, BoxGainResponse.Deserialize, res => ChestsDataManager.singleton.ObtainChest(res));
        On(MSGID.BOX_OPEN, BoxOpenResponse.Deserialize, res => ChestsDataManager.singleton.ChestOpenSuccess(res));
        On(MSGID.CLIENT_DATA_GET, ClientDataGet.Deserialize, res => DataCoverManager.singleton.OnGetSaveDataOnServer(res.Data ?? string.Empty));

        On(MSGID.MISSION_LIST, MissionListResponse.Deserialize, res => MissionsDataManager.singleton.UpdateMissionsData(res));
        On(MSGID.MISSION_COMPLETE, MissionComplete.Deserialize, res => MissionsDataManager.singleton.CompleteMission(res));
        On(MSGID.MISSION_REWARD, MissionReward.Deserialize, res => { if (res.Ret) MissionsDataManager.singleton.ReceieveMissionReward(res); }); // a refused claim pays nothing
        On(MSGID.ACHIEVEMENT_LIST, AchievementListResponse.Deserialize, res => AchievementsDataManager.singleton.SynchronizeData(res));
        On(MSGID.ACHIEVEMENT_REWARD, AchievementReward.Deserialize, res => { if (res.Ret) AchievementsDataManager.singleton.ReceieveReward(res); });
        On(MSGID.MAIL_NOTICE_NEW, MailNoticeNew.Deserialize, res => MailsDataManager.instance.NewMailsNotify(res));
        On(MSGID.MAIL_REWARD, MailRewardResponse.Deserialize, res => MailsDataManager.instance.ReceieveMailAttachments(res));

        On(MSGID.CHARACTER_EQUIP_LIST, CharacterEquipListS.Deserialize, res => DataCoverManager.singleton.OnCharactersDataInitialiazed(res));
        On(MSGID.AVATAR_LIST, AvatarListS.Deserialize, res => AccountDataManager.singleton.UpdateAvatarsList(res));
        On(MSGID.PVP_RANK_LIST, PvpRankListS.Deserialize, res => DlgBase<DlgLeaderBoard, DlgLeaderBoardBehaviour>.singleton.UpdateRankList(res.RankList));

        On(MSGID.RELOGIN, ClientReloginResponse.Deserialize, res => Singleton<PvpSyncManager>.singleton.OnReloginSuccess(res));
        On(MSGID.COMBAT_MATCH_NOTIFY, CombatMatchNotify.Deserialize, res => Singleton<PvpSyncManager>.singleton.OnMatchSuccess(res.Members, res.MapIds));
        On(MSGID.PVP_COMBAT_MATCH_NOTIFY, CombatMatchNotify.Deserialize, res => Singleton<PvpSyncManager>.singleton.OnMatchSuccessTest(res.Members, res.MapIds));
        On(MSGID.COMBAT_START_NOTIFY, CombatStartNotify.Deserialize, res => Singleton<PvpSyncManager>.singleton.OnCombatStart(res.LeftTime));
        On(MSGID.PVP_COMBAT_START_NOTIFY, CombatStartNotify.Deserialize, res => Singleton<PvpSyncManager>.singleton.OnCombatStart(res.LeftTime));
        On(MSGID.COMBAT_DATA_SYNC, CombatDataSync.Deserialize, res => Singleton<PvpSyncManager>.singleton.OnCombatDataSync(res.Id, res.Data));
        On(MSGID.COMBAT_FINISH_NOTIFY, CombatFinishNotify.Deserialize, res => Singleton<PvpSyncManager>.singleton.OnCombatFinish(res.Members));
        On(MSGID.PVP_COMBAT_FINISH_NOTIFY, CombatFinishNotify.Deserialize, res => Singleton<PvpSyncManager>.singleton.OnCombatFinish(res.Members));
        On(MSGID.COMBAT_MILEPOST_NOTIFY, CombatMilepostNotify.Deserialize, res => RelayMileStoneDataManager.instance.OnCombatMilepostNotify(res));

        On(MSGID.PVP_COMBAT_DATA_SYNC_REVIVE, PvpCombatDataRevive.Deserialize, res => AbsBehaviour<ServerField>.Instance.handleOtherUserEvent(res));
        On(MSGID.PVP_COMBAT_DATA_SYNC_REAL_REVIVE, PvpCombatDataReal.Deserialize, res => AbsBehaviour<ServerField>.Instance.gameDataBack(res));
        On(MSGID.PVP_COMBAT_RELOAD_GAME_REVIVE, ClientReloginResponse.Deserialize, res => Singleton<PvpSyncManager>.singleton.OnReloadSuccess(res));
        On(MSGID.PVP_COMBAT_RETURN_LEFT_TIME, PvpCombatReturnLeftTime.Deserialize, res => AbsBehaviour<ServerField>.Instance.setLeftTime(res));

        On(MSGID.MATCH_ROOM_DATA, MatchRomeResponse.Deserialize, OnRoomData);
    }

    partial void FillLoginRequest(ClientLoginRequest req)
    {
        req.Flag = SaveManager.Instance.NationalFlag;
        req.ThirdAccount = SaveManager.Instance.GameCenterId ?? string.Empty;
    }

    partial void OnLoginSucceeded(ClientLoginResponse rsp)
    {
        SaveManager.Instance.LocalPlayerId = rsp.Id.ToString();
        SaveManager.Instance.FirstPVPArena = rsp.FirstPvpArena != 0;
        SaveManager.Instance.SetCoins((int)rsp.Coin + SaveManager.Instance.GetNotSavedCoin()); // the stage coins not reported yet (SendAddCoins) are the client's own
        SaveManager.Instance.SetDiamonds((int)rsp.Diamond);
        AccountDataManager.singleton.OnLogin(rsp.Id, rsp.Avatar, rsp.Flag, rsp.Coin, rsp.Diamond, rsp.Name, rsp.Language,
            rsp.NoAds != 0, rsp.AdsRewardItemTime, rsp.AdsRewardBoxCount);
        Singleton<PvpSyncManager>.singleton.OnLoginSuccess(rsp);
    }

    /// <summary>A heartbeat answer: after a pause recorded during this connection, the pause check runs once.</summary>
    partial void OnServerTime(uint serverTime)
    {
        if (m_uConnectServerTime != 0 && SaveManager.Instance.SystemTime >= m_uConnectServerTime)
        {
            AbsBehaviour<msyandroidCallback>.Instance.checkOverTime(serverTime);
        }
        m_uConnectServerTime = serverTime;
    }

    partial void OnErrorCode(ErrorCodeRes res)
    {
        Debuger.Log(LOGID.Old, "server answer " + (MSGID)res.MsgID + ": " + (EC)res.Ec);
        switch ((MSGID)res.MsgID)
        {
            case MSGID.SHOP_BUY_ITEM:
                if (m_pendingPurchase != null && (res.Ec == (int)EC.COMMON_NO_ENOUGH_COIN || res.Ec == (int)EC.COMMON_NO_ENOUGH_DIAMOND))
                {
                    int costType = res.Ec == (int)EC.COMMON_NO_ENOUGH_COIN ? (int)CURRENCYTYPE.COIN : (int)CURRENCYTYPE.DIAMOND;
                    int owned = costType == (int)CURRENCYTYPE.COIN ? SaveManager.Instance.coins : SaveManager.Instance.diamonds;
                    DlgMoneyEmergency.singleton.ShowUI(costType, Math.Max(1, m_pendingPurchase.CostValue - owned));
                }
                m_pendingPurchase = null;
                break;
            case MSGID.COMBAT_MATCH:
            case MSGID.PVP_COMBAT_MATCH:
                Singleton<PvpSyncManager>.singleton.OnMatchFail();
                break;
            case MSGID.COMBAT_MATCH_CREATE:
            case MSGID.COMBAT_MATCH_LEAVE:
            case MSGID.COMBAT_MATCH_READY:
            case MSGID.COMBAT_MATCH_QUICK:
            case MSGID.COMBAT_MATCH_APPOINT:
            case MSGID.COMBAT_MATCH_START:
            case MSGID.COMBAT_MATCH_BEGININ:
            case MSGID.MATCH_ROOM_DATA:
                if (FightingDataManager.instance.onMatchRes != null)
                {
                    FightingDataManager.instance.onMatchRes(res.MsgID, res.Ec);
                }
                break;
        }
    }

    partial void OnConnectFailed()
    {
        if (m_bWithTips)
        {
            ShowNetworkTips();
        }
    }

    partial void OnConnectionLost()
    {
        ShowNetworkTips();
    }

    void ShowNetworkTips()
    {
        NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", ConnectToServerWithTips, "WeakNetwork");
    }

    partial void ShowLoading(bool visible)
    {
        if (visible == m_bLoadingShown) return;
        m_bLoadingShown = visible;
        DlgBase<DlgCommonLoading, DlgCommonLoadingBehaviour>.singleton.SetVisible(visible);
    }

    void OnPurchased(ShopBuyItemResponse res)
    {
        DataShop shop = m_pendingPurchase;
        if (shop == null || shop.ShopId != res.ShopId || shop.ItemIndex != res.ItemIndex)
        {
            shop = DataShopManager.Instance.DataList.Find(d => d.ShopId == res.ShopId && d.ItemIndex == res.ItemIndex);
        }
        m_pendingPurchase = null;
        if (shop != null)
        {
            if (shop.CostType == (int)CURRENCYTYPE.COIN)
            {
                SaveManager.Instance.ReduceCoins(shop.CostValue);
            }
            else if (shop.CostType == (int)CURRENCYTYPE.DIAMOND)
            {
                SaveManager.Instance.ReduceDiamonds(shop.CostValue);
            }
        }
        SaveDataManager.singleton.itemsSave.OnItemsObtained(res.Items);
        foreach (ItemData item in res.Items)
        {
            DataItem data = DataItemManager.Instance.GetDataByItemId((int)item.ItemId);
            if (data == null) continue;
            switch ((ITEMTYPE)data.ItemType)
            {
                case ITEMTYPE.ROLE:
                    if (onCharacterPurchased != null) onCharacterPurchased((int)item.ItemId, (res.ShopId * 10000 + res.ItemIndex).ToString());
                    else NotifyController.Instance.NotifyNewItem(item);
                    break;
                case ITEMTYPE.EQUIP_HEAD:
                case ITEMTYPE.EQUIP_HAND:
                    if (onEquipPurchased != null) onEquipPurchased((int)item.ItemId);
                    else NotifyController.Instance.NotifyNewItem(item);
                    break;
                case ITEMTYPE.AVTAR:
                    AccountDataManager.singleton.UnlockAvatar((int)item.ItemId, true);
                    break;
            }
        }
        SaveManager.Instance.SaveToServer();
    }

    void OnAdsReward(AdsRewardS res)
    {
        if (res.Code != (int)EC.OK)
        {
            Debuger.Log(LOGID.Old, "ads reward refused: " + (EC)res.Code);
            return;
        }
        if (res.Type == (uint)EnumAdRewardType.eAdRewardType_TreasureBox)
        {
            Send(MSGID.BOX_LIST, new BoxListRequest(), BoxListRequest.Serialize);
            return;
        }
        AccountDataManager.singleton.LastRewardTime = res.RetValue;
        SaveDataManager.singleton.itemsSave.OnItemsObtained(res.Items);
    }

    void OnRoomData(MatchRomeResponse res)
    {
        FightingDataManager.instance.roomID = (int)res.Id;
        FightingDataManager.instance.roomMembers = res.Members;
        RoomMemberCreate me = res.Members.Find(m => m.Id == m_ulMyId);
        PlayerPrefs.SetInt("roomID", me == null || me.GoutRoom || me.DissRoom ? 0 : (int)res.Id);
        if (FightingDataManager.instance.onMembersListUpdated != null)
        {
            FightingDataManager.instance.onMembersListUpdated();
        }
    }

    public void SendBindThirdAccount()
    {
        BindThirdAccountC req = new BindThirdAccountC();
        req.ThirdAccount = SaveManager.Instance.GameCenterId ?? string.Empty;
        Send(MSGID.BIND_THIRD_ACCOUNT, req, BindThirdAccountC.Serialize);
    }

    /// <summary>Hands the coins picked up in the level (not saved yet) to the server.</summary>
    public void SendAddCoins()
    {
        ClientAddCoin req = new ClientAddCoin();
        req.AddCoin = SaveManager.Instance.GetNotSavedCoin();
        req.Coin = (uint)Math.Max(0, SaveManager.Instance.coins);
        Send(MSGID.CLIENT_ADD_COIN, req, ClientAddCoin.Serialize);
    }

    public void SendMatch(EGameMode mode)
    {
        CombatMatchReq req = new CombatMatchReq();
        req.RoleId = (uint)RoleIdOf(SaveManager.Instance.GetUsedCharacter());
        req.Name = m_strName;
        req.Type = (uint)(mode == EGameMode.eGameMode_Relay ? ROOMTYPE.RANK : ROOMTYPE.ARENA);
        req.SubType = mode == EGameMode.eGameMode_Relay ? 0u : (uint)Singleton<ArenaGameData>.singleton.ArenaMode;
        Send(MSGID.COMBAT_MATCH, req, CombatMatchReq.Serialize);
    }

    public void SendMatchTest(EGameMode mode)
    {
        PvpCombatMatchReq req = new PvpCombatMatchReq();
        req.RoleId = (uint)RoleIdOf(SaveManager.Instance.GetUsedCharacter());
        req.Name = m_strName;
        req.Type = (uint)ROOMTYPE.PVP;
        req.SubType = (uint)Singleton<ArenaGameData>.singleton.ArenaMode;
        Send(MSGID.PVP_COMBAT_MATCH, req, PvpCombatMatchReq.Serialize);
    }

    CombatMatchRoomData MyRoomData(int roomId)
    {
        CombatMatchRoomData req = new CombatMatchRoomData();
        req.Id = m_ulMyId;
        req.RoleId = (uint)RoleIdOf(SaveManager.Instance.GetUsedCharacter());
        req.Name = m_strName;
        req.Type = (uint)ROOMTYPE.CREATE;
        req.RoomId = (uint)roomId;
        req.Avatar = m_uAvatar;
        req.Flag = m_uFlag;
        return req;
    }

    public void CreateRoom()
    {
        Send(MSGID.COMBAT_MATCH_CREATE, MyRoomData(0), CombatMatchRoomData.Serialize);
    }

    public void JoinRoom(int roomId)
    {
        Send(MSGID.COMBAT_MATCH_APPOINT, MyRoomData(roomId), CombatMatchRoomData.Serialize);
    }

    public void FastMatch()
    {
        Send(MSGID.COMBAT_MATCH_QUICK, MyRoomData(0), CombatMatchRoomData.Serialize);
    }

    #region Mail service (HTTP)

    public void SendCheckNewMails()
    {
        CheckNewMailsRequest req = new CheckNewMailsRequest();
        req.id = m_ulMyId.ToString();
        req.token = Singleton<PvpSyncManager>.singleton.Token;
        req.version = Application.version;
        req.channel = msyandroidCallback.channelID;
        req.Post<CheckNewMailsResponse>(MailsDataManager.instance.NewMailsNotify);
    }

    public void SendGetMailsList()
    {
        MailsListRequest req = new MailsListRequest();
        req.id = m_ulMyId.ToString();
        req.token = Singleton<PvpSyncManager>.singleton.Token;
        req.version = Application.version;
        req.channel = msyandroidCallback.channelID;
        req.Post<MailsListResponse>(MailsDataManager.instance.UpdateMailsList);
    }

    public void SendReadMail(string mailId)
    {
        MailsDataManager.instance.readMailIdCache = mailId;
        ReadMailRequest req = new ReadMailRequest();
        req.id = m_ulMyId.ToString();
        req.mail_id = mailId;
        req.token = Singleton<PvpSyncManager>.singleton.Token;
        req.Post<BasicResponse>(MailsDataManager.instance.ReadMail);
    }

    public void SendDeleteMail(string mailId)
    {
        MailsDataManager.instance.deleteMailIdCache = mailId;
        DeleteMailRequest req = new DeleteMailRequest();
        req.id = m_ulMyId.ToString();
        req.mail_id = mailId;
        req.token = Singleton<PvpSyncManager>.singleton.Token;
        req.Post<BasicResponse>(MailsDataManager.instance.DeleteMail);
    }

    /// <summary>A redeem code's goods arrive as mail: the list is fetched again once the server takes the code.</summary>
    public void SendGetRedeemList(string code)
    {
        RedeemCodeRequest req = new RedeemCodeRequest();
        req.id = m_ulMyId.ToString();
        req.token = Singleton<PvpSyncManager>.singleton.Token;
        req.code = code;
        req.Post<BasicResponse>(res =>
        {
            if (res != null && res.status == 0)
            {
                SendGetMailsList();
            }
        });
    }

    #endregion
}
