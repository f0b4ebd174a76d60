/*
 * Shows a popup that lists reward items and runs its close sequence. ShowUI and ShowUIDes reset
 * the state for each showing, store the rewards and an optional callback, and fill the scroll list
 * through InitRewardsInfo and InitRewardItem. Those two pick icons, flag coin or gem rewards,
 * record a new character and register new accessories with SaveManager. On OK the close animation
 * plays, and half a second later the dialog either closes at once or first shows the coin or
 * diamond effects for another 0.75 seconds. In both cases the callback is handed to NotifyNewItem
 * together with the recorded character, or is called directly when there is no character.
 */
using System;
using System.Collections.Generic;
using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.UI;
using Common;
using Elvizo;

namespace Client.UI
{
    using Client.GameMain;
    using Game;

    public class DlgRewards : DlgBase<DlgRewards, DlgRewardsBehaviour>
    {
        /// <summary>
        /// Rewards for the current showing. InitRewardsInfo reads its Count, so passing a null list
        /// to ShowUI throws a NullReferenceException.
        /// </summary>
        List<ItemData> m_rewardItems;
        /// <summary>
        /// Runs once the popup has closed, or is passed on to NotifyNewItem when a character was
        /// rewarded; may be null.
        /// </summary>
        System.Action onOKPressed;
        /// <summary>
        /// Last rewarded character whose DataCharacter row was found; when several characters are
        /// rewarded, only the last one is kept.
        /// </summary>
        private ItemData m_CharacterData;

        public override string fileName { get { return "DlgRewards"; } }

        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnOK.RegisterClickEventHandler(OnButtonOKClick);
        }

        /// <summary>
        /// Set by InitRewardItem when a coin or gem reward is listed; together they select the
        /// longer close sequence with the currency effects.
        /// </summary>
        bool m_ShowCoins = false;
        bool m_ShowDiamonds = false;
        GameObject m_CoinsEffect;
        GameObject m_DiamondsEffect;
        GameObject m_Bg;
        Animator m_Animator;

        public override void Init()
        {
            m_CoinsEffect = uiBehaviour.transform.Find("CoinEffect").gameObject;
            m_DiamondsEffect = uiBehaviour.transform.Find("DiamondEffect").gameObject;
            m_Animator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
            m_Bg = uiBehaviour.transform.Find("Bg").gameObject;
        }

        /// <summary>
        /// State must be reset before InitRewardsInfo runs, because InitRewardItem only sets the
        /// flags and m_CharacterData and never clears them.
        /// </summary>
        public void ShowUI(List<ItemData> rewards, System.Action onUIHided = null)
        {
            SetVisible(true);
            m_ShowCoins = false;
            m_ShowDiamonds = false;
            m_CoinsEffect.SetActive(false);
            m_DiamondsEffect.SetActive(false);
            m_Bg.SetActive(true);
            m_CharacterData = null;
            m_rewardItems = null;
            onOKPressed = null;
            m_rewardItems = rewards;
            onOKPressed = onUIHided;
            InitRewardsInfo();

            uiBehaviour.m_LabelItem.SetVisible(false);
            uiBehaviour.m_LabelDes.SetVisible(false);
        }

        /// <summary>
        /// Same as ShowUI, but also fills in and shows the item name and description labels.
        /// </summary>
        public void ShowUIDes(string itemName,string itemDes, List<ItemData> rewards, System.Action onUIHided = null)
        {
            SetVisible(true);
            m_ShowCoins = false;
            m_ShowDiamonds = false;
            m_CoinsEffect.SetActive(false);
            m_DiamondsEffect.SetActive(false);
            m_Bg.SetActive(true);
            m_CharacterData = null;
            m_rewardItems = null;
            onOKPressed = null;
            m_rewardItems = rewards;
            onOKPressed = onUIHided;
            InitRewardsInfo();
          
            uiBehaviour.m_LabelItem.SetText(itemName);
            uiBehaviour.m_LabelDes.SetText(itemDes);
            uiBehaviour.m_LabelItem.SetVisible(true);
            uiBehaviour.m_LabelDes.SetVisible(true);
        }

        /// <summary>
        /// Draws the popup on the top canvas layer.
        /// </summary>
        public override ECanvasLayer CanvasLayer
        {
            get { return ECanvasLayer.eTop; }
        }

