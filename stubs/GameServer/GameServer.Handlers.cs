// Stand-in for the game's server: the answer to each request, computed from the request and the account's state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Elvizo;
using Game;

public sealed partial class GameServer
{
    const int BoxFree = 15001, BoxWinner = 15002, BoxLeague = 15003;
    const uint BoxLocked = 0, BoxOpening = 1, BoxReady = 2;
    const uint MissionInProcess = 1, MissionWaitComplete = 2, MissionCompleted = 3;

    void Handle(Session s, MSGID id, Stream body)
    {
        if (id == MSGID.LOGIN)
        {
            Login(s, ClientLoginRequest.Deserialize(body));
            return;
        }
        Account a = s.Account;
        if (a == null) return;
        switch (id)
        {
            case MSGID.HEAT_BEAT:
                HeatBeat beat = new HeatBeat();
                beat.ServerTime = Now();
                Send(s, id, beat, HeatBeat.Serialize);
                break;
            case MSGID.MODIFY_NAME_AVATAR: ModifyNameAvatar(s, Elvizo.ModifyNameAvatar.Deserialize(body)); break;
            case MSGID.BIND_THIRD_ACCOUNT:
                BindThirdAccountC bind = BindThirdAccountC.Deserialize(body);
                a.ThirdAccount = bind.ThirdAccount ?? string.Empty;
                BindThirdAccountS bound = new BindThirdAccountS();
                bound.ThirdAccount = a.ThirdAccount;
                Send(s, id, bound, BindThirdAccountS.Serialize);
                break;
            case MSGID.CLIENT_ADD_COIN:
                ClientAddCoin add = ClientAddCoin.Deserialize(body);
                a.Coin = (uint)Math.Max(0L, (long)a.Coin + add.AddCoin);
                add.Coin = a.Coin;
                Send(s, id, add, ClientAddCoin.Serialize);
                break;
            case MSGID.CLIENT_SET_LANGUAGE: a.Language = ClientSetLanguage.Deserialize(body).Language ?? a.Language; break;
            case MSGID.CLIENT_RESET_DATA:
                a.Characters.Clear();
                a.Equips.Clear();
                a.Save = a.SaveOther = string.Empty;
                a.PveStage = 0;
                break;
            case MSGID.UPLOAD_PVE_STAGE: a.PveStage = UploadPveStageC.Deserialize(body).PveStage; break;
            case MSGID.CLIENT_DATA_GET:
                ClientDataGet data = new ClientDataGet();
                data.Data = a.Save;
                Send(s, id, data, ClientDataGet.Serialize);
                break;
            case MSGID.CLIENT_DATA_SAVE:
                a.Save = ClientDataSave.Deserialize(body).Data ?? string.Empty;
                TakeCurrencyFromSave(a);
                break;
            case MSGID.CLIENT_DATA_SAVE_OTHER: a.SaveOther = ClientDataSave.Deserialize(body).Data ?? string.Empty; break;

            case MSGID.SHOP_BUY_ITEM: Buy(s, ShopBuyItemRequest.Deserialize(body)); break;
            case MSGID.CHARGE_ORDER:
                ChargeOrderS order = new ChargeOrderS();
                order.OrderId = ChargeOrderC.Deserialize(body).OrderId ?? string.Empty;
                order.Code = (int)EC.COMMON_NO_ENOUGH_RMB; // no payment reaches this server: the order stays unpaid
                Send(s, id, order, ChargeOrderS.Serialize);
                break;
            case MSGID.UNFINISHED_ORDERS:
                UnfinishedOrdersS orders = new UnfinishedOrdersS();
                orders.Orders = new List<OrderInfo>();
                Send(s, id, orders, UnfinishedOrdersS.Serialize);
                break;
            case MSGID.ADS_REWARD: AdsReward(s, AdsRewardC.Deserialize(body)); break;

            case MSGID.BOX_LIST:
                BoxListResponse boxes = new BoxListResponse();
                boxes.Boxs = Enumerable.Range(1, 5).Select(p => Box(a, p)).ToList();
                Send(s, id, boxes, BoxListResponse.Serialize);
                break;
            case MSGID.BOX_OPEN: OpenBox(s, BoxOpenRequest.Deserialize(body).BoxPosition); break;

            case MSGID.MISSION_LIST: Send(s, id, Missions(a), MissionListResponse.Serialize); break;
            case MSGID.MISSION_COMPLETE:
                MissionComplete complete = MissionComplete.Deserialize(body);
                MissionInfo toComplete = Missions(a).Missions.Find(m => m.MissionId == complete.MissionId);
                complete.Ret = toComplete != null && toComplete.State == MissionInProcess;
                if (complete.Ret) toComplete.State = MissionWaitComplete;
                Send(s, id, complete, MissionComplete.Serialize);
                break;
            case MSGID.MISSION_REWARD: MissionReward(s, Elvizo.MissionReward.Deserialize(body)); break;
            case MSGID.ACHIEVEMENT_LIST:
                AchievementListResponse achievements = new AchievementListResponse();
                achievements.Achievements = new List<uint>(a.Achievements);
                achievements.Points = new List<uint>(a.Points);
                Send(s, id, achievements, AchievementListResponse.Serialize);
                break;
            case MSGID.ACHIEVEMENT_REWARD: AchievementReward(s, Elvizo.AchievementReward.Deserialize(body)); break;
            case MSGID.MAIL_REWARD:
                MailRewardResponse mail = new MailRewardResponse();
                mail.MailId = MailRewardRequest.Deserialize(body).MailId;
                List<KeyValuePair<uint, uint>> claimed = Mail.Claim(a.Id.ToString(), mail.MailId.ToString());
                if (claimed == null) { Error(s, id, EC.COMMON_NO_ITEM); break; } // gone or claimed already: an empty list would have the game pay from its copy
                mail.Items = claimed.Select(i => new ItemData { ItemId = i.Key, ItemNum = i.Value }).ToList();
                Send(s, id, mail, MailRewardResponse.Serialize);
                break;
            case MSGID.MAIL_SET_DELETE_DAY:
                a.DeleteDays = MailSetDeleteDay.Deserialize(body).Days;
                Mail.SetValidDays(a.Id.ToString(), (int)a.DeleteDays);
                break;

            case MSGID.CHARACTER_EQUIP_LIST:
                CharacterEquipListS list = new CharacterEquipListS();
                list.Characters = a.Characters.Select(c => CharacterInfo(c.Key, c.Value)).ToList();
                list.Equips = a.Equips.ToList();
                Send(s, id, list, CharacterEquipListS.Serialize);
                break;
            case MSGID.CHARACTER_ADD:
                uint roleId = CharacterAddCS.Deserialize(body).CharacterId;
                if (!a.Characters.ContainsKey(roleId)) a.Characters[roleId] = new List<uint>();
                break;
            case MSGID.CHARACTER_EQUIP:
                Elvizo.CharacterInfo equip = CharacterEquipCS.Deserialize(body).Character;
                if (equip != null) a.Characters[equip.CharacterId] = equip.EquipIds.Where(a.Equips.Contains).ToList();
                break;
            case MSGID.AVATAR_LIST:
                AvatarListS avatars = new AvatarListS();
                avatars.AvatarIds = a.Avatars.ToList();
                Send(s, id, avatars, AvatarListS.Serialize);
                break;
            case MSGID.PVP_RANK_LIST: Send(s, id, RankList(), PvpRankListS.Serialize); break;

            default:
                HandleCombat(s, id, body);
                break;
        }
    }

