/*
 * Drives a customization screen where the player browses hat and hand accessories for the
 * character picked in DlgCharacters, previews them on a rotatable 3D model, equips owned ones and
 * starts purchases for locked ones. OnShow loads the character's saved hat and hand ids, then
 * InitEquipList fills one shared item list for the active tab (currentTag 0 for hats, 1 for
 * hands), always putting an empty entry at list index 0 so that list index i maps to hats[i - 1]
 * or hands[i - 1]. A click on an item runs SelectItem, which updates the selected id and index;
 * InitSelectedEquipInfo then fills the detail panel, and EquipOrTryOn writes the save and respawns
 * the model. Purchase results arrive through GameNetManager.onEquipPurchased, which is subscribed
 * only while the dialog is visible, and CloseWin sends the final outfit, saves, and returns to
 * DlgCharacters after the exit animation.
 */
using UnityEngine;
using System.Collections.Generic;
using Client.UI.UICommon;
using Client.GameMain;
using UILib;
using Game;
using System;

namespace Client.UI
{
    public class DlgCustomize : DlgBase<DlgCustomize, DlgCustomizeBehaviour>
    {
        /// <summary>
        /// Turn speed in degrees per second, applied by Rotate and scaled by Time.deltaTime, so a
        /// held button turns the model 200 * 0.016 ≈ 3.2 degrees in a 16 ms frame.
        /// </summary>
        public float rotationRate = 200f;
        public List<SampleAccessory> hatList = new List<SampleAccessory>();
        public List<SampleAccessory> handList = new List<SampleAccessory>();
        /// <summary>
        /// Equipment records shown in the hat tab, sorted by OrderID. List row i + 1 shows hats[i]
        /// because row 0 is the empty entry, so SelectItem, InitSelectedEquipInfo and
        /// OnPurchasedEquip all depend on that offset of one.
        /// </summary>
        private List<DataEquipment> hats = new List<DataEquipment>();
        /// <summary>
        /// Same layout and offset as hats, for the hand tab.
        /// </summary>
        private List<DataEquipment> hands = new List<DataEquipment>();
        /// <summary>
        /// The pointer down handlers set these flags and the pointer up handlers clear them. Update
        /// polls them every frame, so the model keeps turning while a button is held. If both are
        /// true, the two opposite rotations in one frame cancel out.
        /// </summary>
        bool isPressingRotateRight = false ,isPressingRotateLeft = false;
        /// <summary>
        /// Preview model spawned by ShowSelectedCharacter. It is destroyed and replaced on every
        /// equip or try-on, so Rotate always acts on the latest spawned instance.
        /// </summary>
        GameObject blob;
        /// <summary>
        /// Accessory ids currently highlighted in each tab, where HatId.None and HandId.None stand
        /// for the empty entry. They start from the character's save in OnShow and can differ from
        /// the saved value while an item is only being tried on.
        /// </summary>
        HatId selectedHatId;
        HandId selectedHandId;
        /// <summary>
        /// List rows of the highlighted items, counting the empty entry as row 0. SelectItem reads
        /// the old value to clear its highlight, so each must point at an existing row of its own
        /// tab's list.
        /// </summary>
        public int selectedHatIndex = 0;
        public int selectedHandIndex = 0;
        /// <summary>
        /// Active tab: 0 shows hats and 1 shows hands. Methods that branch on it do nothing for
        /// other values, or return false or 10000.
        /// </summary>
        private int currentTag;
        /// <summary>
        /// Character whose save is edited. It is copied from DlgCharacters.singleton.SelectedCharId
        /// each time the dialog is shown.
        /// </summary>
        CharacterId usedCharacterId;
        /// <summary>
        /// Save record fetched in OnShow. CloseWin reads the hat and hand ids it sends to the
        /// server from this record.
        /// </summary>
        GameSaveData.CharacterSave characterSave;

        //静态引导
        #region 静态引导
        Animator m_UIAnimator;
        /// <summary>
        /// Child effect object under Middle/SpriteCharacter, switched on and off with dialog focus.
        /// </summary>
        GameObject m_Effect;

        #endregion


        /// <summary>
        /// Name of the dialog. It is also the key under which CloseWin is registered with
        /// UIInputController, and the prefix of some log lines.
        /// </summary>
        public override string fileName
        {
            get
            {
                return "DlgCustomize";
            }
        }

        /// <summary>
        /// Caches the Animator that CloseWin plays and the effect that GetFocus and LostFocus
        /// toggle. Both focus methods dereference m_Effect, so they rely on this having run first.
        /// </summary>
        public override void Init()
        {
            Debuger.Log( LOGID.Old ,  "初始化场景");
            //静态引导
            #region 静态引导

            m_UIAnimator = uiBehaviour.GetComponent<Animator>();
            // Transform.Find returns null for a missing path, so reading gameObject here throws if
            // the prefab no longer has this child.
            m_Effect = uiBehaviour.transform.Find("Middle/SpriteCharacter/Effect").gameObject;

            #endregion
        }

        /// <summary>
        /// Shows the character effect while the dialog has focus; LostFocus hides it again.
        /// </summary>
        public override void GetFocus()
        {
            //静态引导
            #region 静态引导
            m_Effect.SetActive(true);

            #endregion
        }

        public override void LostFocus()
        {
            //静态引导
            #region 静态引导
            m_Effect.SetActive(false);
            #endregion
        }

        /// <summary>
        /// Resets the screen to the hat tab each time it opens. It reads the character id and save,
        /// spawns the preview model, restores the saved hat and hand as the selection, builds the
        /// hat list and registers CloseWin as the input listener. The indices are zeroed before
        /// InitEquipList so the list build can overwrite them with the row of the saved item.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            usedCharacterId = DlgCharacters.singleton.SelectedCharId;

            characterSave = SaveManager.Instance.GetCharacter(usedCharacterId);
            ShowSelectedCharacter();
            currentTag = 0;

