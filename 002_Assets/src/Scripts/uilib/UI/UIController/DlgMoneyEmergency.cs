/*
 * Emergency purchase popup for a player short of coins (type 1) or gems (type 2). ShowUI picks the
 * first entry in that currency's shop list whose ItemCount covers the shortfall and fills title,
 * icons, amounts and the price line. It then registers CloseUI with UIInputController. The
 * purchase button either buys with gems through GameNetManager or, for CostType 3, passes the
 * entry to ShopManager's SDK purchase; a gem shortage re-opens the popup in gem mode. Closing
 * plays an animation, blocks input for 0.5 seconds and fires endCharge.
 */
using System;
using System.Collections.Generic;
using Client.GameMain;
using Client.UI.UICommon;
using Game;
using UnityEngine;

namespace Client.UI
{
    public class DlgMoneyEmergency : DlgBase<DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>
    {
        #region Interface
        public override string fileName
        {
            get { return "DlgMoneyEmergency"; }
        }

        public override void Init()
        {
            // Init must run before CloseUI, which plays the Close state on this Animator found
            // under Body.
            m_Animator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_CloseButton.RegisterClickEventHandler(sender =>
            {
                CloseUI();
                OnEndChargeEvent();
                return true;
            });
            uiBehaviour.m_PurchaseButton.RegisterClickEventHandler(sender =>
            {
                // CostType 2 means the entry is paid in gems, so SaveManager.Instance.diamonds is
                // compared with CostValue. When short, the popup switches to gem mode asking for
                // CostValue gems. For example, a coin pack costing 80 gems with 30 owned calls
                // ShowUI(2, 80).
                if (m_ShopData.CostType == 2)
                {
                    if (SaveManager.Instance.diamonds < m_ShopData.CostValue)
                    {
                        AudioManager.singleton.PlayNegative();
                        NotifyController.Instance.NotifyTip("text_shop_sPopCntBuyGem", true);
                        DlgMoneyEmergency.singleton.ShowUI(2, m_ShopData.CostValue);
                    }
                    else
                    {
                        Dictionary<String, String> iTrackParams = new Dictionary<String, String>();
                        // The tracking id packs shop and slot into one number: ShopId 1 with
                        // ItemIndex 3 gives 10003.
                        iTrackParams["ShopItemId"] = (m_ShopData.ShopId * 10000 + m_ShopData.ItemIndex).ToString();
                        GameManager.singleton.ToggleUMengEvent("shop_emerPurchase", iTrackParams, false);
                        AudioManager.singleton.PlayPositive();
                        GameNetManager.singleton.SendPurchase(m_ShopData);
                    }
                }
                else if (m_ShopData.CostType == 3)
                {
                    // CostType 3 goes to the SDK purchase flow, with JSData.type_bye set to 2
                    // first; any other cost type does nothing beyond consuming the click.
                    Assets.Plugins.JSDataSDK.JSData.type_bye = 2;
                    AudioManager.singleton.PlayNegative();
                    ShopManager.singleton.ShowSuperSDkPurchase(m_ShopData);
                }
                return true;
            });
        }
        #endregion

        #region Properties

        private Animator m_Animator;

        private Int32 m_ShopId;

        private Int32 m_ItemIndex;

        private DataShop m_ShopData;

        /// <summary>
        /// Invoked through OnEndChargeEvent when the popup is closed.
        /// </summary>
        public Action endCharge;
        #endregion