    void Login(Session s, ClientLoginRequest req)
    {
        string key = string.IsNullOrEmpty(req.Account) ? "guest" + m_nextId : req.Account;
        Account a;
        if (!m_accounts.TryGetValue(key, out a))
        {
            a = new Account { Id = m_nextId++, Key = key, Flag = req.Flag };
            a.Name = "Player" + a.Id;
            a.Rank = RankOf(a.Score); // the first rank of the league table
            a.Token = Guid.NewGuid().ToString("N");
            if (!string.IsNullOrEmpty(req.Language)) a.Language = req.Language;
            a.Boxes[1] = NewBox(1, BoxFree, 0);
            a.Boxes[2] = NewBox(2, BoxWinner, 0);
            m_accounts[key] = a;
        }
        if (a.Session != null && a.Session != s) a.Session.Client.Close();
        a.Session = s;
        s.Account = a;

        ClientLoginResponse rsp = new ClientLoginResponse();
        rsp.Ec = (int)EC.OK;
        rsp.Id = a.Id;
        rsp.Name = a.Name;
        rsp.Avatar = a.Avatar;
        rsp.Flag = a.Flag;
        rsp.Coin = a.Coin;
        rsp.Diamond = a.Diamond;
        rsp.Rank = a.Rank;
        rsp.Score = a.Score;
        rsp.Token = a.Token;
        rsp.Character = a.Characters.Select(c => CharacterInfo(c.Key, c.Value)).FirstOrDefault() ?? new Elvizo.CharacterInfo();
        rsp.FirstPvpArena = a.FirstPvpArena ? 1u : 0u;
        rsp.Language = a.Language;
        Send(s, MSGID.LOGIN, rsp, ClientLoginResponse.Serialize);
        if (a.Combat != null) Send(s, MSGID.RELOGIN, Relogin(a.Combat), ClientReloginResponse.Serialize);
    }

