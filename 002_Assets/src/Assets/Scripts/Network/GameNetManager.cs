using System;
using System.Collections.Generic;
using System.IO;
using Elvizo;
using Game;
using pelvivel;
using UnityEngine;

/// <summary>
/// The game's link to the game server: connection and login, the heartbeat, and the requests the game sends.
/// Update() must run once a frame: it hands the frames that arrived to their handlers (GameNetManager.Dispatch.cs)
/// and keeps the heartbeat going.
/// </summary>
public partial class GameNetManager : Singleton<GameNetManager>
{
    const string TokenKey = "NetToken";

    readonly NetworkMgr m_net = NetworkMgr.Instance;

    bool m_bIsLogin;
    bool m_bIsLoginning;
    bool m_bWithTips;
    bool m_bRequestedClose;
    bool m_bLost;
    float m_fLastBeat;
    float m_fLastReceive;
    ulong m_ulMyId;
    string m_strName = string.Empty;
    uint m_uAvatar;
    uint m_uFlag;
    DataShop m_pendingPurchase;

    public Action OnReconectFail;
    public Action OnReconectSuc;
    public Action<int> onEquipPurchased;
    public Action<int, string> onCharacterPurchased;

    public GameNetManager()
    {
        m_net.onConnected = OnConnected;
        m_net.onDisconnected = OnDisconnected;
        On(MSGID.LOGIN, ClientLoginResponse.Deserialize, OnLogin);
        On(MSGID.HEAT_BEAT, HeatBeat.Deserialize, rsp => OnServerTime(rsp.ServerTime));
        On(MSGID.ERROR_CODE, ErrorCodeRes.Deserialize, res => OnErrorCode(res));
        RegisterHandlers();
    }

    public bool IsLogin
    {
        get { return m_bIsLogin; }
    }

    public bool IsLoginning
    {
        get { return m_bIsLoginning; }
    }

    #region Connection

    public void ConnectToServer(bool showTips)
    {
        if (m_bIsLogin || m_bIsLoginning) return;
        m_bWithTips = showTips;
        m_bIsLoginning = true;
        m_bRequestedClose = false;
        m_fLastReceive = Time.realtimeSinceStartup;
        string host;
        int port;
        NetworkMgr.GetServerAddress(out host, out port);
        Debuger.Log(LOGID.Old, "connect to " + host + ":" + port);
        m_net.Connect(host, port);
    }

    public void ConnectToServerWithTips()
    {
        ShowLoading(true);
        ConnectToServer(true);
    }

    public void DisConnect()
    {
        m_bRequestedClose = true;
        m_bIsLogin = false;
        m_bIsLoginning = false;
        m_net.Disconnect();
    }

    /// <summary>Once a frame: runs the frames that arrived and keeps the heartbeat.</summary>
    public void Update()
    {
        m_net.Update();
        if (!m_bIsLogin && !(m_bIsLoginning && m_net.NetState == netState.Connected)) return;
        float now = Time.realtimeSinceStartup;
        if (now - m_fLastReceive > (float)COMMON.HEAT_BEAT_TIMEOUT)
        {
            Logger.LogWarning("GameNetManager: no answer from the server for " + (int)COMMON.HEAT_BEAT_TIMEOUT + " s");
            m_net.Disconnect();
            return;
        }
        if (m_bIsLogin && now - m_fLastBeat >= (float)COMMON.HEAT_BEAT_INTERVAL)
        {
            m_fLastBeat = now;
            Send(MSGID.HEAT_BEAT, new HeatBeat(), HeatBeat.Serialize);
        }
    }

    void OnConnected(bool ok)
    {
        if (!ok)
        {
            m_bIsLoginning = false;
            ShowLoading(false);
            if (OnReconectFail != null) OnReconectFail();
            OnConnectFailed();
            return;
        }
        m_fLastReceive = Time.realtimeSinceStartup;
        ClientLoginRequest req = new ClientLoginRequest();
        req.Account = SystemInfo.deviceUniqueIdentifier; // the device is the account (as MainMenuControllerPanel names it): it outlives a lost save
        req.Token = PlayerPrefs.GetString(TokenKey, string.Empty);
        req.Version = (int)VERSION.PROTO_A + "." + (int)VERSION.PROTO_B + "." + (int)VERSION.PROTO_C;
        req.Flag = 0;
        req.Language = LoginLanguage();
        req.ThirdAccount = string.Empty;
        FillLoginRequest(req);
        Send(MSGID.LOGIN, req, ClientLoginRequest.Serialize);
    }