            selectedHatIndex = 0;
            selectedHandIndex = 0;
            //选项卡
            uiBehaviour.m_SpriteHatTagSelected.SetVisible(true);
            // The active tab's new-item dot moves to x 140 and the inactive one to x 105, each
            // keeping its own y. The tab click handlers repeat the same pair of moves.
            float newTipY = uiBehaviour.m_HatTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition.y;
            uiBehaviour.m_HatTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(140, newTipY);
            uiBehaviour.m_SpriteHandTagSelected.SetVisible(false);
            float y = uiBehaviour.m_HandTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition.y;
            uiBehaviour.m_HandTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, y);
            {
                // This local has the same name as the field and hides it; only the local is read
                // inside this block.
                GameSaveData.CharacterSave characterSave = SaveManager.Instance.GetCharacter(usedCharacterId);
                selectedHatId = characterSave.hatAccesory.hatId;
                selectedHandId = characterSave.handAccesory.handId;
                // Building the list also re-applies the saved selection. RefreshItemState calls
                // InitSelectedEquipInfo for the highlighted row, and that in turn calls
                // EquipOrTryOn.
                InitEquipList(currentTag);

                UIInputController.Instance.AddInputListener(fileName, CloseWin);
                // The return value is ignored. The call runs for its side effects: it sets
                // msyandroidCallback.freeEquip_index and the free-time label for the current
                // selection.
                getEquieIndex();
            }
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// The rotation buttons use pointer down and up instead of click, so rotation lasts exactly
        /// as long as the press. Every other button uses a click handler.
        /// </summary>
        public override void RegisterEvent()
        {
            //注册滚动按钮点击事件
            uiBehaviour.m_BtnLeft.RegisterPointerDownHandler(OnButtonTurnLeftDown);
            uiBehaviour.m_BtnLeft.RegisterPointerUpHandler(OnButtonTurnLeftUp);
            uiBehaviour.m_BtnRight.RegisterPointerDownHandler(OnButtonTurnRightDown);
            uiBehaviour.m_BtnRight.RegisterPointerUpHandler(OnButtonTurnRightUp);

            //注册界面底部按钮点击事件
            uiBehaviour.m_BtnBack.RegisterClickEventHandler(OnButtonBackClick);
            uiBehaviour.m_BtnReset.RegisterClickEventHandler(OnButtonResetClick);

            //注册选项卡按钮点击事件
            uiBehaviour.m_HatTag.RegisterClickEventHandler(OnButtonHatTagClick);
            uiBehaviour.m_HandTag.RegisterClickEventHandler(OnButtonHandTagClick);

            //注册详细信息区按钮点击事件
            uiBehaviour.m_BtnUnlockByAchievement.RegisterClickEventHandler(OnButtonUnlockByAchievementClick);
            uiBehaviour.m_BtnUnlockByChest.RegisterClickEventHandler(OnButtonUnlockByChestClick);
            uiBehaviour.m_BtnUnlockByActivity.RegisterClickEventHandler(OnButtonUnlockByActivityClick);
            uiBehaviour.m_BtnUnlockByCash.RegisterClickEventHandler(OnButtonUnlockByCashClick);
        }