    static Elvizo.CharacterInfo CharacterInfo(uint roleId, List<uint> equips)
    {
        Elvizo.CharacterInfo info = new Elvizo.CharacterInfo();
        info.CharacterId = roleId;
        info.EquipIds = new List<uint>(equips);
        return info;
    }

    void ModifyNameAvatar(Session s, ModifyNameAvatar req)
    {
        Account a = s.Account;
        if (req.Name != null && req.Name.Trim().Length == 0)
        {
            Error(s, MSGID.MODIFY_NAME_AVATAR, EC.COMMON_INVALID_NAME);
            return;
        }
        DataAvatar avatar = DataAvatarManager.Instance.GetDataByAvatarId((int)req.Avatar);
        if (req.Avatar != 0 && req.Avatar != a.Avatar && !a.Avatars.Contains(req.Avatar) && (avatar == null || avatar.Source != 0))
        {
            Error(s, MSGID.MODIFY_NAME_AVATAR, EC.COMMON_NO_AVTAR);
            return;
        }
        if (!string.IsNullOrEmpty(req.Name)) a.Name = req.Name;
        if (req.Avatar != 0) a.Avatar = req.Avatar;
        ModifyNameAvatar rsp = new ModifyNameAvatar();
        rsp.Name = a.Name;
        rsp.Avatar = a.Avatar;
        Send(s, MSGID.MODIFY_NAME_AVATAR, rsp, Elvizo.ModifyNameAvatar.Serialize);
    }

    /// <summary>The client uploads its save after its own grants: its coins and diamonds become the account's, less the
    /// stage coins it has not reported yet (notSavedCoin: CLIENT_ADD_COIN brings them).</summary>
    static void TakeCurrencyFromSave(Account a)
    {
        foreach (string part in a.Save.Split(new[] { "#####" }, StringSplitOptions.RemoveEmptyEntries))
        {
            int at = part.IndexOf("@@@@@", StringComparison.Ordinal);
            if (at < 0 || part.Substring(0, at) != "InGameSaveData") continue;
            string json;
            try
            {
                json = FixKeyEncryptor.Decrypt(part.Substring(at + 5));
            }
            catch (Exception)
            {
                return;
            }
            Match coins = Regex.Match(json, "\"coins\"\\s*:\\s*(\\d+)");
            Match diamonds = Regex.Match(json, "\"diamonds\"\\s*:\\s*(\\d+)");
            Match unsent = Regex.Match(json, "\"notSavedCoin\"\\s*:\\s*(-?\\d+)");
            if (coins.Success) a.Coin = (uint)Math.Max(0L, long.Parse(coins.Groups[1].Value) - (unsent.Success ? long.Parse(unsent.Groups[1].Value) : 0));
            if (diamonds.Success) a.Diamond = uint.Parse(diamonds.Groups[1].Value);
        }
    }

    #region Items, shop, ads

    static ItemData Item(int itemId, int count)
    {
        ItemData item = new ItemData();
        item.ItemId = (uint)itemId;
        item.ItemNum = (uint)count;
        return item;
    }

