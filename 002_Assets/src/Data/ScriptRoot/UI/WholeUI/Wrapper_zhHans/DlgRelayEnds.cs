/*
 * Shows the end-of-league-race standings. OnShow picks the title sprite, sorts the shared player
 * list by Position and fills one list row per player with avatar, league icon and stars, name,
 * distance percentage and score change for that place. The first three players also get a 3D
 * model, instantiated under their podium slot with hat and hand equipment. GetEquip writes the
 * equipment into the hatid and handid fields, and ShowCharacter reads them right after, so the two
 * calls must stay paired in that order. Visibility of the Share button depends on JSData.shareOpen
 * and the channel. A Share click hides the buttons and the result effect until DlgShare calls
 * OnShareEnd.
 */
using System;
using System.Collections.Generic;
using Elvizo;
using Assets.Plugins.JSDataSDK;
using Game;
using Client.GameMain;
using Common;
using UILib;
using UnityEngine;
using UnityEngine.UI;
using Client.UI.UICommon;
using Client;
using Client.MiscScene;
using Elvizo.Pd;
using struNetBingGo;
using Game.UI.GameMain;
using Client.GameEvent;
using Pd;
using Client.Common;
using Client.UI;
using Dest;
using Elvizo.Wjdi;



namespace Client.UI
{
    public class DlgRelayEnds : DlgBase<DlgRelayEnds, DlgRelayEndBehaviours>
    {
        /// <summary>
        /// Scratch fields that carry equipment from GetEquip to the ShowCharacter call that follows
        /// it. Every path through GetEquip assigns both, so nothing leaks from one player to the
        /// next.
        /// </summary>
        private HatId hatid;
        private HandId handid;
        /// <summary>
        /// dialog名字
        /// </summary>
        public override string fileName
        {
            // The dialog's resource name, returned for the DlgBase machinery.
            get
            {
                return "DlgRelayEnds";
            }
        }

        /// <summary>
        /// Holds one instantiated podium model per slot, indexed by finishing place 0 to 2. The
        /// array keeps the models across shows so that ShowCharacter can destroy the old model
        /// before creating a new one.
        /// </summary>
        private GameObject[] blobs = new GameObject[3];

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            // With shareOpen 1, Share is hidden except on one channel ID. With 0 it is shown. Any
            // other value leaves the button's visibility as it was.
            if (JSData.shareOpen == 1)
            {
                uiBehaviour.m_BtnShare.SetVisible(false);
                if (msyandroidCallback.channelID == "gamegsappch009")
                {
                    uiBehaviour.m_BtnShare.SetVisible(true);
                }
            }
            else if (JSData.shareOpen == 0)
            {
                uiBehaviour.m_BtnShare.SetVisible(true);
            }
        }
        /// <summary>
        /// dialog显示时的回调
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            // Both calls use the same flag, so exactly one of the two title sprites is visible.
            uiBehaviour.m_RankTitle.SetVisible(!(GameManager.singleton.IsShowChineseLogo()));
            uiBehaviour.m_RankTitleChinese.SetVisible((GameManager.singleton.IsShowChineseLogo()));
            RefreshRank();
            // The dialog's AudioSource only plays when the TapIndicator save flag is set.
            if(SaveManager.Instance.TapIndicator)
            {
                uiBehaviour.CachedGameObject.GetComponent<AudioSource>().Play();

            }