        /// <summary>
        /// OnPurchasedEquip is attached only while the dialog is shown. The unlock buttons hide
        /// this dialog through SetVisible(false), which also detaches it, so purchases finished
        /// elsewhere do not touch this list.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {
                GameNetManager.singleton.onEquipPurchased += OnPurchasedEquip;
            }
            else
            {
                GameNetManager.singleton.onEquipPurchased -= OnPurchasedEquip;
            }
        }

        #region Button Callbacks

        /// <summary>
        /// This handler only plays the click sound and raises the flag; the rotation itself happens
        /// in Update while the flag is set.
        /// </summary>
        private bool OnButtonTurnLeftDown(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            isPressingRotateLeft = true;
            return true;
        }

        private bool OnButtonTurnLeftUp(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            isPressingRotateLeft = false;
            return true;
        }

        private bool OnButtonTurnRightDown(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            isPressingRotateRight = true;
            return true;
        }

        private bool OnButtonTurnRightUp(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            isPressingRotateRight = false;
            return true;
        }

        private bool OnButtonBackClick(IXUIObject uiObject)
        {
            CloseWin();
            return true;
        }

        /// <summary>
        /// The reset button clears both accessories at once, not just the current tab.
        /// </summary>
        private bool OnButtonResetClick(IXUIObject uiObject)
        {
            return ClearEquip();
        }

        /// <summary>
        /// Writes None for both hat and hand to the character's save. SelectItem(0) then moves the
        /// highlight to the empty entry of the current tab and re-runs EquipOrTryOn(null). Finally
        /// both ids and indices are zeroed, so the other tab also opens with its empty entry
        /// highlighted when it is rebuilt.
        /// </summary>
        public bool ClearEquip()
        {
            Debuger.Log( LOGID.Old , usedCharacterId + "角色ID" );
            AudioManager.singleton.PlayNegative();

            SaveManager.Instance.AddAccesoryToCharacter(HatId.None, usedCharacterId);
            SaveManager.Instance.AddAccesoryToCharacter(HandId.None, usedCharacterId);

            // SelectItem reads the old index to remove its highlight, so it has to run before
            // selectedHatIndex and selectedHandIndex are reset to 0.
            SelectItem(0);
            selectedHatId = HatId.None;
            selectedHandId = HandId.None;
            selectedHatIndex = 0;
            selectedHandIndex = 0;
            ShowSelectedCharacter();
            return true;
        }

        /// <summary>
        /// A click on the tab already shown returns at once, so the list is not rebuilt. Clearing
        /// MovableAccessories.handAccesorySelected drops the hand id that EquipOrTryOn stored for a
        /// try-on before the hat list is built.
        /// </summary>
        private bool OnButtonHatTagClick(IXUIObject uiObject)
        {
            if (currentTag == 0)
                return true;

            AudioManager.singleton.PlayNetural();
            MovableAccessories.handAccesorySelected = HandId.None;
            uiBehaviour.m_SpriteHatTagSelected.SetVisible(true);
            float newTipY = uiBehaviour.m_HatTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition.y;
            uiBehaviour.m_HatTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(140, newTipY);

            uiBehaviour.m_SpriteHandTagSelected.SetVisible(false);
            float y = uiBehaviour.m_HandTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition.y;
            uiBehaviour.m_HandTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, y);

            currentTag = 0;
            InitEquipList(currentTag);

            return true;
        }

        /// <summary>
        /// Mirror of the hat tab handler. It clears the hat try-on id stored by EquipOrTryOn, swaps
        /// the tab highlight and dot positions, and rebuilds the list with hands.
        /// </summary>
        private bool OnButtonHandTagClick(IXUIObject uiObject)
        {
            if (currentTag == 1)
                return true;
            AudioManager.singleton.PlayNetural();
            MovableAccessories.hatAccesorySelected = HatId.None;
            uiBehaviour.m_SpriteHatTagSelected.SetVisible(false);
            float newTipY = uiBehaviour.m_HatTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition.y;
            uiBehaviour.m_HatTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, newTipY);

            uiBehaviour.m_SpriteHandTagSelected.SetVisible(true);
            float selectedY = uiBehaviour.m_HandTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition.y;
            uiBehaviour.m_HandTag_NewTip.CachedGameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(140, selectedY);

            currentTag = 1;

            Debuger.Log( LOGID.Old , "切换" );
            InitEquipList(currentTag);

            return true;
        }

        //解锁按钮回调
        private bool OnButtonUnlockByAchievementClick(IXUIObject uiObject)
        {
            // Hides this dialog, which also detaches the purchase handler, then opens the
            // achievement dialog. openFormCP is set only after Show returns.
            SetVisible(false);
            DlgAchievements.singleton.Show(false);
            DlgAchievements.singleton.openFormCP = true;
            return true;
        }

        private bool OnButtonUnlockByChestClick(IXUIObject uiObject)
        {
            SetVisible(false);
            // Opens the shop with 2 as the second Show argument; the activity button below passes
            // 1. Both set openFormCP to false.
            DlgShop.singleton.Show(false, 2);
            DlgShop.singleton.openFormCP = false;
            return true;
        }

        private bool OnButtonUnlockByActivityClick(IXUIObject uiObject)
        {
            SetVisible(false);
            DlgShop.singleton.Show(false, 1);
            DlgShop.singleton.openFormCP = false;
            return true;
        }

        /// <summary>
        /// Buys the selected locked item. It maps the selected hat or hand id to an EquipmentId
        /// through the equipment table for the tab's position (1 for hats, 3 for hands), finds the
        /// shop entry and branches on CostType. A missing record at any step, or an unknown cost
        /// type, returns false without showing any UI.
        /// </summary>
        private bool OnButtonUnlockByCashClick(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();

            int itemId = 0;
            int downEpuipmentId = -1;
            List<DataEquipment> dataList = null;
            if (currentTag == 0)
            {
                dataList = DataEquipmentManager.Instance.GetDataListByPosition(1);
                downEpuipmentId = (int)selectedHatId;
            }
            else
            if (currentTag == 1)
            {
                dataList = DataEquipmentManager.Instance.GetDataListByPosition(3);
                downEpuipmentId = (int)selectedHandId;
            }
            else
            {
                return false;
            }

            if (dataList == null || dataList.Count <= 0 || downEpuipmentId == -1)
            {
                return false;
            }

            // The first record whose CpEquipmentId matches the selected id is used. If none
            // matches, itemId stays 0 and the method gives up below.
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].CpEquipmentId != downEpuipmentId)
                {
                    continue;
                }

                itemId = dataList[i].EquipmentId;
                break;
            }

            if (itemId == 0)
            {
                return false;
            }

            // Shop data is looked up by the EquipmentId found above, not by the accessory id.
            DataShop shopData = DataShopManager.Instance.GetDataByItemId(itemId);
            if(shopData == null)
            {
                return false;
            }

            int itemCost = shopData.CostValue;
            int havingCash = 0;
            // CostType 1 compares against coins and 2 against diamonds. Type 3 sets
            // JSData.type_bye, hands the entry to ShopManager.ShowSuperSDkPurchase and returns
            // false without checking any balance.
            if (shopData.CostType == 1)
            {
                havingCash = SaveManager.Instance.coins;
            }
            else if (shopData.CostType == 2)
            {
                havingCash = SaveManager.Instance.diamonds;
            }
            else if (shopData.CostType == 3)
            {
                Assets.Plugins.JSDataSDK.JSData.type_bye = 5;

                ShopManager.singleton.ShowSuperSDkPurchase(shopData);
                return false;
            }
            else
            {
                return false;
            }

            // Example: a 500-coin item with 320 coins in hand opens DlgMoneyEmergency with type 1
            // and the missing 180. With enough balance, a confirmation dialog is shown with a
            // callback that sends the purchase request; the result comes back through
            // onEquipPurchased.
            if (havingCash < itemCost)
            {
                // money emergency page.
                DlgMoneyEmergency.singleton.ShowUI(shopData.CostType, itemCost - havingCash);
            }
            else
            {
                DlgSecondConfirmInPurchase.singleton.Show(GameManager.singleton.GetUniformString(shopData.ItemName), shopData.CostType, itemCost, delegate ()
                {
                    GameNetManager.singleton.SendPurchase(shopData);
                }, null);
            }
            return true;
        }
        /// <summary>
        /// 选择图标响应方法
        /// </summary>
        /// <param name="uiObject"></param>
        /// <returns></returns>
        private bool OnButtonSelectItemClick(IXUIObject uiObject)
        {
            // The clicked object is the SpriteEquip button inside a list row, so its parent holds
            // the XUIListItem whose Index is the row (0 is the empty entry).
            IXUIListItem item = uiObject.CachedTransform.parent.GetComponent<XUIListItem>();
            if (item != null)
            { 
                //选中图标，并且显示装备详细信息
                Logger.LogError(item.Index);
                SelectItem(item.Index, true);
            }
            // The stored free-time text is cleared before getEquieIndex recomputes it for the new
            // selection. A result of 0 means no equipment record matches the selection, and
            // getTime is then called with 0.
            msyandroidCallback.Instance.freeTime = string.Empty;
            Debuger.Log( LOGID.Old , "装备索引" + getEquieIndex() + "存储的ID信息" + msyandroidCallback.freeEquip_index);
            if (getEquieIndex() == 0)
            {
                Custmoize.Instance.getTime((uint)getEquieIndex());
                return true;
            }

            return true;
        }

        /// <summary>
        /// Turns the current selection into a number. As side effects it stores an id in
        /// msyandroidCallback.freeEquip_index and updates the free-time label. It returns 10000 for
        /// an unknown tab or a tab with no equipment data, 0 when no record matches the selected
        /// id, the EquipmentId when there is no shop entry, and otherwise the shop entry's
        /// ItemIndex. Callers in this class only log the result, ignore it, or compare it with 0.
        /// </summary>
        public int getEquieIndex()
        {
            int itemId = 0;
            int downEpuipmentId = -1;
            List<DataEquipment> dataList = null;
            if (currentTag == 0)
            {
                dataList = DataEquipmentManager.Instance.GetDataListByPosition(1);
                downEpuipmentId = (int)selectedHatId;
            }
            else
            if (currentTag == 1)
            {
                dataList = DataEquipmentManager.Instance.GetDataListByPosition(3);
                downEpuipmentId = (int)selectedHandId;
            }
            else
            {
                return 10000;
            }

            if (dataList == null || dataList.Count <= 0 || downEpuipmentId == -1)
            {
                return 10000;
            }

            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].CpEquipmentId != downEpuipmentId)
                {
                    continue;
                }

                itemId = dataList[i].EquipmentId;
                break;
            }

            // No record matches the selected id. freeEquip_index gets a fixed value for tab 0 or
            // tab 1 and is left unchanged for any other tab, and 0 is returned.
            if (itemId == 0)
            {
                if (currentTag == 0)
                {
                    msyandroidCallback.freeEquip_index = 12066666u;
                } else
                if (currentTag == 1)
                {
                    msyandroidCallback.freeEquip_index = 14066666u;
                }
                return 0;
            }

            // Without a shop entry, the raw EquipmentId is both stored and returned, and getTime
            // and the label update are skipped.
            DataShop shopData = DataShopManager.Instance.GetDataByItemId(itemId);
            if (shopData == null)
            {
                msyandroidCallback.freeEquip_index = (uint)itemId;
                return itemId;
            }
            Debuger.Log( LOGID.Old , shopData.ItemName + "装备名称" + shopData.ItemId + "装备ID" );

            // Stores the shop ItemId and calls getTime with it. The free-time text is then shown
            // only when Custmoize.Instance.equieDel is not true, the same rule Update applies
            // every frame.
            msyandroidCallback.freeEquip_index = (uint)shopData.ItemId;
            Custmoize.Instance.getTime((uint)shopData.ItemId);
            if (Custmoize.Instance.equieDel == true)
            {
                uiBehaviour.m_FreeTime.SetVisible(false);
                uiBehaviour.m_FreeTime.SetText(string.Empty);
            }
            else
            {
                uiBehaviour.m_FreeTime.SetVisible(true);
                uiBehaviour.m_FreeTime.SetText(msyandroidCallback.Instance.freeTime);
            }
            return shopData.ItemIndex;
        }
        #endregion

        #region InternalFunction

        /// <summary>
        /// Turns the preview model about the world Y axis by rotationRate degrees per second:
        /// positive for right, negative for left.
        /// </summary>
        public void Rotate(bool right)
        {
            blob.transform.Rotate(0, right ? 1 * rotationRate * Time.deltaTime : -1 * rotationRate * Time.deltaTime, 0, Space.World);

        }

        /// <summary>
        /// Runs every frame in this order. refreshTiem is called first, then held rotation buttons
        /// turn the model, then the free-time label is synced from equieDel and
        /// msyandroidCallback.Instance.freeTime. Text written to freeTime elsewhere therefore shows
        /// up within one frame.
        /// </summary>
        public override void Update()
        {
            base.Update();
            Custmoize.Instance.refreshTiem();
            if (isPressingRotateRight)
            {
                Rotate(true);
            }
            if (isPressingRotateLeft)
            {
                Rotate(false);
            }
            if (Custmoize.Instance.equieDel == true)
            {
                uiBehaviour.m_FreeTime.SetVisible(false);
                uiBehaviour.m_FreeTime.SetText(string.Empty);
            }
            else
            {
                uiBehaviour.m_FreeTime.SetVisible(true);
                uiBehaviour.m_FreeTime.SetText(msyandroidCallback.Instance.freeTime);
            }
        }

        /// <summary>
        /// Rebuilds the shared item list for one tab. It lists only accessories in
        /// AccesoriesDatabase that also have an equipment record at the tab's position (1 for hats,
        /// 3 for hands), sorted by OrderID and placed after an empty entry at row 0. Each row's
        /// locked state, new dot and highlight are set here. selectedHatIndex or selectedHandIndex
        /// moves to the row of the selected id; if that id is not in the list, the old index stays.
        /// Any tag other than 0 builds the hand list.
        /// </summary>
        public void InitEquipList(int tag)
        {
            // The free-time text and both expiry lists are reset and rebuilt for the tab being
            // shown. The list UI is cleared so the empty entry added next becomes row 0, which the
            // index offset in SelectItem depends on.
            msyandroidCallback.Instance.freeTime = string.Empty;
            msyandroidCallback.expire_Equip_index_Hand.Clear();
            msyandroidCallback.expire_Equip_index_Hat.Clear();
            uiBehaviour.m_ItemsList.Clear();


            if (tag == 0)
            {
                hats.Clear();
                foreach (AccesoriesDatabase.HatAccesoryPrefabEntry entry in AccesoriesDatabase.Instance.hatAccesoryEntries)
                {
                    DataEquipment hatInfo = null;
                    // Takes the first record at position 1 for this accessory id. Ids with no such
                    // record are left out of the list entirely.
                    List<DataEquipment> tempDataList = DataEquipmentManager.Instance.GetDataListByCpEquipmentId((int)entry.id);
                    for (int i = 0; i < tempDataList.Count; i++)
                    {
                        if (tempDataList[i].Position == 1)
                        {
                            hatInfo = tempDataList[i];
                            break;
                        }
                    }
                    if (hatInfo != null)
                    {
                        hats.Add(hatInfo);
                    }
                }
                // Sorting happens before any row is added, so row order follows hats order and the
                // offset of one holds. List.Sort is not stable, so entries with equal OrderID may
                // appear in any order.
                hats.Sort(ItemSort);
                {
                    //空图标
                    IXUIListItem item = uiBehaviour.m_ItemsList.AddListItem();
                    // The empty entry counts as unlocked and is highlighted when no hat is
                    // selected. When highlighted, RefreshItemState also runs EquipOrTryOn(null),
                    // which writes HatId.None to the save.
                    RefreshItemState(item, null, true, selectedHatId == HatId.None);
                    {
                        IXUISprite Sprite_NewTip = (item.GetUIObject("NewTip") as IXUISprite);
                        Sprite_NewTip.SetVisible(false);
                        foreach (DataEquipment hatInfo in hats)
                        {
                            item = uiBehaviour.m_ItemsList.AddListItem();
                            if (hatInfo != null)
                            {
                                // For display, ownership from the save can be overridden. getTime
                                // is called first with the EquipmentId, and skipped when that id
                                // is 0. An owned item with a nonzero remainingTime while
                                // coinCountDownTick_Fail is 0 is then shown as locked and recorded
                                // in expire_Equip_index_Hat.
                                bool unlocked = SaveManager.Instance.HasOwnedAccesory((HatId)hatInfo.CpEquipmentId);
                                Debuger.Log(LOGID.Old, Custmoize.Instance.remainingTime((uint)hatInfo.CpEquipmentId) + "到账时间" + usedCharacterId);
                                if (hatInfo.EquipmentId != 0)
                                {
                                    Custmoize.Instance.getTime((uint)hatInfo.EquipmentId);
                                }
                                if (unlocked && Custmoize.Instance.remainingTime((uint)hatInfo.EquipmentId) != 0 && Custmoize.Instance.coinCountDownTick_Fail == 0)
                                {
                                    msyandroidCallback.expire_Equip_index_Hat.Add((HatId)hatInfo.CpEquipmentId);
                                    unlocked = false;
                                }
                                //选择完成之后关闭新图标提示
                                IXUISprite itemNewTip = (item.GetUIObject("NewTip") as IXUISprite);
                                // The new dot shows only on items that are unlocked and still
                                // flagged as new, so a locked item never shows it.
                                if (!unlocked || (!SaveManager.Instance.IsNewHat((HatId)hatInfo.CpEquipmentId)))
                                {
                                    itemNewTip.SetVisible(false);
                                }
                                else
                                {
                                    itemNewTip.SetVisible(true);
                                }

                                bool isSelected = false;
                                // Records the row of the saved or selected hat. RefreshItemState
                                // then highlights that row and fills the detail panel for it.
                                if ((int)selectedHatId == hatInfo.CpEquipmentId)
                                {
                                    isSelected = true;
                                    selectedHatIndex = item.Index;
                                }

                                RefreshItemState(item, hatInfo, unlocked, isSelected);
                            }
                        }
                        // Cleared after all rows are built, so Update shows an empty free-time
                        // text until a selection sets one.
                        msyandroidCallback.Instance.freeTime = string.Empty;
                    }
                }
            }
            else
            {
                // Same steps as the hat branch, using position 3, HandId, IsNewHand and
                // expire_Equip_index_Hand.
                hands.Clear();
                foreach (AccesoriesDatabase.HandAccesoryPrefabEntry entry in AccesoriesDatabase.Instance.handAccesoryEntries)
                {
                    DataEquipment handInfo = null;
                    List<DataEquipment> tempDataList = DataEquipmentManager.Instance.GetDataListByCpEquipmentId((int)entry.id);
                    for (int i = 0; i < tempDataList.Count; i++)
                    {
                        if (tempDataList[i].Position == 3)
                        {
                            handInfo = tempDataList[i];
                            break;
                        }
                    }
                    if (handInfo != null)
                    {
                        hands.Add(handInfo);

                    }
                }
                hands.Sort(ItemSort);
                {
                //空图标
                    IXUIListItem item = uiBehaviour.m_ItemsList.AddListItem();
                    // Like the hat branch, highlighting the empty entry here writes HandId.None to
                    // the save through EquipOrTryOn.
                    RefreshItemState(item, null, true, selectedHandId == HandId.None);
                {
                        IXUISprite Sprite_NewTip = (item.GetUIObject("NewTip") as IXUISprite);
                        Sprite_NewTip.SetVisible(false);
                        foreach (DataEquipment handInfo in hands)
                        {
                            item = uiBehaviour.m_ItemsList.AddListItem();
                            if (handInfo != null)
                            {
                                bool unlocked = SaveManager.Instance.HasOwnedAccesory((HandId)handInfo.CpEquipmentId);
                                if (handInfo.EquipmentId != 0)
                                {
                                    Custmoize.Instance.getTime((uint)handInfo.EquipmentId);
                                }
                                if (unlocked && Custmoize.Instance.remainingTime((uint)handInfo.EquipmentId) != 0 && Custmoize.Instance.coinCountDownTick_Fail == 0)
                                {
                                    msyandroidCallback.expire_Equip_index_Hand.Add((HandId)handInfo.CpEquipmentId);
                                    unlocked = false;
                                }
                                //选择完成之后关闭新图标提示
                                IXUISprite itemNewTip = (item.GetUIObject("NewTip") as IXUISprite);
                                if (!unlocked || (!SaveManager.Instance.IsNewHand((HandId)handInfo.CpEquipmentId)))
                                {
                                    itemNewTip.SetVisible(false);
                                }
                                else
                                {
                                    itemNewTip.SetVisible(true);
                                }
                                bool isSelected = false;
                                if ((int)selectedHandId == handInfo.CpEquipmentId)
                                {
                                    isSelected = true;
                                    selectedHandIndex = item.Index;
                                }

                                RefreshItemState(item, handInfo, unlocked, isSelected);
                            }
                        }
                        msyandroidCallback.Instance.freeTime = string.Empty;
                    }
                }
            }
            // Both tab dots are refreshed whichever tab was built, because the save can report new
            // items for the hidden tab too.
            CheckHatTagNewTip();
            CheckHandTagNewTip();
        }

        /// <summary>
        /// Sorts ascending by OrderID: -1 puts left first, 1 puts it later, and 0 means equal.
        /// </summary>
        private int ItemSort(DataEquipment leftItem, DataEquipment rightItem)
        {
            if (leftItem.OrderID < rightItem.OrderID )
            {
                return -1;
            }
            if (leftItem.OrderID > rightItem.OrderID )
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Weights locked items after owned ones: 1000 if locked, plus Quality. A locked item of
        /// quality 2 weighs 1002 and an owned one weighs 2. Items at a position other than 1 or 3
        /// count as locked.
        /// </summary>
        private int GetItemWeight(DataEquipment item)
        {
            bool isUnlocked = false;
            if (item.Position == 1)
            {
                isUnlocked = SaveManager.Instance.HasOwnedAccesory((HatId)item.CpEquipmentId);
            }
            else if (item.Position == 3)
            {
                isUnlocked = SaveManager.Instance.HasOwnedAccesory((HandId)item.CpEquipmentId);
            }

            int weight = !isUnlocked ? 1000 : 0;

            weight += item.Quality;
            return weight;
        }

        /// <summary>
        /// Fills one list row. A null equip draws the empty entry with no lock marks; otherwise the
        /// row gets the icon, quality label, lock overlay and skill icon. The click handler is
        /// registered again on every call, including refreshes after a purchase. When isSelected is
        /// true, the method also calls InitSelectedEquipInfo, which fills the detail panel and
        /// equips or tries on the item.
        /// </summary>
        private void RefreshItemState(IXUIListItem listItem, DataEquipment equip, bool isUnlocked, bool isSelected)
        {
            IXUISprite Sprite_None = (listItem.GetUIObject("SpriteEquip/SpriteNone") as IXUISprite);
            IXUILabel Label_Quality = (listItem.GetUIObject("SpriteEquip/LabelEquipQuality") as IXUILabel);
            IXUISprite Sprite_Selected = (listItem.GetUIObject("SpriteEquip/SpriteSelected") as IXUISprite);
            IXUISprite Sprite_Icon = (listItem.GetUIObject("SpriteEquip/SpriteEquipIcon") as IXUISprite);
            IXUISprite Sprite_Skill = (listItem.GetUIObject("SpriteEquip/SpriteEquipSkillIcon") as IXUISprite);
            IXUISprite Sprite_UnlockTag = (listItem.GetUIObject("SpriteEquip/SpriteLock") as IXUISprite);
            IXUISprite Sprite_LockedBG = (listItem.GetUIObject("SpriteEquip/SpriteLockedBG") as IXUISprite);
            IXUISprite Sprite_UnLockedBG = (listItem.GetUIObject("SpriteEquip/SpriteunLockedBG") as IXUISprite);
            IXUIButton Button_SelectEquip = (listItem.GetUIObject("SpriteEquip") as IXUIButton);
            Button_SelectEquip.RegisterClickEventHandler(OnButtonSelectItemClick);
            if (equip != null)
            {
                Sprite_None.SetVisible(false);
                Sprite_Selected.SetVisible(isSelected);
                Sprite newSprite = GameManager.singleton.LoadSprite(equip.Icon);
                Sprite_Icon.SetSprite(newSprite);
                Sprite_Icon.SetVisible(true);

                Label_Quality.SetVisible(true);
                InitItemQuality(equip.Quality, Label_Quality);

                Sprite_UnlockTag.SetVisible(!isUnlocked);
                Sprite_LockedBG.SetVisible(!isUnlocked);
                Sprite_UnLockedBG.SetVisible(isUnlocked);
                
                string skillIcon = GameManager.singleton.GetSkillIconString(equip.SpellId);
                if (!string.IsNullOrEmpty(skillIcon))
                {
                    Sprite newSprite2 = GameManager.singleton.LoadSprite(skillIcon);
                    Sprite_Skill.SetSprite(newSprite2);
                    Sprite_Skill.SetVisible(true);
                }
                else
                {
                    Sprite_Skill.SetVisible(false);
                }
            }
            else
            {
                Sprite_None.SetVisible(true);
                Label_Quality.SetVisible(false);
                Sprite_Selected.SetVisible(isSelected);
                Sprite_Icon.SetVisible(false);
                Sprite_Skill.SetVisible(false);
                Sprite_UnlockTag.SetVisible(false);
                Sprite_LockedBG.SetVisible(false);
                Sprite_UnLockedBG.SetVisible(true);
            }

            // InitSelectedEquipInfo reads the item through selectedHatIndex or selectedHandIndex,
            // not through this index. That field must already equal this row, as it does when
            // InitEquipList or OnPurchasedEquip passes isSelected.
            if (isSelected)
            {
                InitSelectedEquipInfo(listItem.Index);
            }
        }

        /// <summary>
        /// Sets colour and localized text for the three known qualities. Any other value leaves the
        /// label as it was.
        /// </summary>
        private void InitItemQuality(int quality, IXUILabel label)
        {
            switch ((EQuality)quality)
            {
                case EQuality.eCommon:
                    {
                        label.Color = DlgCharacters.green;
                        label.SetText(GameManager.singleton.GetUniformString("Quality_Common"));
                        break;
                    }
                case EQuality.eRare:
                    {
                        label.Color = DlgCharacters.blue;
                        label.SetText(GameManager.singleton.GetUniformString("Quality_Rare"));
                        break;
                    }
                case EQuality.eLegendary:
                    {
                        label.Color = DlgCharacters.purple;
                        label.SetText(GameManager.singleton.GetUniformString("Quality_Legendary"));
                        break;
                    }
            }
        }

        /// <summary>
        /// Destroys the old preview model and spawns a fresh CharacterId.Blob model under the
        /// 3DCamera child. With isForSelectionOnly, the new model's MovableAccessories component is
        /// flagged for a customization-selection spawn; EquipOrTryOn asks for this on try-ons.
        /// </summary>
        public void ShowSelectedCharacter(bool isForSelectionOnly = false)
        {
            if (null != blob)
            {
                GameObject.Destroy(blob);
                blob = null;
            }

            blob = PublicMethods.singleton.ShowCharacter(uiBehaviour.m_CurCharacter.CachedTransform.Find("3DCamera"), 1f, null, true, CharacterId.Blob);
            if (isForSelectionOnly)
                blob.GetComponent<MovableAccessories>().isSpawnNeededForCharCustomizationSelection = true;
        }

        /// <summary>
        /// Applies a choice for the current tab, and every path respawns the model. Null clears the
        /// slot in the save. A try-on also clears the saved slot, but puts the id in the static
        /// MovableAccessories field and spawns the model in selection mode. A real equip writes the
        /// id to the save. A tab other than 0 or 1 does nothing.
        /// </summary>
        private void EquipOrTryOn(DataEquipment equipInfo, bool tryOn)
        {
            if (currentTag == 0)
            {
                if (equipInfo == null)
                {
                    SaveManager.Instance.AddAccesoryToCharacter(HatId.None, usedCharacterId);
                    ShowSelectedCharacter();
                }
                else
                {
                    if (tryOn)
                    {
                        SaveManager.Instance.AddAccesoryToCharacter(HatId.None, usedCharacterId);

                        MovableAccessories.hatAccesorySelected = (HatId)equipInfo.CpEquipmentId;
                        ShowSelectedCharacter(true);
                    }
                    else
                    {
                        SaveManager.Instance.AddAccesoryToCharacter((HatId)equipInfo.CpEquipmentId, usedCharacterId);
                        ShowSelectedCharacter();
                    }
                }
            }
            else if (currentTag == 1)
            {

                if (equipInfo == null)
                {
                    SaveManager.Instance.AddAccesoryToCharacter(HandId.None, usedCharacterId);
                    ShowSelectedCharacter();
                }
                else
                {
                    if (tryOn)
                    {
                        SaveManager.Instance.AddAccesoryToCharacter(HandId.None, usedCharacterId);

                        MovableAccessories.handAccesorySelected = (HandId)equipInfo.CpEquipmentId;
                        ShowSelectedCharacter(true);
                    }
                    else
                    {
                        SaveManager.Instance.AddAccesoryToCharacter((HandId)equipInfo.CpEquipmentId, usedCharacterId);
                        ShowSelectedCharacter();
                    }
                }
            }
        }
        #region 新增小蓝点提示
        /// <summary>
        /// Shows the hat tab dot when the save reports any new hat, and hides it otherwise.
        /// </summary>
        private void CheckHatTagNewTip()
        {
            Debuger.Log( LOGID.Old , "CheckHatTagNewTip" + SaveManager.Instance.HasNewHat());
            if (!SaveManager.Instance.HasNewHat())
            {   //关闭提示
                uiBehaviour.m_HatTag_NewTip.SetVisible(false);
            }
            else
            {
                //开启提示
                uiBehaviour.m_HatTag_NewTip.SetVisible(true);
            }
          
        }

        /// <summary>
        /// Same check for hands. It also recomputes getEquieIndex, which updates freeEquip_index
        /// and the free-time label, and empties freeTime when no equipment record matches the
        /// selection.
        /// </summary>
        private void CheckHandTagNewTip()
        {
            Debuger.Log( LOGID.Old , "CheckHandTagNewTip" + SaveManager.Instance.HasNewHand());
            if (!SaveManager.Instance.HasNewHand())
            {   //关闭提示
                uiBehaviour.m_HandTag_NewTip.SetVisible(false);
            }
            else
            {
                //开启提示
                uiBehaviour.m_HandTag_NewTip.SetVisible(true);
            }
            Debuger.Log(LOGID.Old, "装备索引" + getEquieIndex());
            if (getEquieIndex() == 0)
            {
                msyandroidCallback.Instance.freeTime = string.Empty;
            }
        }
        #endregion
        #endregion

        #region Select/Wear-Equip
        /// <summary>
        /// 玩家装备图标选择
        /// </summary>
        /// <param name="index">装备索引</param>
        /// <param name="needAudio">是否播放音效</param>
        public void SelectItem(int index, bool needAudio = false)
        {
            // Moves the highlight in the current tab to index, where 0 means no accessory. Any
            // other index picks hats[index - 1] or hands[index - 1]; for example, index 3 picks
            // hats[2]. The method clears that item's new flag, refreshes the tab dot, plays a
            // positive sound for an owned item and a negative one otherwise, then fills the
            // details and equips or tries on the item.
            int preIndex = 0;
            if (currentTag == 0)
            {
                preIndex = selectedHatIndex;
            }
            else if (currentTag == 1)
            {
                preIndex = selectedHandIndex;
            }

            Debuger.Log(LOGID.Old, fileName + "->SelectItem() preIndex is " + preIndex);
            // The previous index is read before the field is overwritten, so the old row's
            // highlight can be removed.
            IXUIListItem itemPrev = uiBehaviour.m_ItemsList.GetItemByIndex(preIndex);
            IXUISprite item1 = (itemPrev.GetUIObject("SpriteEquip/SpriteSelected") as IXUISprite);
            item1.SetVisible(false);

            if (currentTag == 0)
            {
                selectedHatIndex = index;
                if (index == 0)
                {
                    selectedHatId = HatId.None;
                    if (needAudio) AudioManager.singleton.PlayNegative();
                }
                else
                {
                    selectedHatId = (HatId)hats[selectedHatIndex - 1].CpEquipmentId; // because we have a dummy item at the start of the hats list
                    Debuger.Log( LOGID.Old , "cancel tip hat" );
                    SaveManager.Instance.UnNewHat(selectedHatId);
                    CheckHatTagNewTip();
                    if (needAudio)
                    {
                        if (SaveManager.Instance.HasOwnedAccesory(selectedHatId)) AudioManager.singleton.PlayPositive();
                        else AudioManager.singleton.PlayNegative();
                    }
                }
            }
            else if (currentTag == 1)
            {
                selectedHandIndex = index;
                if (index == 0)
                {
                    selectedHandId = HandId.None;
                    if(needAudio) AudioManager.singleton.PlayNegative();
                }
                else
                {
                    selectedHandId = (HandId)hands[selectedHandIndex - 1].CpEquipmentId; // because we have a dummy item at the start of the hands list
                    Debuger.Log( LOGID.Old , "cancel tip hat" );
                    //选择完成之后关闭新图标提示
                    SaveManager.Instance.UnNewHand(selectedHandId);
                    CheckHandTagNewTip();
                    if (needAudio)
                    {
                        if (SaveManager.Instance.HasOwnedAccesory(selectedHandId)) AudioManager.singleton.PlayPositive();
                        else AudioManager.singleton.PlayNegative();
                    }
                }
            }

            // The chosen row's new dot is hidden directly here, because the list is not rebuilt
            // after UnNewHat or UnNewHand.
            IXUIListItem itemAfter = uiBehaviour.m_ItemsList.GetItemByIndex(index);
            IXUISprite itemNewTip = (itemAfter.GetUIObject("NewTip") as IXUISprite);
            itemNewTip.SetVisible(false);
            IXUISprite item2 = (itemAfter.GetUIObject("SpriteEquip/SpriteSelected") as IXUISprite);
            item2.SetVisible(true);
           
            uiBehaviour.m_FreeTime.SetText(string.Empty);
            InitSelectedEquipInfo(index);
        }

        /// <summary>
        /// Fills the details for the highlighted row and applies it. Row 0 clears the slot. Other
        /// rows read the item through selectedHatIndex or selectedHandIndex, which must already
        /// equal index. An owned item counts as locked when remainingTime is nonzero and
        /// coinCountDownTick_Fail is 0. When coinCountDownTick_Fail is positive, the saved
        /// ownership is used unchanged. Locked items are then tried on and unlocked ones equipped.
        /// </summary>
        private void InitSelectedEquipInfo(int index)
        {
            if (index == 0)
            {
                InitSelectedInfo(null, true);
                EquipOrTryOn(null, false);
            }
            else if (currentTag == 0)
            {
                DataEquipment hatInfo = hats[selectedHatIndex - 1]; // because we have a dummy item at the start of the hats list
                bool unlocked = SaveManager.Instance.HasOwnedAccesory((HatId)hatInfo.CpEquipmentId);
                Custmoize.Instance.getTime((uint)hatInfo.EquipmentId);
                Debuger.Log( LOGID.Old , unlocked + "装备状态");
                if (unlocked && Custmoize.Instance.remainingTime((uint)hatInfo.EquipmentId) != 0 && Custmoize.Instance.coinCountDownTick_Fail == 0)
                {
                        unlocked = false;
                }else if(Custmoize.Instance.coinCountDownTick_Fail > 0)
                {
                    if(unlocked)
                    {
                        unlocked = true;
                    }
                }
                InitSelectedInfo(hatInfo, unlocked);
                EquipOrTryOn(hatInfo, !unlocked);

            }
            else if (currentTag == 1)
            {
                DataEquipment handInfo = hands[selectedHandIndex - 1]; // because we have a dummy item at the start of the hands list
                bool unlocked = SaveManager.Instance.HasOwnedAccesory((HandId)handInfo.CpEquipmentId);
                Custmoize.Instance.getTime((uint)handInfo.EquipmentId);
                Debuger.Log( LOGID.Old , unlocked + "装备状态");
                if (unlocked && Custmoize.Instance.remainingTime((uint)handInfo.EquipmentId) != 0 && Custmoize.Instance.coinCountDownTick_Fail == 0)
                {
                        unlocked = false;
                }else if (Custmoize.Instance.coinCountDownTick_Fail > 0)
                {
                    if (unlocked)
                    {
                        unlocked = true;
                    }
                }

                InitSelectedInfo(handInfo, unlocked);
                EquipOrTryOn(handInfo, !unlocked);
            }
        }

        /// <summary>
        /// Fills the detail panel. With no item, it shows the localized none name and hides the
        /// skill, unlock routes and save tip. With an item, it shows the name and skill, or the
        /// no-skill tip when SpellId is 0. It then hides every unlock route and price, and for a
        /// locked item shows the lock, the save tip and the route picked by Source.
        /// </summary>
        private void InitSelectedInfo(DataEquipment equipInfo, bool isUnlocked)
        {
            if (equipInfo == null)
            {
                uiBehaviour.m_LabelEquipName.SetText(GameManager.singleton.GetUniformString("text_acc_noneCustu"));
                uiBehaviour.m_LabelNoSkillTip.SetVisible(true);
                uiBehaviour.m_SpriteSkill.SetVisible(false);
                uiBehaviour.m_SpriteUnlockAchievement.SetVisible(false);
                uiBehaviour.m_SpriteUnlockCash.SetVisible(false);
                uiBehaviour.m_SpriteUnlockChest.SetVisible(false);
                uiBehaviour.m_SpriteUnlockActivity.SetVisible(false);
                uiBehaviour.m_SpriteActivity.SetVisible(false);
                uiBehaviour.m_LabelSaveTip.SetVisible(false);
            }
            else
            {
                uiBehaviour.m_LabelEquipName.SetText(GameManager.singleton.GetUniformString(equipInfo.Name));
                if (equipInfo.SpellId == 0)
                {
                    uiBehaviour.m_LabelNoSkillTip.SetVisible(true);
                    uiBehaviour.m_SpriteSkill.SetVisible(false);
                }
                else
                {
                    uiBehaviour.m_LabelNoSkillTip.SetVisible(false);
                    uiBehaviour.m_SpriteSkill.SetVisible(true);

                    // If no spell record is found, the skill name and description keep the text of
                    // the previously shown item.
                    var skillInfo = DataSpellManager.Instance.GetDataBySpellId(equipInfo.SpellId);
                    if (skillInfo != null)
                    {
                        uiBehaviour.m_LabelSkillName.SetText(GameManager.singleton.GetUniformString(skillInfo.Name));
                        uiBehaviour.m_LabelSkillDesc.SetText(GameManager.singleton.GetUniformString(skillInfo.Desc));
                    }

                    string skillIcon = GameManager.singleton.GetSkillIconString(equipInfo.SpellId);
                    if (!string.IsNullOrEmpty(skillIcon))
                    {
                        Sprite newSprite2 = GameManager.singleton.LoadSprite(skillIcon);
                        uiBehaviour.m_SpriteSkillIcon.SetSprite(newSprite2);
                    }
                }

                uiBehaviour.m_SpriteUnlockAchievement.SetVisible(false);
                uiBehaviour.m_SpriteUnlockCash.SetVisible(false);
                uiBehaviour.m_SpriteUnlockChest.SetVisible(false);
                uiBehaviour.m_SpriteUnlockActivity.SetVisible(false);
                uiBehaviour.m_SpriteActivity.SetVisible(false);
                uiBehaviour.m_LabelPriceCoin.SetVisible(false);
                uiBehaviour.m_LabelPriceGem.SetVisible(false);
                if (isUnlocked)
                {
                    uiBehaviour.m_SpriteLock.SetVisible(false);
                    uiBehaviour.m_LabelSaveTip.SetVisible(false);
                }
                else
                {
                    uiBehaviour.m_SpriteLock.SetVisible(true);
                    uiBehaviour.m_LabelSaveTip.SetVisible(true);

                    int itemSource = equipInfo.Source;
                    // Source 1 and 2 show the cash button with the coin or gem price from
                    // CostValue. Sources 4, 5 and 6 show the achievement, chest and activity
                    // buttons, and 7 shows m_SpriteActivity. Any other value shows no route.
                    switch (itemSource)
                    {
                        //货币兑换
                        case 1: //金币
                            uiBehaviour.m_SpriteUnlockCash.SetVisible(true);
                            uiBehaviour.m_LabelPriceCoin.SetVisible(true);
                            uiBehaviour.m_LabelPriceCoin.SetText(equipInfo.CostValue.ToString());

                            break;
                        case 2:  //钻石
                            uiBehaviour.m_SpriteUnlockCash.SetVisible(true);
                            uiBehaviour.m_LabelPriceGem.SetVisible(true);
                            uiBehaviour.m_LabelPriceGem.SetText(equipInfo.CostValue.ToString());
                            break;
                       //行为兑换
                        case 4: // 成就
                            uiBehaviour.m_SpriteUnlockAchievement.SetVisible(true);
                            break;
                        case 5: // 商店
                            uiBehaviour.m_SpriteUnlockChest.SetVisible(true);
                            break;
                        case 6://活动   
                            uiBehaviour.m_SpriteUnlockActivity.SetVisible(true);
                            break;
                        case 7: //分享ρ免费领币
                            Debuger.Log( LOGID.Old , "活动" );
                            uiBehaviour.m_SpriteActivity.SetVisible(true);
                            break;
                    }
                }

            }
        }
        #endregion

        #region OnPurchase

        /// <summary>
        /// Handles a completed purchase reported as an EquipmentId. It marks the accessory owned in
        /// the save and reports an acc_getNew event with the new owned count. If the matching tab
        /// is shown and the item is in its list, it redraws that row as unlocked and refreshes the
        /// detail panel when that row is selected. The item's new flag is cleared last.
        /// </summary>
        private void OnPurchasedEquip(int id)
        {
            Logger.LogError("get equip " + id);
            var info = DataEquipmentManager.Instance.GetDataByEquipmentId(id);
            if (info != null)
            {
                if (info.Position == 1)
                {
                    // coinCountDownTick_Fail is read only after getTime has run for this item, and
                    // is then handed to SaveManager.getPesentTime.
                    Custmoize.Instance.getTime((uint)info.EquipmentId);//这里表示购买之后的结果
                    SaveManager.Instance.getPesentTime(Custmoize.Instance.coinCountDownTick_Fail);
                    SaveManager.Instance.AddOwnedAccesory((HatId)info.CpEquipmentId);
                    {
                        Dictionary<string, string> parameters = new Dictionary<string, string>();

                        parameters["EquipmentId"] = info.EquipmentId.ToString();
                        parameters["from"] = "1";  // 0为试用预览，1为解锁购买
                        parameters["EquipmentCount"] = SaveManager.Instance.OwnedAccessoriesCount.ToString();
                        GameManager.singleton.ToggleUMengEvent("acc_getNew", parameters);

                    }
                    // GetHatItemIndex returns hats.Count when the id is missing, which fails the
                    // bound check. A found index i maps to list row i + 1; for example, an item at
                    // hats[1] is drawn on row 2.
                    int listItemIndex = GetHatItemIndex(id);
                    if (currentTag == 0 && listItemIndex < hats.Count)
                    {
                        IXUIListItem listItem = uiBehaviour.m_ItemsList.GetItemByIndex(listItemIndex + 1); // because the first in listItem is null
                        // When this row is the selected one, RefreshItemState also re-runs
                        // InitSelectedEquipInfo, which re-checks ownership and re-applies the
                        // selection to the model.
                        RefreshItemState(listItem, info, true, (listItemIndex + 1) == selectedHatIndex);

                        if ((listItemIndex + 1) == selectedHatIndex) // this is already selected? update it too...
                        {
                            InitSelectedInfo(info, true);
                        }
                    }
                    SaveManager.Instance.UnNewHat((HatId)info.CpEquipmentId);

                }
                else if (info.Position == 3)
                {
                    Custmoize.Instance.getTime((uint)info.EquipmentId);
                    SaveManager.Instance.getPesentTime(Custmoize.Instance.coinCountDownTick_Fail);
                    SaveManager.Instance.AddOwnedAccesory((HandId)info.CpEquipmentId);
                    {
                        Dictionary<string, string> parameters = new Dictionary<string, string>();

                        parameters["EquipmentId"] = info.EquipmentId.ToString();
                        parameters["from"] = "1";  // 0为试用预览，1为解锁购买
                        parameters["EquipmentCount"] = SaveManager.Instance.OwnedAccessoriesCount.ToString();
                        GameManager.singleton.ToggleUMengEvent("acc_getNew", parameters);

                    }

                    int listItemIndex = GetHandItemIndex(id);
                    if (currentTag == 1 && listItemIndex < hands.Count)
                    {
                        IXUIListItem listItem = uiBehaviour.m_ItemsList.GetItemByIndex(listItemIndex + 1); // because the first in listItem is null

                        RefreshItemState(listItem, info, true, (listItemIndex + 1) == selectedHandIndex);

                        if ((listItemIndex + 1) == selectedHandIndex) // this is already selected? update it too...
                        {
                            InitSelectedInfo(info, true);
                        }
                    }
                    SaveManager.Instance.UnNewHand((HandId)info.CpEquipmentId);
                }
            }
            else
            {
                Logger.LogError("some things wrong with the char id " + id);
            }
        }

        /// <summary>
        /// Linear search over hats by EquipmentId. It returns the position of the first match, or
        /// hats.Count if none matches. With ids 10, 20, 30, searching 20 gives 1 and searching 40
        /// gives 3.
        /// </summary>
        private int GetHatItemIndex(int id)
        {
            int index = 0;
            for (int i = 0; i < hats.Count; ++i)
            {
                if (hats[i].EquipmentId == id)
                    break;
                index++;
            }
            return index;
        }

        /// <summary>
        /// Same search over hands.
        /// </summary>
        private int GetHandItemIndex(int id)
        {
            int index = 0;
            for (int i = 0; i < hands.Count; ++i)
            {
                if (hands[i].EquipmentId == id)
                    break;
                index++;
            }
            return index;
        }
        #endregion

        #region PageClose
        /// <summary>
        /// Input is disabled first, so nothing can be clicked during the half-second exit
        /// animation. The method reads the saved hat and hand and reports their EquipmentIds in an
        /// acc_select event, leaving out a slot with no matching position record. It then sends the
        /// put-on request, saves the main menu data and plays Exit. After 0.5 seconds it hides this
        /// dialog, shows DlgCharacters and enables input again.
        /// </summary>
        private void CloseWin()
        {
            UIInputController.Instance.inputEnabled = false;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            GameSaveData.CharacterSave charData = SaveManager.Instance.GetCharacter(usedCharacterId);
            HatId hatId = HatId.None;
            HandId handId = HandId.None;

            hatId = charData.hatAccesory.hatId;
            handId = charData.handAccesory.handId;

            DataEquipment hatInfo = null;
            List<DataEquipment> tempDataList = DataEquipmentManager.Instance.GetDataListByCpEquipmentId((int)hatId);
            for (int i = 0; i < tempDataList.Count; i++)
            {
                if (tempDataList[i].Position == 1)
                {
                    hatInfo = tempDataList[i];
                    break;
                }
            }
            if (hatInfo != null)
            {
                parameters["HatId"] = hatInfo.EquipmentId.ToString();
            }

            DataEquipment handInfo = null;
            List<DataEquipment> tempDataList2 = DataEquipmentManager.Instance.GetDataListByCpEquipmentId((int)handId);
            // This loop has no break, so the last position-3 record wins, while the hat lookup
            // above takes the first position-1 record.
            for (int i = 0; i < tempDataList2.Count; i++)
            {
                if (tempDataList2[i].Position == 3)
                {
                    handInfo = tempDataList2[i];
                }
            }
            if (handInfo != null)
            {
                parameters["HandId"] = handInfo.EquipmentId.ToString();
            }

            GameManager.singleton.ToggleUMengEvent("acc_select", parameters);

            // The ids sent here come from characterSave, the record fetched in OnShow, not from
            // charData read above.
            GameNetManager.singleton.SendPutOnEquip(usedCharacterId, characterSave.hatAccesory.hatId, characterSave.handAccesory.handId);

            SaveManager.Instance.Save(SaveDataType.MainMenuSaveData);

            AudioManager.singleton.PlayNegative();

            m_UIAnimator.Play("Exit");
            // The delay matches the Exit animation, and input stays disabled until this callback
            // runs.
            TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, delegate ()
            {
                SetVisible(false);
                DlgCharacters.singleton.SetVisible(true);
                DlgCharacters.singleton.EnableBack();

                UIInputController.Instance.inputEnabled = true;
            });
        }
        /// <summary>
        /// Runs the hide-and-return steps of CloseWin's delayed callback at once, without the event
        /// report, network call, save or animation.
        /// </summary>
        void aro()
        {
            SetVisible(false);
            DlgCharacters.singleton.SetVisible(true);
            DlgCharacters.singleton.EnableBack();

            UIInputController.Instance.inputEnabled = true;
        }
        #endregion
    }
}
