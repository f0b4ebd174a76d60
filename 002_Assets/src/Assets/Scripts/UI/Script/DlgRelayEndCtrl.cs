/*
 * Shows the results screen at the end of a relay game. OnShow sorts the relay members with
 * RelayGameData.SortByCurScore, fills one list row per member up to the list's item count, and
 * spawns a 3D ball model for each of the top three into the podium slots. The blobs array holds
 * those spawned models by podium index, so each refresh can destroy the old model before making a
 * new one. Share-button visibility depends on the shareOpen flag and the channel id. It is set in
 * Init and set again in OnShow, where a league position of 3 or better is also needed. Sharing
 * hides the buttons and the result effect, and OnShareEnd, passed to the share dialog as its
 * callback, restores them.
 */
using System;
using System.Collections.Generic;
using UILib;
using Client.GameMain;
using static GameData;
using Client.UI.UICommon;
using Client.UI;
using Common;
using Elvizo;
using Game;
using UnityEngine;
using UILib.Export;
using UnityEngine.UI;
using Thinksquirrel.Fsg;

namespace Client.UI
{
    public class DlgRelayEnd : DlgBase<DlgRelayEnd, DlgRelayEndBehaviour>
    {
        /// <summary>
        /// Spawned podium models for indexes 0 to 2, one per slot, replaced on each ShowCharacter
        /// call for that slot.
        /// </summary>
        GameObject[] blobs = new GameObject[3];

        public DlgRelayEnd() : base() { }

        public override string fileName { get { return "DlgRelayEnd"; } }


