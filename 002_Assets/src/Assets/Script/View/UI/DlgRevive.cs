/*
 * Runs the revive prompt shown when the player dies. OnShow fills in the texts, starts a
 * five-second countdown and a sound timer that ticks once per interval, and asks GameManager what
 * a revive costs and in which currency. FixedUpdate counts down while m_bIsCounting is set; at
 * zero it hides the dialog, shows DlgResult and sends game over. Tapping the background shortens
 * the time, and the revive button either revives for free, pays with coins or diamonds, or starts
 * a store purchase. Opening the money-emergency dialog pauses the countdown, and
 * DlgMoneyEmergency's endCharge event, hooked up by SetVisible, resumes it through CountTime.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using UILib.Export;
using Client.UI.UICommon;
using Assets.Plugins.JSDataSDK;

namespace Client.UI
{
    using Client.GameMain;
    using Game;

    public class DlgRevive : DlgBase<DlgRevive, DlgReviveBehaviour>
    {
        /// <summary>
        /// Gates FixedUpdate: while false the countdown is frozen. OnShow and CountTime set it, and
        /// Revive clears it before opening the money-emergency dialog or the store.
        /// </summary>
        private bool m_bIsCounting = false;
        /// <summary>
        /// Tick budget for the PVPReviveCount sound timer. OnShow resets it to 8, and each tick
        /// plays the count sound and decrements it until it reaches 0, so at most 8 sounds play per
        /// showing.
        /// </summary>
        private int mTimeCount = 8;
        /// <summary>
        /// The two clock images whose fillAmount shows the remaining time; both are always set
        /// together.
        /// </summary>
        private Image[] mClockImages = new Image[2];


        public override string fileName { get { return "DlgRevive"; } }

        public bool IsCounting
        {
            get
            {
                return m_bIsCounting;
            }
            set
            {
                m_bIsCounting = value;
            }
        }

        public override uint Type { get { return 16u; } }

        /// <summary>
        /// Child widgets are found by hierarchy path under uiBehaviour; a missing path makes Find
        /// return null, and the GetComponent or gameObject access that follows it throws.
        /// </summary>
        public override void Init()
        {
            mClockImages[0] = uiBehaviour.transform.Find("Center/ClockImages").GetComponent<Image>();
            mClockImages[1] = uiBehaviour.transform.Find("Center/ClockImages/Image").GetComponent<Image>();
            m_costLabel = uiBehaviour.m_BtnRevive.CachedTransform.Find("Text").GetComponent<Text>();
            m_FreeLabel = uiBehaviour.m_BtnRevive.CachedTransform.Find("Free").gameObject;
            m_CoinObject = uiBehaviour.transform.Find("Center/Money/MoneyImage").gameObject;
            m_DiamondObject = uiBehaviour.transform.Find("Center/Money/DimondImage").gameObject;
            m_HeldMoneyText = uiBehaviour.transform.Find("Center/Money/MoneyText").GetComponent<Text>();
            m_HeldMoney = uiBehaviour.transform.Find("Center/Money").gameObject;
            m_costLabel.text ="10";
        }

        /// <summary>
        /// Hiding destroys the sound timer so it stops ticking. The endCharge subscription exists
        /// only while the dialog is visible, so CountTime resumes the countdown only for a shown
        /// dialog.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);

            if(false == bIsVisible)
            {
                TimerManager.Instance.DestroyTimer("PVPReviveCount");
            }

            if (bIsVisible)
            {
                DlgBase<DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton.endCharge += this.CountTime;
            }
            else
            {
                DlgBase<DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton.endCharge -= this.CountTime;
            }
        }
        /// <summary>
        /// For coins (costType 1) or diamonds (2) this is the price. For any other type
        /// GetReviveCost yields a shop ItemIndex, which OnShow replaces with the matching shop
        /// item's CostValue.
        /// </summary>
        private int cost;
        /// <summary>
        /// Currency code filled by GetReviveCost: 1 is coins and 2 is diamonds. Revive treats 7 as
        /// a store purchase, and any other value goes straight to SendRevive.
        /// </summary>
        private int costType = 0;
        private Text m_costLabel;
        /// <summary>
        /// Handler for DlgMoneyEmergency.endCharge. It resumes the countdown, re-reads cost and
        /// costType, and refreshes the held-balance text for coins or diamonds; the button caption
        /// is left as it was.
        /// </summary>
        private void CountTime()
        {
            m_bIsCounting = true;

            costType = 0;
            cost = GameManager.singleton.GetReviveCost(out costType);
            if (costType == 2)
            {
                m_HeldMoneyText.text = SaveManager.Instance.diamonds.ToString();
            }
            else if (costType == 1)
            {
                m_HeldMoneyText.text = SaveManager.Instance.coins.ToString();
            }

        }

        /// <summary>
        /// Every showing restarts from a full state: 5 seconds on the countdown, 8 sound ticks and
        /// full clock images, with the price widgets rebuilt from the current free-revive flag and
        /// cost.
        /// </summary>
        override protected void OnShow()
        {
            base.OnShow();
            uiBehaviour.m_LabelChanceTitle.SetText(GameManager.singleton.GetUniformString("text_global_reviveTimes"));
            uiBehaviour.m_LabelTip.SetText(GameManager.singleton.GetUniformString("title_global_dying"));
            uiBehaviour.m_LabelContinueTip.SetText(GameManager.singleton.GetUniformString("text_global_cntnuFrmLstChcpnt"));
            m_bIsCounting = true;
            m_gameTime = 5f;
            mTimeCount = 8;
            // On the tick that finds mTimeCount at 0, the timer destroys itself without playing a
            // sound.
            TimerManager.Instance.AddRepeatTimer("PVPReviveCount", 1, () => 
            {
                if (mTimeCount == 0)
                {
                    TimerManager.Instance.DestroyTimer("PVPReviveCount");
                    return;
                }
                AudioManager.singleton.PlayRevieCount();
                mTimeCount--;
            });

            for (int i = 0; i < mClockImages.Length; i++)
            {
                mClockImages[i].fillAmount = 1f;
            }

            // times of revive
            uiBehaviour.m_LabelChance.SetText(string.Format("{0}/{1}", GameManager.singleton.GetRemainReviveTime(), GameManager.singleton.GetMaxReviveTime()));
            
            // With a free revive, every price widget is hidden and only the Free label shows.
            // costType and cost are not refreshed in this branch; OnButtonReviveClick sends free
            // revives to FreeRevive, which does not read them.
            if (SpellsAndEffectsManager.instance.freeRevivable)
            {
                m_FreeLabel.SetActive(true);
                m_costLabel.gameObject.SetActive(false);
                uiBehaviour.m_CoinIcon.SetVisible(false);
                uiBehaviour.m_moneyTip.SetVisible(false);
                uiBehaviour.m_GemIcon.SetVisible(false);
                m_HeldMoney.SetActive(false);
            }
            else
            {
                m_costLabel.gameObject.SetActive(true);
                m_FreeLabel.SetActive(false);
                costType = 0;
                cost = GameManager.singleton.GetReviveCost(out costType);
                m_HeldMoney.SetActive(true);
                uiBehaviour.m_moneyTip.SetVisible(false);
                // Diamond price: the gem icon and diamond balance are shown, and the cost label
                // and balance text share one tint.
                if (costType == 2)
                {
                    uiBehaviour.m_GemIcon.SetVisible(true);
                    uiBehaviour.m_CoinIcon.SetVisible(false);
                    //The color of Text
                    m_costLabel.color = new Color((38.0f / 64.0f), 0.57f, 1);
                    m_CoinObject.SetActive(false);
                    m_DiamondObject.SetActive(true);
                    m_HeldMoneyText.text = SaveManager.Instance.diamonds.ToString();

                    m_HeldMoneyText.color = new Color((38.0f / 64.0f), 0.57f, 1);
                    uiBehaviour.m_BtnRevive.SetCaption(cost.ToString());
                }
                else if (costType == 1)
                {
                    // Coin price: the same layout as the diamond case, with the coin icon, the
                    // coin balance and a coin tint.
                    uiBehaviour.m_CoinIcon.SetVisible(true);
                    uiBehaviour.m_GemIcon.SetVisible(false);
                    //The color of Text
                    m_costLabel.color = new Color(1, 200.0f / 256.0f, 0);

                    m_CoinObject.SetActive(true);
                    m_DiamondObject.SetActive(false);
                    m_HeldMoneyText.text = SaveManager.Instance.coins.ToString();

                    m_HeldMoneyText.color = new Color(1, 200.0f / 256.0f, 0);
                    uiBehaviour.m_BtnRevive.SetCaption(cost.ToString());
                }
                else
                {
                    // Any other currency is a store item. cost is used as an ItemIndex into shop
                    // 7; on a match, cost becomes that item's CostValue, the caption is cleared
                    // and moneyTip shows the price ShopManager gives for its PurchaseID. With no
                    // match, moneyTip keeps only the MoneySign.
                    uiBehaviour.m_CoinIcon.SetVisible(false);
                    uiBehaviour.m_GemIcon.SetVisible(false);
                    //The color of Text
                    m_costLabel.color = new Color(1, 1, 1);
                    m_HeldMoney.SetActive(false);
                    uiBehaviour.m_moneyTip.SetVisible(true);
                    uiBehaviour.m_moneyTip.SetText(ShopManager.singleton.MoneySign);
                    DataShop data = DataShopManager.Instance.GetDataListByShopId(7).Find(x => x.ItemIndex == cost);
                    if (null != data)
                    {
                        cost = data.CostValue;
                        uiBehaviour.m_BtnRevive.SetCaption(string.Empty);
                        uiBehaviour.m_moneyTip.SetText(ShopManager.singleton.GetProductPrice(data.PurchaseID));
                    }
                }
            }
        }

        override public void FixedUpdate()
        {
            base.FixedUpdate();

            if (!IsVisible())
                return;

            if (!m_bIsCounting)
                return;

            // Worked example: starting at 5, after 3 seconds of frames m_gameTime is 2, so
            // RefreshCount gets 2 for the label and both clock images fill to 2 / 8 = 0.25.
            m_gameTime -= Time.deltaTime;
            GameManager.singleton.RefreshCount(uiBehaviour.m_LabelCountDown, m_gameTime);

            for (int i = 0; i < mClockImages.Length; i++)
            {
                mClockImages[i].fillAmount = m_gameTime / 8f;
            }

            // On timeout the dialog hides itself first, which also destroys the sound timer and
            // drops the endCharge handler. It then shows the result screen and reports game over.
            if (m_gameTime <= 0f)
            {
                SetVisible(false);

                DlgBase<DlgResult, DlgResultBehaviour>.singleton.SetVisible(true);

                GameManager.singleton.SendGameOver();
            }

        }

        /// <summary>
        /// Only the revive button and the background are wired; a tap on the background shortens
        /// the countdown.
        /// </summary>
        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnRevive.RegisterClickEventHandler(OnButtonReviveClick);

            uiBehaviour.m_SpriteBG.RegisterClickEventHandler(OnButtonDeduceTimeClick);
        }

        bool OnButtonCloseClick(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNegative();
            SetVisible(false);

            DlgBase<DlgResult, DlgResultBehaviour>.singleton.SetVisible(true);
            GameManager.singleton.SendGameOver();
            return true;
        }

        /// <summary>
        /// Each tap removes half a second, but only while more than 0.8 remains, so taps alone
        /// never end the countdown. From 0.9 a tap leaves 0.4 and further taps do nothing;
        /// FixedUpdate's own decrement still reaches zero.
        /// </summary>
        bool OnButtonDeduceTimeClick(IXUIObject uiObject)
        {
            if(m_gameTime > 0.8f)
            {
                m_gameTime -= 0.5f;
            }
            return true;
        }

        /// <summary>
        /// Seconds left on the revive countdown. FixedUpdate counts it down and background taps
        /// shorten it.
        /// </summary>
        float m_gameTime = 5f;
        /// <summary>
        /// Routes by the freeRevivable flag as it is at click time.
        /// </summary>
        bool OnButtonReviveClick(IXUIObject uiObject)
        {
            if(SpellsAndEffectsManager.instance.freeRevivable)
            {
                FreeRevive();
            }
            else
            {
                Revive();
            }
            return true;
        }
        UnityEngine.GameObject m_FreeLabel;
        UnityEngine.GameObject m_CoinObject;
        UnityEngine.GameObject m_DiamondObject;
        UnityEngine.UI.Text m_HeldMoneyText;
        UnityEngine.GameObject m_HeldMoney;

        /// <summary>
        /// A free revive still needs a remaining revive count. Hiding comes before Reborn and
        /// OnBallRevive, so the countdown and sound timer are stopped before play resumes.
        /// </summary>
        void FreeRevive()
        {
            AudioManager.singleton.PlayPositive();
            if (GameManager.singleton.GetRemainReviveTime() > 0)
            {
                SetVisible(false);

                GameController.Instance.Reborn(false);

                GameManager.singleton.OnBallRevive();
            }
            else
            {
                NotifyController.Instance.NotifyTip("No_More_Revive_Times", true);
            }
        }

        /// <summary>
        /// Paid path. With revives left, a coin or diamond price the player cannot afford pauses
        /// the countdown and opens DlgMoneyEmergency with the currency code and amount; its
        /// endCharge later resumes the countdown through CountTime. Affordable prices fall through
        /// to SendRevive, and nothing is deducted in this method.
        /// </summary>
        void Revive()
        {
            AudioManager.singleton.PlayPositive();
            if (GameManager.singleton.GetRemainReviveTime() > 0)
            {
                if (costType == 1)
                {
                    if(cost > SaveManager.Instance.coins)
                    {
                        NotifyController.Instance.NotifyTip("Not_Enough_Coins", true);
                        m_bIsCounting = false;
                        DlgMoneyEmergency dlg = DlgBase<DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton;
                        dlg.ShowUI(1, cost);
                        return;
                    }

                }
                else if (costType == 2)
                {
                    if (cost > SaveManager.Instance.diamonds)
                    {
                        NotifyController.Instance.NotifyTip("Not_Enough_Gems", true);
                        m_bIsCounting = false;
                        DlgMoneyEmergency dlg = DlgBase<DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton;
                        dlg.ShowUI(2, cost);
                        return;
                    }
                }
                else if (costType == 7)
                {
                    // cost must be fetched again because OnShow replaced the ItemIndex with the
                    // item's CostValue, and the shop lookup needs the index.
                    cost = GameManager.singleton.GetReviveCost(out costType);
                    DataShop data = DataShopManager.Instance.GetDataListByShopId(7).Find(x => x.ItemIndex == cost);
                    if (null != data)
                    {
                        // The purchase is tagged as a revive before it starts, and the countdown
                        // pauses while the store flow runs. The method returns here in every case,
                        // so this path never sends SendRevive.
                        JSData.type_bye = (int)JSData.BuyType.revive;
                        ShopManager.singleton.ShowSuperSDkPurchase(data);
                        m_bIsCounting = false;
                    }
                    else
                    {
                        NotifyController.Instance.NotifyTip("No_ShopItem", true);
                    }
                    return;
                }
                GameNetManager.singleton.SendRevive();
            }
            else
            {
                NotifyController.Instance.NotifyTip("No_More_Revive_Times", true);
            }
        }
    }
}