    static string LoginLanguage()
    {
        SmartLocalization.LanguageManager languages = SmartLocalization.LanguageManager.Instance;
        if (languages != null && languages.CurrentlyLoadedCulture != null)
        {
            return languages.CurrentlyLoadedCulture.languageCode;
        }
        return "en";
    }

    void OnDisconnected(DisType type)
    {
        bool wasOnline = m_bIsLogin || m_bIsLoginning;
        m_bIsLogin = false;
        m_bIsLoginning = false;
        if (m_bRequestedClose || !wasOnline) return;
        Debuger.Log(LOGID.Old, "connection lost: " + type);
        m_bLost = true;
        ShowLoading(false);
        OnConnectionLost();
    }

    void OnLogin(ClientLoginResponse rsp)
    {
        m_bIsLoginning = false;
        ShowLoading(false);
        if (rsp.Ec != (int)EC.OK)
        {
            Logger.LogError("login refused: " + (EC)rsp.Ec);
            DisConnect();
            if (OnReconectFail != null) OnReconectFail();
            return;
        }
        m_bIsLogin = true;
        m_ulMyId = rsp.Id;
        m_strName = rsp.Name;
        m_uAvatar = rsp.Avatar;
        m_uFlag = rsp.Flag;
        m_fLastBeat = m_fLastReceive = Time.realtimeSinceStartup;
        m_uConnectServerTime = 0;
        PlayerPrefs.SetString(TokenKey, rsp.Token);
        PlayerPrefs.Save();
        OnLoginSucceeded(rsp);

        Send(MSGID.UNFINISHED_ORDERS, new byte[0]);
        Send(MSGID.BOX_LIST, new BoxListRequest(), BoxListRequest.Serialize);
        SendUpdateMissionsData();
        Send(MSGID.ACHIEVEMENT_LIST, new AchievementListRequest(), AchievementListRequest.Serialize);
        Send(MSGID.CHARACTER_EQUIP_LIST, new CharacterEquipListC(), CharacterEquipListC.Serialize);
        Send(MSGID.AVATAR_LIST, new AvatarListC(), AvatarListC.Serialize);
        Send(MSGID.CLIENT_DATA_GET, new byte[0]);
        SendCheckNewMails();

        bool reconnected = m_bLost || m_bWithTips;
        m_bLost = false;
        if (reconnected && OnReconectSuc != null) OnReconectSuc();
    }

    #endregion

    #region Account

    public void SendModifyName(string name)
    {
        ModifyNameAvatar req = new ModifyNameAvatar();
        req.Name = name;
        req.Avatar = m_uAvatar;
        Send(MSGID.MODIFY_NAME_AVATAR, req, ModifyNameAvatar.Serialize);
    }

    public void SendModifyAvatar(uint avatarId)
    {
        ModifyNameAvatar req = new ModifyNameAvatar();
        req.Name = m_strName;
        req.Avatar = avatarId;
        Send(MSGID.MODIFY_NAME_AVATAR, req, ModifyNameAvatar.Serialize);
    }

    public void SendLanguageSetting(string languageCode)
    {
        ClientSetLanguage req = new ClientSetLanguage();
        req.Language = languageCode;
        Send(MSGID.CLIENT_SET_LANGUAGE, req, ClientSetLanguage.Serialize);
    }

    public void SendResetData()
    {
        Send(MSGID.CLIENT_RESET_DATA, new ClientResetData(), ClientResetData.Serialize);
    }

    public void SendPVEStage(uint stage)
    {
        UploadPveStageC req = new UploadPveStageC();
        req.PveStage = stage;
        Send(MSGID.UPLOAD_PVE_STAGE, req, UploadPveStageC.Serialize);
    }

    public void SendUploadSaveRequest(string data)
    {
        ClientDataSave req = new ClientDataSave();
        req.Data = data ?? string.Empty;
        Send(MSGID.CLIENT_DATA_SAVE, req, ClientDataSave.Serialize);
    }

    public void SendUploadSaveRequestOther(string data)
    {
        ClientDataSave req = new ClientDataSave();
        req.Data = data ?? string.Empty;
        Send(MSGID.CLIENT_DATA_SAVE_OTHER, req, ClientDataSave.Serialize);
    }

    #endregion

    #region Shop, characters and equipment