    /// <summary>Adds what an item gives to the account.</summary>
    void Grant(Account a, ItemData item)
    {
        DataItem data = DataItemManager.Instance.GetDataByItemId((int)item.ItemId);
        ITEMTYPE type = data != null ? (ITEMTYPE)data.ItemType : 0;
        switch (type)
        {
            case ITEMTYPE.CURRENCY_COIN: a.Coin += item.ItemNum; break;
            case ITEMTYPE.CURRENCY_DIAMOND: a.Diamond += item.ItemNum; break;
            case ITEMTYPE.ROLE:
                if (!a.Characters.ContainsKey(item.ItemId)) a.Characters[item.ItemId] = new List<uint>();
                break;
            case ITEMTYPE.EQUIP_HEAD:
            case ITEMTYPE.EQUIP_FACE:
            case ITEMTYPE.EQUIP_HAND: a.Equips.Add(item.ItemId); break;
            case ITEMTYPE.AVTAR: a.Avatars.Add(item.ItemId); break;
            case ITEMTYPE.FLAG: a.Flag = item.ItemId; break;
            case ITEMTYPE.BOX: GainLeagueBox(a, (int)item.ItemId); break;
        }
    }

    /// <summary>Takes a price from the account, or answers the not-enough error and returns false.</summary>
    static bool Pay(Session s, MSGID id, int costType, int cost)
    {
        Account a = s.Account;
        if (cost <= 0) return true;
        switch ((CURRENCYTYPE)costType)
        {
            case CURRENCYTYPE.COIN:
                if (a.Coin < cost) { Error(s, id, EC.COMMON_NO_ENOUGH_COIN); return false; }
                a.Coin -= (uint)cost;
                return true;
            case CURRENCYTYPE.DIAMOND:
                if (a.Diamond < cost) { Error(s, id, EC.COMMON_NO_ENOUGH_DIAMOND); return false; }
                a.Diamond -= (uint)cost;
                return true;
            default:
                Error(s, id, EC.COMMON_NO_ENOUGH_RMB); // real money goes through the store, which leaves it unpaid here
                return false;
        }
    }

    void Buy(Session s, ShopBuyItemRequest req)
    {
        DataShop row = DataShopManager.Instance.DataList.Find(d => d.ShopId == req.ShopId && d.ItemIndex == req.ItemIndex);
        if (row == null)
        {
            Error(s, MSGID.SHOP_BUY_ITEM, EC.COMMON_NO_ITEM);
            return;
        }
        DataItem data = DataItemManager.Instance.GetDataByItemId(row.ItemId);
        if (data != null && (ITEMTYPE)data.ItemType == ITEMTYPE.BOX && Enumerable.Range(3, 3).All(p => Box(s.Account, p).BoxId != 0))
        {
            Error(s, MSGID.SHOP_BUY_ITEM, EC.COMMON_NO_ITEM); // every league chest slot is full: refused before paying
            return;
        }
        if (!Pay(s, MSGID.SHOP_BUY_ITEM, row.CostType, row.CostValue)) return;
        ItemData item = Item(row.ItemId, Math.Max(1, row.ItemCount));
        Grant(s.Account, item);
        ShopBuyItemResponse rsp = new ShopBuyItemResponse();
        rsp.ShopId = req.ShopId;
        rsp.ItemIndex = req.ItemIndex;
        rsp.Items = new List<ItemData> { item };
        Send(s, MSGID.SHOP_BUY_ITEM, rsp, ShopBuyItemResponse.Serialize);
    }

    void AdsReward(Session s, AdsRewardC req)
    {
        Account a = s.Account;
        AdsRewardS rsp = new AdsRewardS();
        rsp.Type = req.Type;
        rsp.Value = req.Value;
        rsp.Items = new List<ItemData>();
        if (req.Type == (uint)EnumAdRewardType.eAdRewardType_TreasureBox)
        {
            BoxInfo box = req.Value >= 1 && req.Value <= 5 ? Box(a, (int)req.Value) : null;
            if (box == null || box.BoxId == 0)
            {
                rsp.Code = (int)EC.COMMON_NO_ITEM;
            }
            else
            {
                box.LeftTime = box.LeftTime > 1800 ? box.LeftTime - 1800 : 0; // a video takes half an hour off
                if (box.LeftTime == 0 && box.State == BoxOpening) box.State = BoxReady;
                rsp.RetValue = box.LeftTime;
            }
        }
        else
        {
            ItemData coins = Item(10000, 50 + 10 * m_random.Next(6));
            Grant(a, coins);
            rsp.Items.Add(coins);
            rsp.RetValue = Now();
        }
        Send(s, MSGID.ADS_REWARD, rsp, AdsRewardS.Serialize);
    }

