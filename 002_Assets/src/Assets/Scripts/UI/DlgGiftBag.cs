/*
 * Popup for the newbie bundle and the first-charge gift. The type field must be set before the
 * dialog shows. On show, it registers a close handler on the input controller, fills the title and
 * text after a 0.05 s delay, and picks the purchase-button image from the first-charge state. The
 * pay button buys shop 3 entry 3 through the SDK for the newbie bundle, or sends a purchase for
 * entry 4 when the first-charge state is 3. Closing plays the Close animation, blocks input for
 * 0.5 s, then goes back to the opening panel or to DlgCharacters.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.Events;
using ALLETOR.GuiManager;
using UnityEngine.SceneManagement;
using Assets.Plugins.JSDataSDK;
using Common;
using FrameWork.EventSystem;
using FrameWork.Logic.Domain.Maps;
using Game;
using Elvizo;
using Client.GameMain;
using DG.Tweening;

namespace Client
{
    namespace UI
    {
        public class DlgGiftBag : UICommon.DlgBase<DlgGiftBag, DlgGiftBagBehaviour>
        {
			private Animator m_Animator;
			public enum EnumGiftBagType : uint
			{
				giftBagType_newPlayer = 1,   //新手礼包
				giftBagType_firstCharge = 2,  //首充礼包
			}

			//首充礼包领取状态
			public enum EnumFirstChargeState : uint
			{
				firstChargeState_NoCanGet = 0,   //不可领
				firstChargeState_CanGet = 1,  //可领取
				firstChargeState_Get = 2,
			}

			/// <summary>
			/// Chooses which content, labels and purchase path the dialog uses. It is read on show
			/// and on every pay-button click.
			/// </summary>
			public EnumGiftBagType type;
			private bool buyRelod;

			public override string fileName
			{
				get { return "DlgGiftBag"; }

			}

			public override void Init ()
			{
				// CloseWin plays its animation on this cached Animator, so Init must run before
				// any close.
				m_Animator = uiBehaviour.transform.Find ("Body").GetComponent<Animator>();
			}

            protected override void OnShow()
            {
                UIInputController.Instance.AddInputListener(fileName, CloseWin);
                // The single-run delay timer destroys itself after filling the labels.
                TimerManager.Instance.AddDelayTimer("dlgGiftBagShow", 0.05f, () => 
                {
                    ShowGiftBagInfo();
                    TimerManager.Instance.DestroyTimer("dlgGiftBagShow");
                });

                // First-charge state CanGet and state 3 each get their own button image, and only
                // state 3 shows the pay button. Other states keep the current image.
                if (type == EnumGiftBagType.giftBagType_firstCharge)
                {
                    if (SaveManager.Instance.FirstChargeGiftGetState == (uint)EnumFirstChargeState.firstChargeState_CanGet)
                    {
                        uiBehaviour.m_first.SetSprite(GameManager.singleton.LoadSprite("ItemIcons/global_icon_getreward 2"));
                    }
                    else if (SaveManager.Instance.FirstChargeGiftGetState == 3)
                    {
						uiBehaviour.m_first.SetSprite(GameManager.singleton.LoadSprite("ItemIcons/global_icon_getreward 1"));
						uiBehaviour.m_PayButton.SetVisible (true);
					}	
                }
                else
                {
                    uiBehaviour.m_first.SetSprite(GameManager.singleton.LoadSprite("ItemIcons/global_icon_buy 1"));
                }
            }

            public override void RegisterEvent()
            {
                uiBehaviour.m_CloseButton.RegisterClickEventHandler((UICommon.IXUIObject sender) =>
                {
                    CloseWin(); 
                    return true;
                });

                uiBehaviour.m_PayButton.RegisterClickEventHandler((UICommon.IXUIObject sender) =>
                {
					AudioManager.singleton.PlayNetural ();
                    Debuger.Log(LOGID.Old, "DlgGiftBag payButton event!!!");
                    
                        // The newbie bundle goes through the SDK purchase flow, while the
                        // first-charge branch sends the purchase through GameNetManager. Any other
                        // first-charge state only logs.
                        if (type == EnumGiftBagType.giftBagType_newPlayer)
                        {
                            
                            JSData.type_bye = 6;
                            // These are list positions, not ids. Position 4 below needs at least
                            // five entries in shop 3's list.
                            DataShop data = DataShopManager.Instance.GetDataListByShopId(3)[3];
                            ShopManager.singleton.ShowSuperSDkPurchase(data);
                        }
                        else if (SaveManager.Instance.FirstChargeGiftGetState == 3)
                        {
                            DataShop data = DataShopManager.Instance.GetDataListByShopId(3)[4];
                            GameNetManager.singleton.SendPurchase(data);
                        }
                        else
                        {
                            Debuger.Log(LOGID.Old, "充值之后才能领取的呦！");
                        }
                    
                    return true;
                });
            }

            /// <summary>
            /// Shows one content sprite and hides the other. The newbie text is the money sign plus
            /// the store price of its product id.
            /// </summary>
            public void ShowGiftBagInfo()
            {
                if (type == EnumGiftBagType.giftBagType_newPlayer)   //新手礼包
                {
                    uiBehaviour.m_TitleLabel.SetText(GameManager.singleton.GetUniformString("name_chest_bundle_newbie"));
                    uiBehaviour.m_newPlayer.SetVisible(true);
                    uiBehaviour.m_firstCharge.SetVisible(false);
                    uiBehaviour.m_contentLabel.SetText(ShopManager.singleton.MoneySign + ShopManager.singleton.GetProductPrice("elvizo3_bundle_newbie"));
                }
                else   //首充礼包
                {
                    uiBehaviour.m_TitleLabel.SetText(GameManager.singleton.GetUniformString("name_chest_bundle_payReward"));
                    uiBehaviour.m_newPlayer.SetVisible(false);
                    uiBehaviour.m_firstCharge.SetVisible(true);
                    uiBehaviour.m_contentLabel.SetText(GameManager.singleton.GetUniformString("text_shop_firstpay"));                 
                }
            }
				
            public bool openFormCP = false;
            /// <summary>
            /// Records whether the dialog came from a panel, so CloseWin knows where to return. The
            /// opened panel's callback re-enables the close button.
            /// </summary>
            public void Show(bool isFormCP)
            {
                openFormCP = isFormCP;
                if (openFormCP)
                {
                    GuiPanelManager panelManager = GuiPanelManager.Instance;
                    panelManager.OpenPanel("PelviVelPanel", PelviVelPanelData.New().Post(() =>
                    {
                        Debuger.Log(LOGID.Old, "ddddWMJ");
                        uiBehaviour.m_CloseButton.SetEnable(true);

                    }).ToDictionary());
                }
                    
                SetVisible(true);
            }

            /// <summary>
            /// Input stays off from the start of the Close animation until the 0.5 s timer hides
            /// the dialog and turns it back on.
            /// </summary>
            public void CloseWin()
            {
                UIInputController.Instance.inputEnabled = false;
                AudioManager.singleton.PlayNegative();
                m_Animator.Play("Close");
                TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
                    {
                        SetVisible(false);
                        // Opened from a panel, it clears the flag and returns to the previous
                        // panel. Otherwise it reopens DlgCharacters and re-enables its back
                        // control.
                        if (openFormCP)
                        {
                            openFormCP = false;
                            GuiPanelManager.Instance.BackToPreviousPanel();
                        } else
                        {
                            DlgCharacters.singleton.SetVisible(true);
                            DlgCharacters.singleton.EnableBack();
                        }
                        UIInputController.Instance.inputEnabled = true;
                    });
            }
        }
    }
}
