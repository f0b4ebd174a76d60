/*
 * Shows the popup announcing a newly obtained character or accessory. SetItem resolves the item's
 * table data, fills the icon, name and title, and records the item as owned in the save data. The
 * OK button closes the dialog, Check opens the character list, and Share hands off to the share
 * dialog. OK and Check hide the dialog first and then call the optional actions stored by
 * SetOnBtnOKClick and SetOnBtnCheckClick. Whether Share is visible depends on JSData.shareOpen and
 * the channel id, and this is decided both in Init and again in SetItem.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UILib.Export;
using Common;
using Assets.Plugins.JSDataSDK;
using Client.GameMain;
using Elvizo;

namespace Client.UI
{
    public class DlgNewItem : UICommon.DlgBase<DlgNewItem, DlgNewItemBehaviour>
    {
        /// <summary>
        /// Holds the item last passed to SetItem that had a valid table entry. OnButtonCheckClick
        /// reads its type to decide which screen to open.
        /// </summary>
        private Game.DataItem m_itemInfo;

        public override string fileName
        {
            get
            {
                return "DlgNewItem";
            }
        }

        public override void Init()
        {
            // With shareOpen 1, the share button is shown only on the one matching channel. With 0
            // it is always shown, and any other value leaves its visibility unchanged.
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

        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnOK.RegisterClickEventHandler(OnButtonOKClick);
            uiBehaviour.m_BtnCheck.RegisterClickEventHandler(OnButtonCheckClick);
            uiBehaviour.m_BtnShare.RegisterClickEventHandler(OnButtonShareClick);
        }

        public void SetItem(ItemData itemData)
        {
            // If the item id has no table entry, the dialog and m_itemInfo stay as they were.
            Game.DataItem iData = Game.DataItemManager.Instance.GetDataByItemId((int)itemData.ItemId);
            if(iData != null)
            {
                m_itemInfo = iData;

                Sprite sprite = GameManager.singleton.LoadSprite(iData.Icon);

                uiBehaviour.m_SpriteItemIcon.SetSprite(sprite);
                uiBehaviour.m_LabelItemName.SetText(GameManager.singleton.GetUniformString(iData.Name));

                if(iData.ItemType == (int)GameMain.EItemType.eCharacter)
                {
                    string titleStr = string.Empty;
                    titleStr = GameManager.singleton.GetUniformString("New_Character");
                    uiBehaviour.m_LabelTitle.SetText(titleStr);

                    // This role lookup uses iData.Value, not ItemId. The character is recorded as
                    // owned only when that entry exists.
                    Game.DataCharacter dataC = Game.DataCharacterManager.Instance.GetDataByRoleId(iData.Value);
                    if(dataC != null)
                    {
                        SaveManager.Instance.AddOwnedCharacter((CharacterId)dataC.CharacterId);
                    }
                    // Applies the same rule as Init, recomputed for each item because the
                    // accessory branch hides the button.
                    uiBehaviour.m_BtnShare.SetVisible(JSData.shareOpen != 1 || msyandroidCallback.channelID == "gamegsappch009");
                }
                else
                {
                    string descStr = string.Empty;
                    descStr = GameManager.singleton.GetUniformString("New_Accessory");
                    uiBehaviour.m_LabelTitle.SetText(descStr);

                    Game.DataEquipment dataE = Game.DataEquipmentManager.Instance.GetDataByEquipmentId(iData.Value);
                    if(dataE != null)
                    {
                        // Only hat and hand positions are recorded as owned. An equipment entry
                        // with any other position is displayed but not saved.
                        if (dataE.Position == (int)Elvizo.AccessoryPackType.Hats)
                        {
                            SaveManager.Instance.AddOwnedAccesory((HatId)dataE.CpEquipmentId);
                        }
                        else if (dataE.Position == (int)Elvizo.AccessoryPackType.Hands)
                        {
                            SaveManager.Instance.AddOwnedAccesory((HandId)dataE.CpEquipmentId);
                        }
                    }

                    uiBehaviour.m_BtnShare.SetVisible(false);
                }
            }
        }

        public void SetOnBtnOKClick(Action action)
        {
            onOKClick = action;
        }

        public void SetOnBtnCheckClick(Action action)
        {
            onCheckClick = action;

        }

        #region 回调函数
        bool OnButtonOKClick(UICommon.IXUIObject uiObject)
        {
            AudioManager.singleton.PlayPositive();
            SetVisible(false);

            if (onOKClick != null)
            {
                onOKClick();
            }

            return true;
        }

        bool OnButtonShareClick(UICommon.IXUIObject uiObject)
        {
            // All three buttons are hidden while the share dialog is open, and OnShareEnd brings
            // them back.
            uiBehaviour.m_BtnCheck.SetVisible(false);
            uiBehaviour.m_BtnOK.SetVisible(false);
            uiBehaviour.m_BtnShare.SetVisible(false);

            AudioManager.singleton.PlayNetural();

            
            // The share is always of kind newCharacter. After SetItem, the button is visible only
            // for characters.
            DlgShare.singleton.Show(SharedGameFunction.newCharacter, OnShareEnd);
            return true;
        }

        bool OnButtonCheckClick(UICommon.IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();

            SetVisible(false);

            if(m_itemInfo != null)
            {
                // Only characters open another screen: DlgCharacters with its back button enabled.
                // Accessories and other types just close.
                switch(m_itemInfo.ItemType)
                {
                    case (int)EItemType.eCharacter:
                        DlgCharacters.singleton.SetVisible(true);
                        DlgCharacters.singleton.EnableBack();
                        break;
                    case (int)EItemType.eHeadAccessory:
                        break;
                    case (int)EItemType.eFaceAccessory:
                        break;
                    case (int)EItemType.eHandAccessory:                        
                        break;
                    default:

                        break;
                }
            }
            

            // The check action runs after the dialog is hidden and after any character screen has
            // been opened.
            if (onCheckClick != null)
            {
                onCheckClick();
            }

            return true;
        }

        void OnShareEnd()
        {
            // Makes all three buttons visible again once the share dialog reports that it has
            // finished.
            uiBehaviour.m_BtnCheck.SetVisible(true);
            uiBehaviour.m_BtnOK.SetVisible(true);
            uiBehaviour.m_BtnShare.SetVisible(true);
        }
        #endregion 

        #region 数据

        Action onOKClick;
        Action onCheckClick;

        #endregion
    }
}