    static List<ItemData> ParseRewards(string rewards)
    {
        List<ItemData> items = new List<ItemData>();
        foreach (string entry in (rewards ?? string.Empty).Split(';', '|'))
        {
            string[] pair = entry.Split('_', ',');
            int itemId, count;
            if (pair.Length == 2 && int.TryParse(pair[0], out itemId) && int.TryParse(pair[1], out count)) items.Add(Item(itemId, count));
        }
        return items;
    }

    #endregion

    #region Chests

    static BoxInfo NewBox(int position, int boxId, uint leftTime)
    {
        BoxInfo box = new BoxInfo();
        box.Position = (uint)position;
        box.BoxId = (uint)boxId;
        box.LeftTime = leftTime;
        return box;
    }

    /// <summary>The box at a position with its time left brought to now.</summary>
    static BoxInfo Box(Account a, int position)
    {
        BoxInfo box = a.Boxes[position] ?? (a.Boxes[position] = NewBox(position, 0, 0));
        uint now = Now();
        if (box.LeftTime > 0 && box.Value != 0 && position != 2)
        {
            // Value holds the moment the box is due for timed boxes
            box.LeftTime = box.Value > now ? box.Value - now : 0;
            if (box.LeftTime == 0 && box.State == BoxOpening) box.State = BoxReady;
        }
        return box;
    }

    static void StartTimer(BoxInfo box, uint seconds)
    {
        box.LeftTime = seconds;
        box.Value = Now() + seconds;
    }

    static uint Cd(uint boxId)
    {
        DataBox data = DataBoxManager.Instance.GetDataByBoxId((int)boxId);
        return data != null ? (uint)data.Cd : 3600u;
    }

    void GainLeagueBox(Account a, int boxId)
    {
        for (int p = 3; p <= 5; p++)
        {
            if (Box(a, p).BoxId != 0) continue;
            a.Boxes[p] = NewBox(p, boxId, 0);
            BoxGainResponse gain = new BoxGainResponse();
            gain.GainBox = a.Boxes[p];
            Send(a, MSGID.BOX_GAIN, gain, BoxGainResponse.Serialize);
            return;
        }
    }

    void OpenBox(Session s, uint position)
    {
        Account a = s.Account;
        if (position < 1 || position > 5 || Box(a, (int)position).BoxId == 0)
        {
            Error(s, MSGID.BOX_OPEN, EC.COMMON_NO_ITEM);
            return;
        }
        BoxInfo box = Box(a, (int)position);
        BoxOpenResponse rsp = new BoxOpenResponse();
        rsp.BoxPosition = position;
        rsp.Items = new List<ItemData>();
        if (position == 1)
        {
            if (box.LeftTime > 0) { Error(s, MSGID.BOX_OPEN, EC.COMMON_NO_ITEM); return; }
            rsp.Items = BoxItems(box.BoxId);
            a.Boxes[1] = NewBox(1, BoxFree, 0);
            StartTimer(a.Boxes[1], Cd(BoxFree));
        }
        else if (position == 2)
        {
            if (box.Value < 10) { Error(s, MSGID.BOX_OPEN, EC.COMMON_NO_ITEM); return; }
            rsp.Items = BoxItems(box.BoxId);
            a.Boxes[2] = NewBox(2, BoxWinner, 0);
        }
        else if (box.State == BoxLocked && !Enumerable.Range(3, 3).Any(p => p != position && Box(a, p).State == BoxOpening))
        {
            box.State = BoxOpening; // the one box that unlocks at a time
            StartTimer(box, Cd(box.BoxId));
        }
        else
        {
            uint left = box.State == BoxLocked ? Cd(box.BoxId) : box.LeftTime;
            if (left > 0)
            {
                rsp.CostDiamond = (left / 900 + 1) * 2;
                if (!Pay(s, MSGID.BOX_OPEN, (int)CURRENCYTYPE.DIAMOND, (int)rsp.CostDiamond)) return;
            }
            rsp.Items = BoxItems(box.BoxId);
            a.Boxes[position] = NewBox((int)position, 0, 0);
        }
        foreach (ItemData item in rsp.Items) Grant(a, item);
        rsp.NewBox = a.Boxes[position];
        Send(s, MSGID.BOX_OPEN, rsp, BoxOpenResponse.Serialize);
    }