    public void SendPurchase(DataShop shopData)
    {
        m_pendingPurchase = shopData;
        ShopBuyItemRequest req = new ShopBuyItemRequest();
        req.ShopId = (uint)shopData.ShopId;
        req.ItemIndex = (uint)shopData.ItemIndex;
        Send(MSGID.SHOP_BUY_ITEM, req, ShopBuyItemRequest.Serialize);
    }

    public void SendSuperSdkPurchase(string orderId)
    {
        ChargeOrderC req = new ChargeOrderC();
        req.OrderId = orderId;
        Send(MSGID.CHARGE_ORDER, req, ChargeOrderC.Serialize);
    }

    public bool IsAllowSdkPurchase()
    {
        return m_bIsLogin;
    }

    public void SendAdVideoReward(EnumAdRewardType type, uint value)
    {
        AdsRewardC req = new AdsRewardC();
        req.Type = (uint)type;
        req.Value = value;
        Send(MSGID.ADS_REWARD, req, AdsRewardC.Serialize);
    }

    public void SendPutOnEquip(CharacterId characterId, HatId hatId, HandId handId)
    {
        CharacterEquipCS req = new CharacterEquipCS();
        req.Character = new Elvizo.CharacterInfo();
        req.Character.CharacterId = (uint)RoleIdOf(characterId);
        req.Character.EquipIds = new List<uint>();
        AddEquipId(req.Character.EquipIds, (int)AccessoryPackType.Hats, (int)hatId);
        AddEquipId(req.Character.EquipIds, (int)AccessoryPackType.Hands, (int)handId);
        Send(MSGID.CHARACTER_EQUIP, req, CharacterEquipCS.Serialize);
    }

    static int RoleIdOf(CharacterId characterId)
    {
        DataCharacter data = DataCharacterManager.Instance.GetDataByCharacterId((int)characterId);
        return data != null ? data.RoleId : 0;
    }

    static void AddEquipId(List<uint> ids, int position, int cpEquipmentId)
    {
        DataEquipment data = DataEquipmentManager.Instance.DataList.Find(e => e.Position == position && e.CpEquipmentId == cpEquipmentId);
        if (data != null) ids.Add((uint)data.EquipmentId);
    }

    public void SendAddCharacter(int roleId)
    {
        CharacterAddCS req = new CharacterAddCS();
        req.CharacterId = (uint)roleId;
        Send(MSGID.CHARACTER_ADD, req, CharacterAddCS.Serialize);
    }

    public void SendRevive()
    {
        CombatMemberRevive req = new CombatMemberRevive();
        req.Id = m_ulMyId;
        Send(MSGID.COMBAT_MEMBER_REVIVE, req, CombatMemberRevive.Serialize);
    }

    #endregion

    #region Chests, missions, achievements, mail

    public void SendChestOpen(uint position)
    {
        BoxOpenRequest req = new BoxOpenRequest();
        req.BoxPosition = position;
        Send(MSGID.BOX_OPEN, req, BoxOpenRequest.Serialize);
    }

    public void SendUpdateMissionsData()
    {
        Send(MSGID.MISSION_LIST, new byte[0]);
    }

    public void SendCompleteMission(uint missionId)
    {
        MissionComplete req = new MissionComplete();
        req.MissionId = missionId;
        Send(MSGID.MISSION_COMPLETE, req, MissionComplete.Serialize);
    }

    public void SendReceieveMissionReward(uint missionId)
    {
        MissionReward req = new MissionReward();
        req.MissionId = missionId;
        Send(MSGID.MISSION_REWARD, req, MissionReward.Serialize);
    }

    public void SendReceieveAchievementReward(uint type, uint value)
    {
        AchievementReward req = new AchievementReward();
        req.Type = type;
        req.Value = value;
        Send(MSGID.ACHIEVEMENT_REWARD, req, AchievementReward.Serialize);
    }

    public void SendReceieveMailAttachments(string mailId)
    {
        MailRewardRequest req = new MailRewardRequest();
        uint id;
        uint.TryParse(mailId, out id);
        req.MailId = id;
        Send(MSGID.MAIL_REWARD, req, MailRewardRequest.Serialize);
    }

    public void SendSetAutoDeleteTime(int days)
    {
        MailSetDeleteDay req = new MailSetDeleteDay();
        req.Days = (uint)days;
        Send(MSGID.MAIL_SET_DELETE_DAY, req, MailSetDeleteDay.Serialize);
    }