        public override void Init()
        {
            // shareOpen 1 hides the share button except on one channel id, 0 always shows it, and
            // any other value leaves its current visibility.
            if (Assets.Plugins.JSDataSDK.JSData.shareOpen == 1)
            {
                uiBehaviour.m_BtnShare.SetVisible(false);
                if(msyandroidCallback.channelID == "gamegsappch009") {
                    uiBehaviour.m_BtnShare.SetVisible(true);
                }
            }
            else if (Assets.Plugins.JSDataSDK.JSData.shareOpen == 0)
            {
                uiBehaviour.m_BtnShare.SetVisible(true);
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            // Exactly one of the two title sprites is visible, depending on whether the Chinese
            // logo applies.
            uiBehaviour.m_RankTitle.SetVisible(!GameManager.singleton.IsShowChineseLogo());
            uiBehaviour.m_RankTitleChinese.SetVisible(GameManager.singleton.IsShowChineseLogo());
            RefreshRank();
            // The dialog's own AudioSource plays only when the TapIndicator setting is on.
            if (SaveManager.Instance.TapIndicator)
            {
                uiBehaviour.gameObject.GetComponent<UnityEngine.AudioSource>().Play();
            }
            // Repeats the Init check, and on the listed channel it also requires
            // lastLeagueGamePosition <= 3. Because this runs on every show, a later game with a
            // worse position hides the button again.
            if (Assets.Plugins.JSDataSDK.JSData.shareOpen == 1)
            {
                uiBehaviour.m_BtnShare.SetVisible(false);
                if (msyandroidCallback.channelID == "gamegsappch009" && SaveDataManager.singleton.PVPSave.lastLeagueGamePosition <= 3)
                {
                    uiBehaviour.m_BtnShare.SetVisible(true);
                }
            }
            else if (Assets.Plugins.JSDataSDK.JSData.shareOpen == 0)
            {
                uiBehaviour.m_BtnShare.SetVisible(true);
            }
        }

        public override void Reset()
        {
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnNext.RegisterClickEventHandler(OnButtonNextClick);
            uiBehaviour.m_BtnShare.RegisterClickEventHandler(OnButtonShareClick);
        }

        private bool OnButtonNextClick(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            SetVisible(false);
            // Hides this dialog and has DlgRelayMain rebuild its info.
            DlgRelayMain.singleton.InitInfo();
            return true;
        }
        private bool OnButtonShareClick(IXUIObject uiObject)
        {
            // Next and Share stay hidden, and the result effect stays off, until the share dialog
            // calls OnShareEnd.
            uiBehaviour.m_BtnNext.SetVisible(false);
            uiBehaviour.m_BtnShare.SetVisible(false);
            AudioManager.singleton.PlayNetural();
            DlgShare.singleton.Show(SharedGameFunction.leagueGame, OnShareEnd);
            var trans = uiBehaviour.CachedTransform.Find("Top/league_VFX_resultFn");
            if (trans != null)
            {
                trans.gameObject.SetActive(false);
            }
            else
            {
                Debuger.Log(LOGID.Old, "Trans null");
            }
            return true;
        }
   

        private void RefreshRank()
        {
            // Copies the members into a list so they can be sorted. Row index i is the zero-based
            // finishing place after sorting.
            Dictionary<ulong, CombatMember> relayScoreInfo = RelayGameData.singleton.GetRelayMembers();
            List<CombatMember> list = new List<CombatMember>(relayScoreInfo.Values);
            list.Sort(RelayGameData.SortByCurScore);
            // The loop runs over the list widget's rows, not over the members. Rows past the
            // member count are hidden, and members beyond the row count are not shown.
            for (int i = 0; i < uiBehaviour.m_ListRank.Count; i++)
            {
                IXUIListItem item = uiBehaviour.m_ListRank.GetItemByIndex(i);
                if (i < list.Count)
                {
                    item.SetVisible(true);
                    DataCharacter data = DataCharacterManager.Instance.GetDataByRoleId((int)list[i].RoleId);
                    // A missing character entry is logged, and no podium model or podium name is
                    // set for that place. The rest of the row is still filled in.
                    if(data == null){
                        Logger.LogError("Please check the Character.csv " + (int)list[i].RoleId);
                    }
                    else if (i == 0)
                    {
                        ShowCharacter(uiBehaviour.m_RankCharacter01.CachedTransform.Find("3DCamera"), data.CharacterId, i);
                        Debuger.Log(LOGID.Old, "show rank 01" + data.CharacterId);
                        Debuger.Log(LOGID.Old, "ins blob" + blobs[i]);
                        uiBehaviour.m_LabelName01.SetText(list[i].Name);

                    }
                    else if (i == 1)
                    {
                        ShowCharacter(uiBehaviour.m_RankCharacter02.CachedTransform.Find("3DCamera"), data.CharacterId, i);
                        Debuger.Log(LOGID.Old, "show rank 02" + data.CharacterId);
                        Debuger.Log(LOGID.Old, "ins blob" + blobs[i]);
                        uiBehaviour.m_LabelName02.SetText(list[i].Name);

                    }
                    else if (i == 2)
                    {
                        ShowCharacter(uiBehaviour.m_RankCharacter03.CachedTransform.Find("3DCamera"), data.CharacterId, i);
                        Debuger.Log(LOGID.Old, "show rank 03" + data.CharacterId);
                        Debuger.Log(LOGID.Old, "ins blob" + blobs[i]);
                        uiBehaviour.m_LabelName03.SetText(list[i].Name);

                    }
                    IXUISprite boxIcon = item.GetUIObject("BoxIcon") as IXUISprite;
                    if (boxIcon != null)
                    {
                        // Box icons show only on the first three rows.
                        if (i <= 2)
                        {
                            boxIcon.SetVisible(true);
                        }
                        else
                        {
                            boxIcon.SetVisible(false);
                        }
                    }

                    IXUISprite itemSelfBg = item.GetUIObject("ItemSelfBg") as IXUISprite;
                    IXUISprite itemBg = item.GetUIObject("ItemBg") as IXUISprite;
                    if (itemSelfBg != null && itemBg != null)
                    {
                        // The highlighted row is matched on PvpSyncManager.MyID. The name override
                        // further down is matched on AccountDataManager.playerId.
                        if (list[i].Id == PvpSyncManager.singleton.MyID)
                        {
                            itemSelfBg.SetVisible(true);
                            itemBg.SetVisible(false);
                            
                            Dictionary<string, string> _statsToSend = new Dictionary<string, string>();
                            // The rank sent in the analytics events is zero-based, so first place
                            // is sent as "0". The first-end event is sent only while its stats key
                            // is not yet saved.
                            _statsToSend["Current_Rank"] = i.ToString();
                            if (!SaveManager.Instance.IsStatsSaved("tutorial_lg_firstEndRnk"))
                            {
                                GameManager.singleton.ToggleUMengOnceEvent("tutorial_lg_firstEndRnk", _statsToSend);
                            }
                            GameManager.singleton.ToggleUMengEvent("regular_lg_gameRnk",_statsToSend);

                            // Scrolls the list so the player's own row is in view. With i = 5 and
                            // a row preferredHeight of 100, the items root y becomes (5 - 2) * 100
                            // = 300. Places 0 to 2 reset it to zero.
                            if (i > 2)
                            {
                                var impTrans = uiBehaviour.m_ListRank.ItemsRoot as RectTransform;
                                var layout = item.CachedGameObject.GetComponent<LayoutElement>();
                                impTrans.anchoredPosition = new Vector2(impTrans.anchoredPosition.x, (i - 2) * layout.preferredHeight);
                                
                            }
                            else
                            {
                                var impTrans = uiBehaviour.m_ListRank.ItemsRoot as RectTransform;
                                var layout = item.CachedGameObject.GetComponent<LayoutElement>();
                                impTrans.anchoredPosition = Vector2.zero;
                                
                            }

                        }
                        else
                        {
                            itemSelfBg.SetVisible(false);
                            itemBg.SetVisible(true);
                        }
                    }
                    IXUISprite head = item.GetUIObject("SpriteHead/HeadMask/HeadIcon") as IXUISprite;
                    if (head != null)
                    {
                        DataItem dataItem = DataItemManager.Instance.GetDataByItemId((int)list[i].Avatar);
                        // Falls back to item 20000 when the avatar id has no item entry.
                        if (dataItem == null) dataItem = DataItemManager.Instance.GetDataByItemId(20000);
                        Sprite sprite = GameManager.singleton.LoadSprite(dataItem.Icon);
                        head.SetSprite(sprite);
                    }
                    // 这个地方传进来的值是国旗的ID， 获取配置表中id所对的 图片ID
                    IXUISprite national = item.GetUIObject("SpriteHead/NationalFlagIcon") as IXUISprite;
                    DataItem dataItemNational;
                    dataItemNational = DataItemManager.Instance.GetDataByItemId((int)list[i].Flag);
                    if (dataItemNational != null)
                    {
                        Sprite spriteNational = GameManager.singleton.LoadSprite(dataItemNational.Icon);
                        if (null != spriteNational)
                        {
                            national.SetSprite(spriteNational);
                        }
                    }
                    else
                    {
                        // Falls back to item 21029 when the flag id has no item entry. A sprite is
                        // set only when it loads.
                        dataItemNational = DataItemManager.Instance.GetDataByItemId(21029);
                        if (dataItemNational != null)
                        {
                            Sprite spriteNational = GameManager.singleton.LoadSprite(dataItemNational.Icon);
                            if (null != spriteNational)
                            {
                                national.SetSprite(spriteNational);
                            }
                        }
                    }
                    // The flag sprite is filled in but then hidden.
                    national.SetVisible(false);
                    IXUISprite league = item.GetUIObject("SpriteLeague/LeagueIcon") as IXUISprite;
                    if (league != null)
                    {
                        // Icon and stars come from the member's rank entry. The league sprite is
                        // then hidden in the next step.
                        DataPvp_rank rankData = DataPvp_rankManager.Instance.GetDataByRankId((int)list[i].Rank);
                        Sprite sprite = GameManager.singleton.LoadSprite(rankData.Icon);
                        league.SetSprite(sprite);
                        IXUIList ListStars = (item.GetUIObject("SpriteLeague/ListStars") as IXUIList);
                        if (ListStars != null)
                        {
                            InitStars(rankData, ListStars);
                        }
                    }

                    league.SetVisible(false);

                    IXUILabel nameLabel = item.GetUIObject("LabelName") as IXUILabel;
                    if (nameLabel != null)
                    {
                        nameLabel.SetText(list[i].Name);
                        // The local player's row shows the account's current player name instead
                        // of the member's name.
                        if(list[i].Id == AccountDataManager.singleton.playerId){
                            nameLabel.SetText(AccountDataManager.singleton.playerName);
                        }
                    }
                    IXUILabel labelScore = item.GetUIObject("ScoreIcon/LabelScore") as IXUILabel;
                    if (labelScore != null)
                    {
                        labelScore.SetText(list[i].CurScore.ToString());
                    }
                    IXUILabel labelScoreAdd = item.GetUIObject("LabelTierCount") as IXUILabel;
                    if (labelScoreAdd != null)
                    {
                        // Looks up the score change by one-based place (i + 1). Non-negative
                        // values get a "+" prefix, so 0 shows "+0" and -5 shows "-5". With no
                        // entry the label is cleared.
                        DataPvp_rank_score ranklist = DataPvp_rank_scoreManager.Instance.GetDataByRank(i + 1);
                        if (ranklist != null)
                        {
                            if (ranklist.Score >= 0)
                            {
                                labelScoreAdd.SetText("+" + ranklist.Score.ToString());
                            }
                            else
                            {
                                labelScoreAdd.SetText(ranklist.Score.ToString());
                            }
                        }
                        else
                        {
                            labelScoreAdd.SetText(string.Empty);
                        }
                    }

                }
                else
                {
                    item.SetVisible(false);
                }
            }
            // Milestone data is cleared after every refresh of the ranking.
            SaveManager.Instance.ClearMileStone();
        }

        /// <summary>
        /// Shows StarCount - 1 star slots, and within those it fills the first StarIndex. For
        /// example, StarCount 4 and StarIndex 2 show 3 slots with the first 2 filled. A null rank
        /// entry leaves the list as it is.
        /// </summary>
        private void InitStars(DataPvp_rank currentLeague,  IXUIList starList)
        {

            if (currentLeague != null)
            {
                for (int i = 0; i < starList.Count; i++)
                {
                    IXUIListItem item = starList.GetItemByIndex(i);
                    //根据策划要求 显示 starCount - 1的星星数量
                    if (i < currentLeague.StarCount - 1)
                    {
                        item.SetVisible(true);
                        IXUISprite star = item.GetUIObject("SpriteStar0") as IXUISprite;
                        if (star != null)
                        {
                            if (i < currentLeague.StarIndex )
                            {
                                star.SetVisible(true);
                            }
                            else
                            {
                                star.SetVisible(false);
                            }
                        }
                    }
                    else
                    {
                        item.SetVisible(false);
                    }
                }
            }
        }
        /// <summary>
        /// Spawns the ball model for character id under the given podium transform and stores it in
        /// blobs[index], destroying the previous one first. The length check guards only that
        /// destroy step, so callers pass index 0 to 2.
        /// </summary>
        void ShowCharacter(Transform parent, int id, int index)
        {
            if (blobs != null && index < blobs.Length)
                if (null != blobs[index])
                    GameObject.Destroy(blobs[index]);

            Ball ball = PrefabDatabase.Instance.GetBallPrefab(id);
            blobs[index] = GameObject.Instantiate(ball.gameObject, parent) as GameObject;
            // Vector3.back * -1200 is (0, 0, 1200), so the model sits 1200 units in front of the
            // parent along local z, scaled by 200.
            blobs[index].transform.localScale = Vector3.one * 200;
            blobs[index].transform.localPosition = Vector3.back * -1200;
            XUITool.SetLayer(blobs[index], 22);
        }
        /// <summary>
        /// Callback from the share dialog. It undoes what OnButtonShareClick hid.
        /// </summary>
        private  void OnShareEnd(){
            uiBehaviour.m_BtnNext.SetVisible(true);
            uiBehaviour.m_BtnShare.SetVisible(true);
            var trans = uiBehaviour.CachedTransform.Find("Top/league_VFX_resultFn");
            if (trans != null)
            {
                trans.gameObject.SetActive(true);
            }
            else
            {
                Debuger.Log(LOGID.Old, "Trans null");
            }
        }
    }
}