    List<ItemData> BoxItems(uint boxId)
    {
        int tier = Math.Max(1, (int)boxId - 15000);
        List<ItemData> items = new List<ItemData> { Item(10000, tier * (50 + 10 * m_random.Next(11))) };
        if (tier > 1) items.Add(Item(10001, tier * 2));
        return items;
    }

    #endregion

    #region Missions, achievements, leaderboard

    MissionListResponse Missions(Account a)
    {
        uint now = Now();
        uint day = now / 86400;
        if (a.Missions == null || a.MissionsDay != day)
        {
            List<DataMission> all = DataMissionManager.Instance.DataList.OrderBy(m => m.Index).ToList();
            a.Missions = new List<MissionInfo>();
            for (int i = 0; i < Math.Min(3, all.Count); i++)
            {
                MissionInfo info = new MissionInfo();
                info.MissionId = (uint)all[(int)((day * 3 + (uint)i) % (uint)all.Count)].Id;
                info.State = MissionInProcess;
                if (a.Missions.All(m => m.MissionId != info.MissionId)) a.Missions.Add(info);
            }
            a.MissionsDay = day;
        }
        MissionListResponse rsp = new MissionListResponse();
        rsp.LastRefreshTime = day * 86400;
        rsp.LeftTime = (day + 1) * 86400 - now;
        rsp.DailyReward = Item(10001, 5);
        rsp.Missions = a.Missions;
        return rsp;
    }

    void MissionReward(Session s, MissionReward req)
    {
        Account a = s.Account;
        List<MissionInfo> missions = Missions(a).Missions;
        if (req.MissionId == 0)
        {
            req.Ret = missions.All(m => m.State == MissionCompleted);
            if (req.Ret)
            {
                Grant(a, Missions(a).DailyReward);
                missions.ForEach(m => m.State = 0);
            }
        }
        else
        {
            MissionInfo mission = missions.Find(m => m.MissionId == req.MissionId);
            req.Ret = mission != null && mission.State == MissionWaitComplete;
            if (req.Ret)
            {
                mission.State = MissionCompleted;
                DataMission data = DataMissionManager.Instance.GetDataById((int)req.MissionId);
                if (data != null) ParseRewards(data.Rewards).ForEach(item => Grant(a, item));
            }
        }
        Send(s, MSGID.MISSION_REWARD, req, Elvizo.MissionReward.Serialize);
    }

    void AchievementReward(Session s, AchievementReward req)
    {
        Account a = s.Account;
        List<uint> done = req.Type == 1 ? a.Achievements : a.Points;
        req.Ret = !done.Contains(req.Value);
        if (req.Ret)
        {
            done.Add(req.Value);
            string rewards = null;
            if (req.Type == 1)
            {
                DataAchievement data = DataAchievementManager.Instance.GetDataById((int)req.Value);
                if (data != null) rewards = data.Rewards;
            }
            else
            {
                DataAchievement_reward data = DataAchievement_rewardManager.Instance.DataList.Find(r => r.AchievementPoint == req.Value);
                if (data != null) rewards = data.Rewards;
            }
            ParseRewards(rewards).ForEach(item => Grant(a, item));
        }
        Send(s, MSGID.ACHIEVEMENT_REWARD, req, Elvizo.AchievementReward.Serialize);
    }

    PvpRankListS RankList()
    {
        PvpRankListS rsp = new PvpRankListS();
        rsp.RankList = new List<RankInfo>();
        uint place = 1;
        foreach (Account a in m_accounts.Values.OrderByDescending(x => x.Rank).ThenByDescending(x => x.Score).ThenBy(x => x.Id).Take(50))
        {
            RankInfo info = new RankInfo();
            info.Rank = place++;
            info.Id = a.Id;
            info.Avatar = a.Avatar;
            info.Flag = a.Flag;
            info.ActorName = a.Name;
            info.RankId = a.Rank;
            info.RankScore = a.Score;
            rsp.RankList.Add(info);
        }
        return rsp;
    }

    #endregion
}