    #endregion

    #region PvP

    public void SendReady()
    {
        Send(MSGID.COMBAT_READY, new CombatReadyReq(), CombatReadyReq.Serialize);
    }

    public void SendReadyFight()
    {
        Send(MSGID.PVP_COMBAT_READY, new CombatReadyReq(), CombatReadyReq.Serialize);
    }

    public void SendGetLeaderBoard()
    {
        Send(MSGID.PVP_RANK_LIST, new PvpRankListC(), PvpRankListC.Serialize);
    }

    public void SendDataSyns(CombatDataSync data)
    {
        Send(MSGID.COMBAT_DATA_SYNC, data, CombatDataSync.Serialize);
    }

    public void SendGameOver(CombatMemberGameOver data)
    {
        Send(MSGID.COMBAT_MEMBER_GAME_OVER, data, CombatMemberGameOver.Serialize);
    }

    public void PvpSendDataSyns(PvpCombatDataSync data)
    {
        Send(MSGID.PVP_COMBAT_DATA_SYNC, data, PvpCombatDataSync.Serialize);
    }

    public void PvpSendDataSyns(PvpCombatDataReal data)
    {
        Send(MSGID.PVP_COMBAT_DATA_SYNC_REAL, data, PvpCombatDataReal.Serialize);
    }

    public void PvpSendCombatReload(PvpCombatReload data)
    {
        Send(MSGID.PVP_COMBAT_RELOAD_GAME, data, PvpCombatReload.Serialize);
    }

    public void PvpSendDataSetLeft(PvpCombatGetLeftTime data)
    {
        Send(MSGID.PVP_COMBAT_GET_LEFT_TIME, data, PvpCombatGetLeftTime.Serialize);
    }

    #endregion

    #region Rooms

    public void LeaveRoom(ulong memberId, int roomId)
    {
        CombatMatchRoomData req = new CombatMatchRoomData();
        req.Name = m_strName;
        req.Id = memberId;
        req.RoomId = (uint)roomId;
        Send(MSGID.COMBAT_MATCH_LEAVE, req, CombatMatchRoomData.Serialize);
    }

    public void RefreshRoom(int roomId)
    {
        CombatMatchRoomData req = new CombatMatchRoomData();
        req.Name = m_strName;
        req.Id = m_ulMyId;
        req.RoomId = (uint)roomId;
        Send(MSGID.MATCH_ROOM_DATA, req, CombatMatchRoomData.Serialize);
    }

    public void Ready()
    {
        CombatMatchRoomData req = new CombatMatchRoomData();
        req.Name = m_strName;
        req.Id = m_ulMyId;
        req.Ready = true;
        Send(MSGID.COMBAT_MATCH_READY, req, CombatMatchRoomData.Serialize);
    }

    public void StartGame()
    {
        CombatMatchRoomData req = new CombatMatchRoomData();
        req.Name = m_strName;
        req.Id = m_ulMyId;
        Send(MSGID.COMBAT_MATCH_START, req, CombatMatchRoomData.Serialize);
    }

    #endregion

    #region Frames

    void Send<T>(MSGID msgId, T message, Action<Stream, T> serialize)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            serialize(ms, message);
            Send(msgId, ms.ToArray());
        }
    }

    void Send(MSGID msgId, byte[] body)
    {
        if (m_net.NetState != netState.Connected)
        {
            Debuger.Log(LOGID.Old, "not connected, dropped " + msgId);
            return;
        }
        m_net.Send((int)msgId, body);
    }

    void On<T>(MSGID msgId, Func<Stream, T> deserialize, Action<T> handler)
    {
        m_net.RegisterMsg((int)msgId, body =>
        {
            m_fLastReceive = Time.realtimeSinceStartup;
            T message;
            using (MemoryStream ms = new MemoryStream(body))
            {
                message = deserialize(ms);
            }
            handler(message);
        });
    }

    #endregion

    // The parts that reach the game's managers and dialogs (GameNetManager.Dispatch.cs).
    uint m_uConnectServerTime;
    partial void RegisterHandlers();
    partial void FillLoginRequest(ClientLoginRequest req);
    partial void OnLoginSucceeded(ClientLoginResponse rsp);
    partial void OnServerTime(uint serverTime);
    partial void OnErrorCode(ErrorCodeRes res);
    partial void OnConnectFailed();
    partial void OnConnectionLost();
    partial void ShowLoading(bool visible);
}
