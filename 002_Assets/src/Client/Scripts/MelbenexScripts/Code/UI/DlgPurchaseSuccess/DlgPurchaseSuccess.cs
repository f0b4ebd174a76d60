/*
 * Shows the dialog that confirms a shop purchase and plays its closing sequence. ShowUI finds the
 * bought entry by shop id and pool index, fills icon and text, remembers the shop id and hooks
 * CloseWin to the input controller; the close button calls CloseWin too. CloseWin blocks input and
 * plays the close animation. After 0.5 s it swaps the panel for a coin or diamond effect chosen by
 * the stored shop id, and after 0.75 s more it runs endCharge, hides the dialog and turns input
 * back on.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Client.UI.UICommon;
using Client.GameMain;

namespace Client.UI
{
    public class DlgPurchaseSuccess : DlgBase<DlgPurchaseSuccess, DlgPurchaseSuccessBehaviour>
    {
        /// <summary>
        /// Animator on the Body object; CloseWin plays its "Close" state.
        /// </summary>
        private Animator m_Animator;
        private GameObject m_UIBody;
        private GameObject m_CoinEffect;
        private GameObject m_DiamondEffect;
        private GameObject m_Bg;

        /// <summary>
        /// Called at the end of the close sequence, before the dialog is hidden; it may be left
        /// null.
        /// </summary>
        public Action endCharge;

        /// <summary>
        /// Set by ShowUI and read later inside the CloseWin timer to pick which effect to show.
        /// </summary>
        private int m_ShopId;

        public override string fileName
        {
            get
            {
                return "DlgPurchaseSuccess";
            }
        }

        public override void Init()
        {
            // Init expects children named Body, CoinEffect, DiamondEffect and Bg under the
            // behaviour's transform.
            m_Animator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
            m_UIBody = uiBehaviour.transform.Find("Body").gameObject;
            m_CoinEffect = uiBehaviour.transform.Find("CoinEffect").gameObject;
            m_DiamondEffect = uiBehaviour.transform.Find("DiamondEffect").gameObject;
            m_Bg = uiBehaviour.transform.Find("Bg").gameObject;
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_CloseButton.RegisterClickEventHandler(sender => { CloseWin(); return true; });
        }

        /// <summary>
        /// 购买商品后，发放奖励时，显示购买成功的界面
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="itemIndex">在奖池中的序号</param>
        public void ShowUI(uint shopId, uint itemIndex)
        {
            List<Game.DataShop> dataList = Game.DataShopManager.Instance.GetDataListByShopId((int)shopId);
            Game.DataShop dataShop = null;
            // Takes the first entry whose ItemIndex matches; later entries with the same index are
            // ignored.
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].ItemIndex != itemIndex)
                {
                    continue;
                }
                dataShop = dataList[i];
                break;
            }

            // With no matching entry, or no item data below, the method returns before SetVisible,
            // so nothing is shown and CloseWin is not hooked.
            if (dataShop == null)
            {
                return;
            }

            var dataItem = Game.DataItemManager.Instance.GetDataByItemId(dataShop.ItemId);
            if (dataItem == null)
            {
                return;
            }

            m_ShopId = (int)shopId;

            SetVisible(true);

            m_Bg.SetActive(true);

			var sprite = null as Sprite;
            // Coin and diamond items get a fixed pack icon; every other item uses its own Icon
            // path.
            if (dataItem.ItemType == (int)EItemType.eCoin)
            {
				sprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_coinPack");
            }
            else if (dataItem.ItemType == (int)EItemType.eDiamond)
            {
				sprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_gemPack");
            }
            else
			{
				sprite = GameManager.singleton.LoadSprite(dataItem.Icon);
            }
            // If the sprite does not load, the icon keeps whatever sprite it had before.
            if (sprite != null)
            {
                uiBehaviour.m_ItemIconImage.SetSprite(sprite);
            }
            m_UIBody.SetActive(true);

            m_CoinEffect.SetActive(false);
            m_DiamondEffect.SetActive(false);

            // The noun is chosen by shop id, not by item type: the Coin shop gives "coins" and any
            // other shop "gems". For example, an entry with ItemCount 500 in the Coin shop passes
            // 500 and the "coins" string into the format.
            uiBehaviour.m_ContentLabel.SetText(string.Format(GameManager.singleton.GetUniformString("text_global_opnChstList"),
                dataShop.ItemCount, GameManager.singleton.GetUniformString((dataShop.ShopId == (int)Game.EShopId.Coin) ? "coins" : "gems")));

            UIInputController.Instance.AddInputListener(fileName, CloseWin);
        }

        private void CloseWin()
        {
            // Input stays off for the whole sequence, 0.5 s plus 0.75 s, 1.25 s in total, and is
            // turned back on only in the inner timer.
            UIInputController.Instance.inputEnabled = false;

            AudioManager.singleton.PlayNetural();

            m_Animator.Play("Close");

            TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
            {
                this.m_UIBody.SetActive(false);

                this.m_Bg.SetActive(false);

                // At most one effect shows: coin for the Coin shop, diamond for the Gem shop, and
                // neither for any other shop.
                this.m_CoinEffect.SetActive(this.m_ShopId == (uint)Game.EShopId.Coin);
                this.m_DiamondEffect.SetActive(this.m_ShopId == (uint)Game.EShopId.Gem);

                TimerManager.Instance.AddDelayTimer("PurchaseSuccess", 0.75f, () =>
                {
                    if (this.endCharge != null)
                    {
                        endCharge();
                    }

                    // endCharge has already run by this point, so it sees the dialog still visible
                    // and input still off.
                    SetVisible(false);

                    UIInputController.Instance.inputEnabled = true;
                });
            });
        }
    }
}
