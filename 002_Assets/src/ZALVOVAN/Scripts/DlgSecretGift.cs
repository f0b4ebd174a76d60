/*
 * Drives a secret gift screen: the player sees an intro body, moves to a row of face-down reward
 * cards, picks one, and then gets a result panel. RewardItems is set from outside, and InitGifts
 * lays those items onto the list. A card click grants items[0] and relabels the cards so the
 * opened one shows it. It then chains coroutines that reveal the pick, reveal all cards and show
 * the result, after 0.5, 2 and 1 seconds. While visible, the dialog listens for video close
 * events, and openFormCP ties closing to returning from another panel.
 */
using UnityEngine;
using System.Collections;
using Client.UI.UICommon;
using Client;
using Client.GameMain;
using Common;
using System.Collections.Generic;
using Game;
using Elvizo;
using UILib;
using GuiManager = ALLETOR.GuiManager.GuiPanelManager;
using XPlugin;
using Assets.Plugins.JSDataSDK;

namespace Client.UI
{
    public class DlgSecretGift : DlgBase<DlgSecretGift, DlgSecretGiftBehaviour>
    {
        public override string fileName { get { return "DlgSecretGift"; } }
        /// <summary>
        /// Set by Show. When true, the close button starts disabled until the panel opened in Show
        /// posts back, and CloseWin returns to the previous panel.
        /// </summary>
        public bool openFormCP = false;
        Animator m_Animator;

        /// <summary>
        /// Reward entries for the cards. Index 0 is the one granted on any pick; the other entries
        /// are only displayed.
        /// </summary>
        private List<ItemData> items = new List<ItemData>();
        public List<ItemData> RewardItems
        {
            set { items = value; }
            get { return items; }
        }
        public override void Init()
        {
            m_Animator = uiBehaviour.m_Body.CachedGameObject.GetComponent<Animator>();
        }

        /// <summary>
        /// Every show resets to the intro body, with the card area and the result panel hidden.
        /// </summary>
        protected override void OnShow()
		{
			base.OnShow ();
            uiBehaviour.m_Body.SetVisible(true);
            uiBehaviour.m_GiftBody.SetVisible(false);
            uiBehaviour.m_GetGift.SetVisible(false);
            if (openFormCP)
            {
                uiBehaviour.m_BtnClose.SetEnable(false);
            }
            else
            {
                uiBehaviour.m_BtnClose.SetEnable(true);
            }
        }
        /// <summary>
        /// The video close handler is added on show and removed on hide, so it fires only while
        /// this dialog is visible.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {
                Debug.Log("注册主页礼物广告回调事件");
                VideoAPI.Instance.AddCloseVideoEvent(OnVideoRewardHandler);
            }
            else
            {
                Debug.Log("移除注册主页礼物广告回调事件");
                VideoAPI.Instance.RemoveCloseVideoEvent(OnVideoRewardHandler);
            }
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// Index of the opened card, set when its reveal runs. ShowAllGifts uses it to mark that
        /// card; the starting value of -1 matches no card.
        /// </summary>
        int selectIndex = -1;
        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnClose.RegisterClickEventHandler(OnButtonCloseClick);
            uiBehaviour.m_BtnShowAD.RegisterClickEventHandler(OnButtonShowADClick);
            uiBehaviour.m_BtnOK.RegisterClickEventHandler(OnButtonOKClick);