        public void OnEndChargeEvent()
        {
            if (endCharge != null)
                endCharge();
        }
        /// <summary>
        /// Handles only types 1 and 2; any other value returns before the dialog is made visible.
        /// </summary>
        public void ShowUI(Int32 lackedMoneyType, Int32 lackedMoneyCount)
        {
            Debuger.Log(LOGID.Old, "传入的参数类型" + lackedMoneyType + "数量" + lackedMoneyCount);
            if (lackedMoneyType != 1 && lackedMoneyType != 2)
                return;
            SetVisible(true);
            String iTitle = String.Empty;
            if (lackedMoneyType == 1)
            {
                iTitle = GameManager.singleton.GetUniformString("title_coin_emergency");
            }
            else
            {
                iTitle = GameManager.singleton.GetUniformString("title_gem_emergency");
            }
            uiBehaviour.m_TitleText.SetText(iTitle);
            //find our shop product id
            m_ShopData = null;
            // The shop id equals the money type. For coins the first two entries are removed
            // before the search, so they are never offered here.
            List<DataShop> iShopdataList = DataShopManager.Instance.GetDataListByShopId(lackedMoneyType);
            if (lackedMoneyType == 1)
            {
                iShopdataList.RemoveAt(0);
                iShopdataList.RemoveAt(0);
            }
            Debuger.Log(LOGID.Old, "长度" + iShopdataList.Count);
            // The first entry in list order whose ItemCount reaches lackedMoneyCount wins, and if
            // none does, the last entry is used. With counts 100, 500 and 2000, a shortfall of 300
            // picks 500 and a shortfall of 5000 picks 2000.
            for (Int32 i = 0; i < iShopdataList.Count; i++)
            {
                if (iShopdataList[i].ItemCount < lackedMoneyCount)
                    continue;
                m_ShopData = iShopdataList[i];
                break;
            }
            if (m_ShopData == null)
            {
                m_ShopData = iShopdataList[iShopdataList.Count - 1];
            }
            m_ShopId = m_ShopData.ShopId;
            m_ItemIndex = m_ShopData.ItemIndex;
            String iTipTemplate = GameManager.singleton.GetUniformString("text_global_popEmergen");
            uiBehaviour.m_LackTipText.SetText(string.Format(iTipTemplate,
                GameManager.singleton.GetUniformString(lackedMoneyType == 1 ? "coins" : "gems")));
            uiBehaviour.m_MoneyIconImage.SetSprite(GameManager.singleton.LoadSprite("ItemIcons/" +
                (lackedMoneyType == 1 ? "global_icon_coin" : "global_icon_gem")));
            uiBehaviour.m_MoneyCountText.SetText(m_ShopData.ItemCount.ToString());
            // Coins are tinted gold-yellow and gems blue-violet.
            if (lackedMoneyType == 1)
            {
                uiBehaviour.m_MoneyCountText.Color = new Color(1.0f, 0.78125f, 0);
            }
            else if (lackedMoneyType == 2)
            {
                uiBehaviour.m_MoneyCountText.Color = new Color(0.59375f, 0.57f, 1.0f);
            }
            else
            {
                uiBehaviour.m_MoneyCountText.Color = Color.white;
            }
            String iTipContent = String.Empty;
            String[] iFillInTemplates = new String[2];
            if (lackedMoneyType == 1)
            {
                iFillInTemplates[0] = GameManager.singleton.GetUniformString("coins");
                Debuger.Log(LOGID.Old, "显示的内容" + iFillInTemplates[0]);
            }
            else
            {
                iFillInTemplates[0] = GameManager.singleton.GetUniformString("gems");
            }
            // The second template argument names what the player pays with: gems for CostType 2,
            // cash otherwise.
            if (m_ShopData.CostType == 2)
            {
                iFillInTemplates[1] = GameManager.singleton.GetUniformString("gems");
            }
            else //all considered costType == USD in current stage
            {
                iFillInTemplates[1] = GameManager.singleton.GetUniformString("cash");
            }
            iTipContent =
                GameManager.singleton.GetUniformString("text_money_emergency_tip",
                    iFillInTemplates);
            Debuger.Log(LOGID.Old, "显示的文字" + iTipContent);
            uiBehaviour.m_TipText.SetText(iTipContent);
            // A coin offer shows CostValue beside the gem icon. A gem offer hides the icon and
            // shows ShopManager's money sign followed by the store price for PurchaseID.
            if (lackedMoneyType == 1)
            {
                uiBehaviour.m_SecondaryMoneyIconImage.SetVisible(true);
                uiBehaviour.m_SecondaryMoneySymbol.SetVisible(false);
                uiBehaviour.m_SecondMoneyCountText.SetText(m_ShopData.CostValue.ToString());
                uiBehaviour.m_SecondMoneyCountText.Color = new Color(0.59375f, 0.57f, 1.0f);
            }
            else
            {
                uiBehaviour.m_SecondaryMoneyIconImage.SetVisible(false);
                uiBehaviour.m_SecondaryMoneySymbol.SetVisible(false);
                uiBehaviour.m_SecondMoneyCountText.SetText(string.Concat(ShopManager.singleton.MoneySign, ShopManager.singleton.GetProductPrice(m_ShopData.PurchaseID)));
                uiBehaviour.m_SecondMoneyCountText.Color = Color.white;
            }
            // Registers CloseUI under this dialog's fileName with UIInputController.
            UIInputController.Instance.AddInputListener(fileName, CloseUI);
        }

        /// <summary>
        /// Does nothing if the popup is already hidden. Input stays disabled while Close plays, and
        /// the 0.5 s "PopupClose" timer then hides the dialog and re-enables input. endCharge fires
        /// at once, before the animation ends.
        /// </summary>
        public void CloseUI()
        {
            if (!IsVisible())
                return;
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            m_Animator.Play("Close");
            TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
            {
                SetVisible(false);
                UIInputController.Instance.inputEnabled = true;
            });
            OnEndChargeEvent();
        }
    }
}