            // Repeats the Init check. On the special channel, Share also requires the last league
            // position to be at most 3, so a player saved at position 5 sees no Share button.
            if (JSData.shareOpen == 1)
            {
                uiBehaviour.m_BtnShare.SetVisible(false);
                if (msyandroidCallback.channelID == "gamegsappch009" && SaveDataManager.singleton.PVPSave.lastLeagueGamePosition<= 3)
                {
                    uiBehaviour.m_BtnShare.SetVisible(true);
                }
            }
            else if (JSData.shareOpen == 0)
            {
                uiBehaviour.m_BtnShare.SetVisible(true);
            }
        }


        /// <summary>
        /// dialog隐藏时的回调
        /// </summary>
        public override void Reset()
        {
            
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        public override void RegisterEvent()
        {
            // Both handlers return true after handling the click.
            uiBehaviour.m_BtnNext.RegisterClickEventHandler(OnButtonNextClick);
            uiBehaviour.m_BtnShare.RegisterClickEventHandler(OnButtonShareClick);
        }

        private bool OnButtonNextClick(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            // Hides the dialog. Models in blobs stay alive until the next ShowCharacter call for
            // the same slot.
            SetVisible(false);

            return true;
        }


        /// <summary>
        /// 点击分享按钮
        /// </summary>
        /// <param name="uiObject"></param>
        /// <returns></returns>
        private bool OnButtonShareClick(IXUIObject uiObject)
        {
         
            // The buttons and the result effect stay hidden while DlgShare is open. OnShareEnd,
            // passed as the completion callback, reverses all three changes.
            uiBehaviour.m_BtnNext.SetVisible(false);
            uiBehaviour.m_BtnShare.SetVisible(false);
            AudioManager.singleton.PlayNetural();
            DlgShare.singleton.Show(SharedGameFunction.leagueGame, OnShareEnd, null);

            Transform trans = uiBehaviour.CachedTransform.Find("Top/league_VFX_resultFn");
            if (trans != null)
                trans.gameObject.SetActive(false);
            else
                Debuger.Log(LOGID.Old, "Trans null");
            return true;
        }


        //Show player UI logic.
        /// <summary>
        /// 刷新排行榜
        /// </summary>
        private void RefreshRank()
        {
            // Clears slot three before the loop so stale content is not shown when fewer than
            // three players exist. The try block covers both a missing 3DCamera child, where Find
            // returns null, and a camera with no children, where GetChild(0) throws.
            uiBehaviour.m_LabelName03.SetText(string.Empty);
            try
            {
                uiBehaviour.m_RankCharacter03.CachedTransform.Find("3DCamera").GetChild(0).gameObject.SetActive(false);
            }
            catch (Exception)
            {
                Debuger.Log(LOGID.Old, "当前没有第三名！");
            }


            // Sorts the list owned by the msyandroidCallback instance in place, by ascending
            // Position, so later readers also see the sorted order. After the sort, index i means
            // finishing place i + 1. List.Sort is not stable, so players with equal Position may
            // come out in any order.
            AbsBehaviour<msyandroidCallback>.Instance.listPlayers.Sort((CombatMember x, CombatMember y) => x.Position.CompareTo(y.Position));
            foreach (var i in AbsBehaviour<msyandroidCallback>.Instance.listPlayers)
            {
                Debuger.Log(LOGID.Old, "排序之后    " + i.CurRange + "最远距离" + i.Id + "角色ID段位" + i.Rank + "dddd");
            }

            // Walks every row of the list widget. Rows past the player count are hidden instead of
            // being removed.
            for (int i = 0; i < uiBehaviour.m_ListRank.Count; ++i)
            {

                IXUIListItem itemListRank = uiBehaviour.m_ListRank.GetItemByIndex(i);
                if (i < AbsBehaviour<msyandroidCallback>.Instance.listPlayers.Count)
                {
                    itemListRank.SetVisible(true);
                    Game.DataCharacter dataChar = Game.DataCharacterManager.Instance.GetDataByRoleId((int)AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].RoleId);
                    // A player without Character.csv data gets no podium model or podium name, but
                    // their list row below is still filled.
                    if (null == dataChar)
                    {
                        Logger.LogError("Please check the Character.csv " + (int)AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].RoleId);
                    }
                    else if (i == 0)
                    {
                        //获取装备数据
                        GetEquip(AbsBehaviour<msyandroidCallback>.Instance.listPlayers, i);
                        // GetEquip has just stored this player's hat and hand in the fields that
                        // ShowCharacter reads on the next line.
                        Debuger.Log(LOGID.Old, "DBG++++++++++++++ Equip: " + this.hatid + " handid " + handid);
                        ShowCharacter(uiBehaviour.m_RankCharacter01.CachedTransform.Find("3DCamera"), dataChar.CharacterId, i, (HatId)this.hatid, this.handid);


                        //show 3d rank
                        Debuger.Log(LOGID.Old, "show rank 01" + dataChar.CharacterId);
                        Debuger.Log(LOGID.Old, "ins blob" + blobs[i]);

                        // Names longer than 15 characters are cut to 15 and given a "......"
                        // suffix, for example a 20-character name becomes 21 characters.
                        uiBehaviour.m_LabelName01.SetText(StringTruncat(AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].Name,15, "......"));
                    }
                    else if (i == 1)
                    {
                        //获取装备数据
                        GetEquip(AbsBehaviour<msyandroidCallback>.Instance.listPlayers, i);
                        Debuger.Log(LOGID.Old, "DBG++++++++++++++ Equip: " + this.hatid + " handid " + handid);
                        ShowCharacter(uiBehaviour.m_RankCharacter02.CachedTransform.Find("3DCamera"), dataChar.CharacterId, i, (HatId)hatid, this.handid);

                        //show 3d rank
                        Debuger.Log(LOGID.Old, "show rank 02" + dataChar.CharacterId);
                        Debuger.Log(LOGID.Old, "ins blob" + blobs[i]);

                        uiBehaviour.m_LabelName02.SetText(StringTruncat(AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].Name,15, "......"));
                    }
                    else if (i == 2)
                    {
                        //获取装备数据
                        GetEquip(AbsBehaviour<msyandroidCallback>.Instance.listPlayers, i);
                        Debuger.Log(LOGID.Old, "DBG++++++++++++++ Equip: " + this.hatid + " handid " + handid);
                        ShowCharacter(uiBehaviour.m_RankCharacter03.CachedTransform.Find("3DCamera"), dataChar.CharacterId, i, (HatId)hatid, this.handid);

                        //show 3d rank
                        Debuger.Log(LOGID.Old, "show rank 03" + dataChar.CharacterId);
                        Debuger.Log(LOGID.Old, "ins blob" + blobs[i]);
                        uiBehaviour.m_LabelName03.SetText(StringTruncat(AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].Name,15,"......"));
                    }
                    // Both branches hide BoxIcon, so it is hidden in every filled row.
                    IXUISprite sprite1 = itemListRank.GetUIObject("BoxIcon") as IXUISprite;
                    if (null != sprite1)
                    {
                        if (i <= 2)
                        {
                            sprite1.SetVisible(false);
                        }
                        else
                        {
                            sprite1.SetVisible(false);
                        }
                    }

                    //比分背景
                    IXUISprite spriteItemBg = itemListRank.GetUIObject("ItemSelfBg") as IXUISprite;
                    //自己
                    IXUISprite spriteItemSelfBg = itemListRank.GetUIObject("ItemBg") as IXUISprite;
                    // Both background sprites must exist. Otherwise no highlight is set, no stats
                    // event is sent and the list is not scrolled.
                    if (null != spriteItemBg && null != spriteItemSelfBg)
                    {
                        // The local player is detected here through PvpSyncManager.MyID. The name
                        // override further down compares against AccountDataManager.playerId
                        // instead.
                        if (AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].Id == PvpSyncManager.singleton.MyID)
                        {
                            spriteItemBg.SetVisible(true);
                            spriteItemSelfBg.SetVisible(false);

                            //统计"当前排名"这个属性的数值：排名
                            Dictionary<string, string> dic = new Dictionary<string, string>();
                            // The recorded rank is zero-based, so the winner reports "0".
                            dic["Current_Rank"] = i.ToString();


                            //tutorial_lg_firstEndRnk	：在联赛新手引导期间，收集第一次结束界面的排名(第一次的数值就是每个联赛免费的那一次)
                            if (!SaveManager.Instance.IsStatsSaved("tutorial_lg_firstEndRnk"))
                            {
                                // The once-only event is sent only while the stat is not yet
                                // marked as saved.
                                GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_firstEndRnk", dic, true);
                            }
                            //regular_lg_gameRnk		：收集联赛结束界面的排序， 不区分段位和星级
                            GameManager.singleton.ToggleUMengEvent("regular_lg_gameRnk", dic, false);

                            // Scrolls the list so the local row stays visible. The root is moved
                            // by (i - 2) rows of this item's preferred height: at i = 5 with a
                            // height of 80 it moves to y = 240. For the top three it is reset to
                            // zero. This assumes every row has the same height.
                            if(i > 2)
					        {
                                RectTransform t = uiBehaviour.m_ListRank.ItemsRoot as RectTransform;

                                LayoutElement le = itemListRank.CachedGameObject.GetComponent<LayoutElement>();
                                t.anchoredPosition = new Vector2(t.anchoredPosition.x, (i - 2) * le.preferredHeight);
                            }else{
                                RectTransform t = uiBehaviour.m_ListRank.ItemsRoot as RectTransform;
                                LayoutElement le = itemListRank.CachedGameObject.GetComponent<LayoutElement>();
                                
                                t.anchoredPosition = Vector2.zero;
                            }

                        }
                        else
                        {
                            spriteItemBg.SetVisible(false);
                            spriteItemSelfBg.SetVisible(true);
                        }
                    }

                    //头像
                    IXUISprite spriteHead = itemListRank.GetUIObject("SpriteHead/HeadMask/HeadIcon") as IXUISprite;
                    if (null != spriteHead)
                    {
                        DataItem dataItem = DataItemManager.Instance.GetDataByItemId((int)AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].Avatar);
                        // Falls back to a fixed item id when the avatar item is unknown.
                        if (null == dataItem) dataItem = DataItemManager.Instance.GetDataByItemId(20000);
                        Sprite valueSprite = GameManager.singleton.LoadSprite(dataItem.Icon);
                        spriteHead.SetSprite(valueSprite);
                    }

                    //国旗
                    IXUISprite spriteFlag = itemListRank.GetUIObject("SpriteHead/NationalFlagIcon") as IXUISprite;
                    DataItem data = DataItemManager.Instance.GetDataByItemId((int)AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].Flag);
                    if (data != null)
                    {
                        Sprite sval = GameManager.singleton.LoadSprite(data.Icon);
                        if (null != sval)
                        {
                            spriteFlag.SetSprite(sval);
                        }
                    }
                    else
                    {
                        data = DataItemManager.Instance.GetDataByItemId(21029);
                        if (data != null)
                        {
                            Sprite sval = GameManager.singleton.LoadSprite(data.Icon);
                            if (null != sval)
                            {
                                spriteFlag.SetSprite(sval);
                            }
                        }
                    }
                    spriteFlag.SetVisible(false);

                    //段位+星
                    IXUISprite spriteLeague = itemListRank.GetUIObject("SpriteLeague/LeagueIcon") as IXUISprite;
                    if (null != spriteLeague)
                    {
                        // Rank data supplies both the league icon and the star layout that
                        // InitStars draws.
                        DataPvp_rank dataLeague = DataPvp_rankManager.Instance.GetDataByRankId((int)AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].Rank);
                        Sprite sval = GameManager.singleton.LoadSprite(dataLeague.Icon);
                        spriteLeague.SetSprite(sval);
                        IXUIList IXUIListStars = itemListRank.GetUIObject("SpriteLeague/ListStars") as IXUIList;
                        if (null != IXUIListStars)
                        {
                            InitStars(dataLeague, IXUIListStars);
                        }
                    }
                    spriteLeague.SetVisible(true);
                    //名字
                    IXUILabel labelName = itemListRank.GetUIObject("LabelName") as IXUILabel;
                    if (null != labelName)
                    {
                        labelName.SetText(StringTruncat(AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].Name, 15, "......"));

                        // For the local account, the locally stored player name replaces the name
                        // carried in the player list.
                        if (AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].Id == AccountDataManager.singleton.playerId)
                        {
                            labelName.SetText(StringTruncat(AccountDataManager.singleton.playerName, 15, "......"));

                        }
                        
                    }
                    //比分步进
                    IXUILabel labelStep = itemListRank.GetUIObject("ScoreIcon/LabelScore") as IXUILabel;
                    if (null != labelStep)
                    {
                        // CurRange is printed as a whole percentage, for example 87 becomes "87%".
                        labelStep.SetText(AbsBehaviour<msyandroidCallback>.Instance.listPlayers[i].CurRange.ToString() + "%");
                    }
                    IXUILabel labelTierCount = itemListRank.GetUIObject("LabelTierCount") as IXUILabel;
                    if (null != labelTierCount)
                    {
                        // The score change is looked up by the one-based place. Non-negative
                        // values get a "+" prefix (0 becomes "+0", 15 becomes "+15"), negative
                        // values keep their sign ("-5"), and a place with no table row shows
                        // nothing.
                        DataPvp_rank_score data2 = DataPvp_rank_scoreManager.Instance.GetDataByRank(i + 1);
                        if (null != data2)
                        {
                            if (data2.Score >= 0)
                            {
                                labelTierCount.SetText("+" + data2.Score.ToString());
                            }
                            else
                            {
                                labelTierCount.SetText(data2.Score.ToString());
                            }
                        }
                        else
                        {
                            labelTierCount.SetText(string.Empty);
                        }
                    }
                }
                else
                {
                    itemListRank.SetVisible(false);
                }
            }
            // The milestone data is cleared only after every row has been filled.
            SaveManager.Instance.ClearMileStone();
        }
        /// <summary>
		/// 对字符串进行截断，最终返回的字符串长度不大于maxLength所指定大小
		/// </summary>
		/// <param name="oldStr"></param>
		/// <param name="maxLength"></param>
		/// <param name="endWith">当被截断了，最后使用些参数拼接到末尾</param>
		/// <returns></returns>
		public static string StringTruncat(string oldStr, int maxLength, string endWith)
        {
            // Null or empty input returns endWith alone, because null concatenates as empty. For
            // null with "......" the result is "......". This check comes before the length check,
            // so maxLength is not validated for empty input.
            if (string.IsNullOrEmpty(oldStr))
            {
                return (oldStr + endWith);
            }

            if (maxLength < 1)
            {
                throw new Exception("返回的字符串长度必须大于[0] ");
            }

            // The suffix is added after the cut, so the result can be up to maxLength plus the
            // length of endWith. With maxLength 15 and "......", a 17-character string becomes 21
            // characters. Strings at or under maxLength come back unchanged, without a suffix.
            if (oldStr.Length > maxLength)
            {
                string newStr = oldStr.Substring(0, maxLength);
                if (string.IsNullOrEmpty(endWith))
                {
                    return newStr;
                }
                return (newStr + endWith);
            }
            return oldStr;
        }
        //获取装备数据
        private void GetEquip(List<CombatMember> listPlayers, int nIndex)
        {
            // The local user's equipment comes from the save of the character in use, not from the
            // list entry.
            if (AbsBehaviour<ServerField>.Instance.currentUser(listPlayers[nIndex].Id))
            {
                GameSaveData.CharacterSave save1 = SaveManager.Instance.GetCharacter(SaveManager.Instance.GetUsedCharacter());
                this.handid = save1.handAccesory.handId;
                this.hatid = save1.hatAccesory.hatId;
                return;
            }
            // An id of 0 means nothing is equipped and maps to None. Non-zero ids are translated
            // through the equipment table's CpEquipmentId and cast to the enum.
            if (listPlayers[nIndex].EquipHand != 0)
            {
                DataEquipment dataEquipment = DataEquipmentManager.Instance.GetDataByEquipmentId((int)listPlayers[nIndex].EquipHand);
                Debuger.Log(LOGID.Old, dataEquipment.CpEquipmentId + "装备CPID");
                this.handid = (HandId)dataEquipment.CpEquipmentId;
            }
            else
            {
                Debuger.Log(LOGID.Old, (int)listPlayers[nIndex].EquipHand + "装备CPID");
                this.handid = HandId.None;
            }
            if (listPlayers[nIndex].EquipHead != 0)
            {
                DataEquipment dataEquipment = DataEquipmentManager.Instance.GetDataByEquipmentId((int)listPlayers[nIndex].EquipHead);
                Debuger.Log(LOGID.Old, dataEquipment.CpEquipmentId + "装备CPID");
                this.hatid = (HatId)dataEquipment.CpEquipmentId;
            }
            else
            {
                Debuger.Log(LOGID.Old, (int)listPlayers[nIndex].EquipHead + "装备CPID");
                this.hatid = HatId.None;
            }
        }

        /// <summary>
        /// 初始化星星
        /// </summary>
        /// <param name="starList"></param>
        private void InitStars(DataPvp_rank currentLeague, IXUIList starList)
        {
            // A null league leaves the star list untouched.
            if (null != currentLeague)
            {
                for (int i = 0; i < starList.Count; ++i)
                {
                    IXUIListItem itemStar = starList.GetItemByIndex(i);
                    // Only StarCount - 1 star slots are shown. A star is filled when its index is
                    // below StarIndex. With StarCount 4 and StarIndex 2, slots 0 to 2 are shown,
                    // slots 0 and 1 are filled and slot 2 is empty.
                    if (i < currentLeague.StarCount - 1)//小星星的数量要减去1
                    {
                        itemStar.SetVisible(true);
                        IXUISprite spriteStar = itemStar.GetUIObject("SpriteStar0") as IXUISprite;
                        if (null != spriteStar)
                        {
                            if (i < currentLeague.StarIndex)
                            {
                                spriteStar.SetVisible(true);
                            }
                            else
                            {
                                spriteStar.SetVisible(false);
                            }
                        }
                    }
                    else
                    {
                        itemStar.SetVisible(false);
                    }
                }
            }
        }
        private void ShowCharacter(Transform parent, int id, int index, HatId hatid, HandId handid)
        {
            // Destroys the model from a previous show in this slot before replacing it.
            if (null != blobs && index < blobs.Length && null != blobs[index])
            {
                GameObject.Destroy(blobs[index]);
            }
            Ball ball = PrefabDatabase.Instance.GetBallPrefab(id);
            blobs[index] = GameObject.Instantiate(ball.gameObject, parent);
            blobs[index].GetComponent<MovableAccessories>().SetEquipOther((CharacterId)id, hatid, handid);
            blobs[index].transform.localScale = Vector3.one * 200;
            // Vector3.back is (0, 0, -1), so the multiplier -1200 places the model at local z =
            // +1200 under the 3DCamera parent.
            blobs[index].transform.localPosition = Vector3.back * (-1200);
            XUITool.SetLayer(blobs[index], 22);
        }

        /// <summary>
        /// Restores both buttons to visible without reapplying the shareOpen or channel rule from
        /// OnShow.
        /// </summary>
        private void OnShareEnd()
        {
            uiBehaviour.m_BtnNext.SetVisible(true);
            uiBehaviour.m_BtnShare.SetVisible(true);

            Transform trans = uiBehaviour.CachedTransform.Find("Top/league_VFX_resultFn");
            if (trans != null)
                trans.gameObject.SetActive(true);
            else
                Debuger.Log(LOGID.Old, "Trans null");
        }


    }

  
}