            // Only the first five list entries get the card click handler; entries from index 5 up
            // are hidden here.
            for (int i = 0; i < uiBehaviour.m_ListRewards.Count; i++)
            {
                IXUIListItem listItem = uiBehaviour.m_ListRewards.GetItemByIndex(i);
                if (i < 5)
                {
                    IXUIButton btnItem = listItem.GetUIObject("BtnItem") as IXUIButton;
                    btnItem.RegisterClickEventHandler(OnButtonSelectItemClick);
                    btnItem.SetVisible(true);
                }
                else
                {
                    listItem.SetVisible(false);
                }
            }
        }


        private bool OnButtonCloseClick(IXUIObject uiObject)
        {
            CloseWin();
            return true;
        }

        private bool OnButtonShowADClick(IXUIObject uiObject)
        {
            // The flag decides the branch. When it is set, master volume is zeroed and
            // onSetupSpotAd is called; otherwise only a log is written. The click counts as
            // handled in both cases.
            if (msyandroidCallback.videoAdv)
            {
                SaveManager.Instance.MasterVolume = 0.0f;
                Debuger.Log(LOGID.GG, "插屏广告-----/调用插屏展示");
                JSData.inst.onSetupSpotAd();
            }
            else
            {
                Debuger.Log(LOGID.Old, "注册主页礼物广告加载回调事件");
                return true;
            }
            return true;
        }

        private bool OnButtonOKClick(IXUIObject uiObject)
        {
            CloseWin();
            return true;
        }

        public void Show(bool isFormCP)
        {
            this.openFormCP = isFormCP;
            // From this entry, the other panel is opened with a post action that re-enables the
            // close button, which OnShow disables while openFormCP is set.
            if (this.openFormCP)
            {
                GuiManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New().Post(() => {
                    uiBehaviour.m_BtnClose.SetEnable(true);
                }).ToDictionary());
            }
            AudioManager.singleton.PlayNetural();
            SetVisible(true);
        }

        private void CloseWin()
        {
            // Input is off during the 0.5 s Close animation and is restored in the timer on both
            // branches.
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            m_Animator.Play("Close");
            TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, () => {
                this.SetVisible(false);
                // Only the openFormCP path clears the flag and goes back to the previous panel.
                if (openFormCP)
                {
                    this.openFormCP = false;
                    GuiManager.Instance.BackToPreviousPanel();
                    UIInputController.Instance.inputEnabled = true;
                }
                else
                {
                    UIInputController.Instance.inputEnabled = true;
                }
            });
        }


        /// <summary>
        /// Switches to the card view and rebuilds each card from items. Entries past items.Count
        /// are hidden, and a card whose item id has no data is shown but otherwise left as it was.
        /// For example, with 3 items and a 6-entry list, cards 0 to 2 are shown and cards 3 to 5
        /// are hidden.
        /// </summary>
        public void InitGifts()
        {
            uiBehaviour.m_Body.SetVisible(false);
            uiBehaviour.m_GiftBody.SetVisible(true);
            uiBehaviour.m_GetGift.SetVisible(false);
            for (int i = 0; i < uiBehaviour.m_ListRewards.Count; i++)
            {
                IXUIListItem listItem = uiBehaviour.m_ListRewards.GetItemByIndex(i);
                if (i < items.Count)
                {
                    listItem.SetVisible(true);
                    DataItem item = DataItemManager.Instance.GetDataByItemId((int)items[i].ItemId);
                    if (item != null)
                    {
                        //ImageItem
                        IXUISprite itemIcon = listItem.GetUIObject("ImageItem/ItemIcon") as IXUISprite;
                        Sprite itemSprite = GameManager.singleton.LoadSprite(item.Icon);
                        // Item ids 10000 and 10001 use pack icons instead of their data icon; the
                        // same ids are credited as coins and diamonds on pick.
                        if (item.ItemId == 10000)
                        {
                            itemSprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_coinPack");
                        }
                        else if (item.ItemId == 10001)
                        {
                            itemSprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_gemPack");
                        }
                        itemIcon.SetSprite(itemSprite);
                        // Deactivating the ImageItem parent leaves the card face down;
                        // ShowSelectGift and ShowAllGifts turn it back on.
                        itemIcon.CachedTransform.parent.gameObject.SetActive(false);

                        //ItemOpenFx
                        itemIcon = listItem.GetUIObject("ItemOpenFx") as IXUISprite;
                        itemIcon.SetVisible(false);

                        //ItemAllOpenedFx
                        itemIcon = listItem.GetUIObject("ItemAllOpenedFx") as IXUISprite;
                        itemIcon.SetVisible(false);

                        //ItemIconBGSelected
                        itemIcon = listItem.GetUIObject("ImageItem/ItemIconBGSelected") as IXUISprite;
                        itemIcon.SetVisible(false);

                        IXUIButton btnItem = listItem.GetUIObject("BtnItem") as IXUIButton;
                        btnItem.SetVisible(true);
                        btnItem.SetEnable(true);

                        IXUILabel itemLabel = listItem.GetUIObject("LabelCount") as IXUILabel;
                        // Counts appear only for coin and diamond types, because
                        // GetFormatItemNumber returns an empty string for other types.
                        itemLabel.SetText(GetFormatItemNumber((EItemType)item.ItemType, (int)items[i].ItemNum));

                    }

                }
                else
                {
                    listItem.SetVisible(false);
                }

            }

        }

        private bool OnButtonSelectItemClick(IXUIObject uiObject)
        {
            Debuger.Log(LOGID.Old, "OnButtonSelectItemClick");
            // The button's parent carries the XUIListItem, which gives the card's index in the
            // list.
            IXUIListItem listItem = uiObject.CachedTransform.parent.GetComponent<XUIListItem>();
            if (listItem != null)
            {
                // The granted item is always items[0], so picking any card other than 0 swaps two
                // cards: the clicked card is redrawn with items[0], and card 0 gets the clicked
                // card's item. Picking card 3, for example, puts items[0] on card 3 and items[3]
                // on card 0.
                if (listItem.Index != 0)
                {
                    int index = listItem.Index;
                    //Set new position sprite
                    SetRewardButtonItemInfo(listItem, 0);
                    IXUIListItem listItem1 = uiBehaviour.m_ListRewards.GetItemByIndex(0);
                    if (listItem1 != null)
                    {
                        SetRewardButtonItemInfo(listItem1, index);
                    }
                }

                //Get reward.
                DataItem item = DataItemManager.Instance.GetDataByItemId((int)items[0].ItemId);
                if (item.ItemId == 10000)
                {
                    SaveManager.Instance.AddCoins((int)items[0].ItemNum);
                }
                else if (item.ItemId == 10001)
                {
                    SaveManager.Instance.AddDiamonds((int)items[0].ItemNum);
                }
                else
                {
                    ItemData itemData = new ItemData();
                    itemData.ItemId = items[0].ItemId;
                    itemData.ItemNum = items[0].ItemNum;
                    List<ItemData> rewardItems = new List<ItemData>();
                    rewardItems.Add(itemData);
                    SaveDataManager.singleton.itemsSave.OnItemsObtained(rewardItems);
                }
                //Selected index
                Logger.LogError(listItem.Index);

                // Starts the flip on the picked card; its face is shown 0.5 s later by
                // ShowSelectGift.
                Animator animator = listItem.CachedTransform.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.Play("SecretGift_Flip_0");
                }
                // Disables the buttons of the other cards that have item data, and then the picked
                // card's button, so no second pick can happen during the reveal.
                for (int i = 0; i < uiBehaviour.m_ListRewards.Count; i++)
                {
                    IXUIListItem listGift = uiBehaviour.m_ListRewards.GetItemByIndex(i);
                    if (i < items.Count && listGift.Index != listItem.Index)
                    {
                        DataItem itemDataN = DataItemManager.Instance.GetDataByItemId((int)items[i].ItemId);
                        if (itemDataN != null)
                        {
                            IXUIButton btnItem = listGift.GetUIObject("BtnItem") as IXUIButton;
                            btnItem.SetEnable(false);
                        }
                    }
                }
                IXUIButton btnSelected = listItem.GetUIObject("BtnItem") as IXUIButton;
                btnSelected.SetEnable(false);
                // The coroutine runs on UnityGameEntry's instance rather than on this dialog.
                UnityGameEntry.Instance.StartCoroutine(ShowSelectGift(listItem, 0.5f));
            }
            return true;
        }

        /// <summary>
        /// Redraws one card face down from items[index] in the same way InitGifts does, so a
        /// swapped card is reset with its new item.
        /// </summary>
        void SetRewardButtonItemInfo(IXUIListItem listItem, int index)
        {
            DataItem item = DataItemManager.Instance.GetDataByItemId((int)items[index].ItemId);
            if (item != null)
            {
                //ImageItem
                IXUISprite itemIcon = listItem.GetUIObject("ImageItem/ItemIcon") as IXUISprite;
                Sprite itemSprite = GameManager.singleton.LoadSprite(item.Icon);
                if (item.ItemId == 10000)
                {
                    itemSprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_coinPack");
                }
                else if (item.ItemId == 10001)
                {
                    itemSprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_gemPack");
                }
                itemIcon.SetSprite(itemSprite);
                itemIcon.CachedTransform.parent.gameObject.SetActive(false);

                //ItemOpenFx
                itemIcon = listItem.GetUIObject("ItemOpenFx") as IXUISprite;
                itemIcon.SetVisible(false);

                //ItemAllOpenedFx
                itemIcon = listItem.GetUIObject("ItemAllOpenedFx") as IXUISprite;
                itemIcon.SetVisible(false);

                //ItemIconBGSelected
                itemIcon = listItem.GetUIObject("ImageItem/ItemIconBGSelected") as IXUISprite;
                itemIcon.SetVisible(false);

                IXUIButton btnItem = listItem.GetUIObject("BtnItem") as IXUIButton;
                btnItem.SetVisible(true);
                btnItem.SetEnable(true);

                IXUILabel itemLabel = listItem.GetUIObject("LabelCount") as IXUILabel;
                itemLabel.SetText(GetFormatItemNumber((EItemType)item.ItemType, (int)items[index].ItemNum));

            }
        }

        IEnumerator ShowSelectGift(IXUIListItem listItem, float seconds)
        {
            // After the flip delay, this records the pick for ShowAllGifts, shows the card image
            // and open effect, and hides both backgrounds.
            yield return new WaitForSeconds(seconds);
            //Show
            if (listItem != null)
            {
                Logger.LogError(listItem.Index);
                selectIndex = listItem.Index;
                IXUISprite itemIcon = listItem.GetUIObject("ImageItem/ItemIcon") as IXUISprite;
                itemIcon.CachedTransform.parent.gameObject.SetActive(true);

                //ItemIconBG
                itemIcon = listItem.GetUIObject("ImageItem/ItemIconBG") as IXUISprite;
                itemIcon.SetVisible(false);

                //ItemIconBGSelected
                itemIcon = listItem.GetUIObject("ImageItem/ItemIconBGSelected") as IXUISprite;
                itemIcon.SetVisible(false);

                //ItemOpenFx
                itemIcon = listItem.GetUIObject("ItemOpenFx") as IXUISprite;
                itemIcon.SetVisible(true);

                // Every card is revealed after another 2 s.
                UnityGameEntry.Instance.StartCoroutine(ShowAllGifts(2f));
            }
        }

        IEnumerator ShowAllGifts(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            ShowAllGifts();
        }
        /// <summary>
        /// Reveals every card that has an item. The picked card gets the selected background and
        /// the all-opened effect in place of the open effect, and the rest get the plain
        /// background. All card buttons are hidden, and the result panel follows 1 s later.
        /// </summary>
        private void ShowAllGifts()
        {

            uiBehaviour.m_Body.SetVisible(false);
            uiBehaviour.m_GiftBody.SetVisible(true);
            uiBehaviour.m_GetGift.SetVisible(false);
            for (int i = 0; i < uiBehaviour.m_ListRewards.Count; i++)
            {
                IXUIListItem listItem = uiBehaviour.m_ListRewards.GetItemByIndex(i);
                if (i < items.Count)
                {
                    listItem.SetVisible(true);
                    //ImageItem
                    IXUISprite itemIcon = listItem.GetUIObject("ImageItem/ItemIcon") as IXUISprite;
                    itemIcon.CachedTransform.parent.gameObject.SetActive(true);

                    if (selectIndex == i)
                    {
                        //ItemIconBGSelected
                        itemIcon = listItem.GetUIObject("ImageItem/ItemIconBGSelected") as IXUISprite;
                        itemIcon.SetVisible(true);

                        //ItemOpenFx
                        itemIcon = listItem.GetUIObject("ItemOpenFx") as IXUISprite;
                        itemIcon.SetVisible(false);

                        //ItemAllOpenedFx
                        itemIcon = listItem.GetUIObject("ItemAllOpenedFx") as IXUISprite;
                        itemIcon.SetVisible(true);
                    }
                    else
                    {
                        //ItemIconBG
                        itemIcon = listItem.GetUIObject("ImageItem/ItemIconBG") as IXUISprite;
                        itemIcon.SetVisible(true);
                    }

                    IXUIButton btnItem = listItem.GetUIObject("BtnItem") as IXUIButton;
                    btnItem.SetVisible(false);

                }
            }
            UnityGameEntry.Instance.StartCoroutine(ShowGetGift(1f));
        }
        IEnumerator ShowGetGift(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            ShowGetGift();
        }
        /// <summary>
        /// Shows the result panel over the cards. It describes items[0], the reward already granted
        /// on pick, with its icon, localized name and formatted count.
        /// </summary>
        private void ShowGetGift()
        {
            //GetGift
            uiBehaviour.m_Body.SetVisible(false);
            uiBehaviour.m_GiftBody.SetVisible(true);
            uiBehaviour.m_GetGift.SetVisible(true);
            DataItem item = DataItemManager.Instance.GetDataByItemId((int)items[0].ItemId);
            Sprite itemSprite = GameManager.singleton.LoadSprite(item.Icon);
            if (item.ItemId == 10000)
            {
                itemSprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_coinPack");
            }
            else if (item.ItemId == 10001)
            {
                itemSprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_gemPack");
            }
            uiBehaviour.m_RewardedItemIcon.SetSprite(itemSprite);
            uiBehaviour.m_LabelContent.SetText(string.Format(GameManager.singleton.GetUniformString("text_ad_giftGot"), GameManager.singleton.GetUniformString(item.Name)));
            Debuger.Log(LOGID.Old, uiBehaviour.m_LabelContent.GetText());
            Debuger.Log(LOGID.Old, GameManager.singleton.GetUniformString(item.Name));
            uiBehaviour.m_LabelItemCount.SetText(GetFormatItemNumber((EItemType)item.ItemType, (int)items[0].ItemNum));
        }

        /// <summary>
        /// Wraps the count in a colour tag chosen by type; for example, eCoin with 50 gives
        /// "&lt;color=#FFBA00FF&gt; x50&lt;/color&gt;". Other types get an empty string.
        /// </summary>
        string GetFormatItemNumber(EItemType itemType, int itemNumber)
        {
            if (itemType == EItemType.eCoin)
            {
                return "<color=#FFBA00FF>" + " x" + itemNumber + "</color>";
            }
            else if (itemType == EItemType.eDiamond)
            {
                return "<color=#8B85FFFF>" + " x" + itemNumber + "</color>";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Called on video close while the dialog is visible. It clears the videoAdv flag that
        /// OnButtonShowADClick checks, then sends a random-type ad reward request with 0 as its
        /// second argument.
        /// </summary>
        void OnVideoRewardHandler()
        {
            msyandroidCallback.videoAdv = false;
            Debuger.Log(LOGID.Old, "触发主页礼物广告回调事件");
            GameNetManager.singleton.SendAdVideoReward(EnumAdRewardType.eAdRewardType_Random, 0u);
        }
        /// <summary>
        /// Shows the video, then unregisters itself so it runs once per registration.
        /// </summary>
        void OnVideoLoadedHandler()
        {
            XPluginAPI.instance.ShowUMVideo();
            XPluginAPI.instance.UnRegisterVideoLoadedEvent(OnVideoLoadedHandler);
        }
    }
}