        /// <summary>
        /// Both timers are delayed callbacks registered by name. The coin and diamond flags are
        /// read when the 0.5 s timer fires, not at click time.
        /// </summary>
        bool OnButtonOKClick(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();
            m_Animator.Play("Close");
            TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
            {
                // No currency rewards: the popup closes as soon as the half-second close animation
                // ends.
                if (!m_ShowCoins && !m_ShowDiamonds)
                {
                    SetVisible(false);
                    if (m_CharacterData != null)
                    {
                        NotifyController.Instance.NotifyNewItem(m_CharacterData, onOKPressed);
                    }
                    else if (onOKPressed != null)
                    {
                        onOKPressed();
                    }
                }
                else
                {
                    // Currency rewards: only the matching effects play over a hidden background,
                    // and the popup closes 0.75 s later, 1.25 s after the click in total.
                    m_CoinsEffect.SetActive(m_ShowCoins);
                    m_DiamondsEffect.SetActive(m_ShowDiamonds);
                    m_Bg.SetActive(false);
                    TimerManager.Instance.AddDelayTimer("CloseRewards", 0.75f, () =>
                    {
                        SetVisible(false);
                        if (m_CharacterData != null)
                        {
                            NotifyController.Instance.NotifyNewItem(m_CharacterData, onOKPressed);
                        }
                        else if (onOKPressed != null)
                        {
                            onOKPressed();
                        }
                    });
                    // If the achievements dialog is open underneath, its UIAchievements component
                    // plays its point effect at the same time as the currency effects.
                    if (DlgBase<DlgAchievements, DlgAchievementsBehaviour>.singleton.IsVisible())
                    {
                        DlgBase<DlgAchievements, DlgAchievementsBehaviour>.singleton.uiBehaviour.CachedGameObject.GetComponent<UIAchievements>().ShowPointEffect();
                    }
                }
            });
            return true;
         
        }

        List<ItemData> m_newItemsNeedNotify = new List<ItemData>();
        /// <summary>
        /// Existing scroll-view items are reused, and new ones are added only when rewards
        /// outnumber them. Example: 3 items and 2 rewards fill two items and hide the third; 3
        /// items and 5 rewards fill all three and add two more.
        /// </summary>
        void InitRewardsInfo()
        {
            m_newItemsNeedNotify.Clear();
            if (m_rewardItems.Count <= uiBehaviour.m_ListRewards.Count)
            {
                for (int i = 0; i < uiBehaviour.m_ListRewards.Count; i++)
                {
                    if (i < m_rewardItems.Count)
                    {
                        InitRewardItem(uiBehaviour.m_ListRewards.GetItemByIndex(i), m_rewardItems[i]);
                    }
                    else
                    {
                        uiBehaviour.m_ListRewards.GetItemByIndex(i).SetVisible(false);
                    }
                }
            }
            else
            {
                for (int j = 0; j < m_rewardItems.Count; j++)
                {
                    if (j < uiBehaviour.m_ListRewards.Count)
                    {
                        InitRewardItem(uiBehaviour.m_ListRewards.GetItemByIndex(j), m_rewardItems[j]);
                    }
                    else
                    {
                        InitRewardItem(uiBehaviour.m_ListRewards.AddListItem(), m_rewardItems[j]);
                    }
                }
            }
        }

        /// <summary>
        /// An item id missing from the item table leaves the slot visible but otherwise untouched,
        /// so it keeps whatever it showed last time.
        /// </summary>
        void InitRewardItem(IXUIListItem xuiItem, ItemData itemData)
        {
            xuiItem.SetVisible(true);
            DataItem itemdata = DataItemManager.Instance.GetDataByItemId((int)itemData.ItemId);
            if (null != itemdata)
            {
                IXUISprite spriteNew = xuiItem.GetUIObject("SpriteRewardInfo/SpriteNew") as IXUISprite;
                IXUISprite spriteCount = xuiItem.GetUIObject("SpriteRewardInfo/SpriteCount") as IXUISprite;
                IXUISprite spriteIcon = xuiItem.GetUIObject("SpriteRewardInfo/SpriteRewardIcon") as IXUISprite;

                Sprite sp = null;
                // Coin and gem rewards use fixed pack icons instead of the table icon, and flag
                // that the close sequence should play their effect.
                if (itemdata.ItemType == (int)ItemType.COIN)
                {
                    sp = GameManager.singleton.LoadSprite("ItemIcons/item_icon_coinPack");
                    m_ShowCoins = true;
                }
                else if(itemdata.ItemType == (int)ItemType.GEM)
                {
                    sp = GameManager.singleton.LoadSprite("ItemIcons/item_icon_gemPack");
                    m_ShowDiamonds = true;
                }
                else
                {
                    sp = GameManager.singleton.LoadSprite(itemdata.Icon);
                }
                // If the sprite fails to load, the slot keeps its previous icon.
                if (null != sp)
                {
                    spriteIcon.SetSprite(sp);
                }
                // A character reward shows the New badge and no count. It is stored in
                // m_CharacterData and reported through ToggleUMengEvent only when DataCharacter
                // has its role id.
                if (itemdata.ItemType == (int)ItemType.CHARACTER)
                {
                    spriteNew.SetVisible(true);
                    spriteCount.SetVisible(false);
                    m_newItemsNeedNotify.Add(itemData);
                    DataCharacter cdata = DataCharacterManager.Instance.GetDataByRoleId(itemdata.Value);
                    if (null != cdata)
                    {
                        m_CharacterData = itemData;
                        Dictionary<string, string> eventData = new Dictionary<string, string>();
                        eventData["CharacterId"] = cdata.RoleId.ToString();
                        eventData["from"] = "2";
                        eventData["CharacterCount"] = SaveManager.Instance.OwnedCharactersCount.ToString();
                        GameManager.singleton.ToggleUMengEvent("cha_getNew", eventData);
                    }
                }
                else if(itemdata.ItemType == (int)ItemType.HEADGEAR)
                {
                    // Accessory rewards are added to the owned accessories here, with
                    // CpEquipmentId cast to HatId or HandId. The reported count is read after the
                    // add.
                    spriteNew.SetVisible(true);
                    spriteCount.SetVisible(false);
                    DataEquipment equipmentData = DataEquipmentManager.Instance.GetDataByEquipmentId(itemdata.Value);
                    if (null != equipmentData)
                    {
                        SaveManager.Instance.AddOwnedAccesory((HatId)equipmentData.CpEquipmentId);
                        Dictionary<string, string> eventData = new Dictionary<string, string>();
                        eventData["EquipmentId"] = equipmentData.EquipmentId.ToString();
                        eventData["from"] = "2";
                        eventData["EquipmentCount"] = SaveManager.Instance.OwnedAccessoriesCount.ToString();
                        GameManager.singleton.ToggleUMengEvent("acc_getNew", eventData);
                    }
                }
                else if (itemdata.ItemType == (int)ItemType.HANDSTUFF)
                {
                    spriteNew.SetVisible(true);
                    spriteCount.SetVisible(false);
                    DataEquipment equipmentData = DataEquipmentManager.Instance.GetDataByEquipmentId(itemdata.Value);
                    if (null != equipmentData)
                    {
                        SaveManager.Instance.AddOwnedAccesory((HandId)equipmentData.CpEquipmentId);
                        Dictionary<string, string> eventData = new Dictionary<string, string>();
                        eventData["EquipmentId"] = equipmentData.EquipmentId.ToString();
                        eventData["from"] = "2";
                        eventData["EquipmentCount"] = SaveManager.Instance.OwnedAccessoriesCount.ToString();
                        GameManager.singleton.ToggleUMengEvent("acc_getNew", eventData);
                    }
                }
                else
                {
                    // Stackable rewards show their quantity, for example ItemNum 50 gives "X50",
                    // tinted with the same coin and diamond colours DlgRevive uses.
                    spriteNew.SetVisible(false);
                    spriteCount.SetVisible(true);
                    IXUILabel countLabel = xuiItem.GetUIObject("SpriteRewardInfo/SpriteCount/LabelCount") as IXUILabel;
                    countLabel.SetText("X" + itemData.ItemNum);
                    Text label = countLabel.CachedGameObject.GetComponent<Text>();
                    if (itemdata.ItemType == (int)ItemType.COIN)
                    {
                        label.color = new Color(1f, (200.0f / 256f), 0);
                    }
                    else if (itemdata.ItemType == (int)ItemType.GEM)
                    {
                        label.color = new Color((38.0f / 64.0f), 0.57f, 1);
                    }
                    else
                    {
                        label.color = Color.white;
                    }

                }
            }


        }
    }
}
