/*
 * Runs a three-tab shop dialog (coins, gems, chests) whose tabs show the records DataShopManager
 * returns for shop ids 1, 2 and 3. Init creates the list entries and RegisterEvent wires the tab
 * and purchase buttons. Show then fills each entry through ShowItem, which also records which
 * entries hold the two coin gifts, and only after that analyses and redraws those gifts.
 * analyseGiftCase loads the saved claim times into shared fields, decides whether each gift can be
 * taken and sets a countdown in seconds, which Update lowers once per second. Purchases branch on
 * ShopId and CostType, and CloseWin returns to whichever screen opened the dialog.
 */
using Common;
using Client;
using Client.GameMain;
using Client.UI.UICommon;
using Common.ResMgr;
using Game;
using GameCmd;
using UI;
using UI.UICommon;
using UI.XLua;
using ALLETOR.GuiManager;
using XNetwork;
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Assets.Plugins.JSDataSDK;
namespace Client.UI
{
    /// <summary>
    /// Tab index i always pairs m_TagButtons[i], m_ItemsLsits[i], m_TagImages[i], m_TagTexts[i] and
    /// m_ItemsDatas[i], and every loop below depends on that pairing.
    /// </summary>
    public class DlgShop : DlgBase<DlgShop, DlgShopBehaviour>
    {
        public enum EnumTagType { tagType_diamond = 1 }
        private Animator m_UIAnimator;

        #region 可免费领取金币时判断逻辑

        /// <summary>
        /// True when the coin gift entry can be bought. analyseCoinGiftCase sets it, refreshCoinUI
        /// can force it off through a PlayerPrefs flag, and Update sets it when its countdown hits
        /// zero.
        /// </summary>
        public bool getCoinGiftOK = false;
        /// <summary>
        /// True when the free coin gift entry can be claimed. analyseFreeCoinGiftCase sets it, and
        /// Update sets it when freeCoinCountDownTick hits zero.
        /// </summary>
        public bool getFreeCoinGiftOK = false;
        /// <summary>
        /// Claim times in milliseconds, as read from SaveManager. A value of 0 means the gift was
        /// never taken.
        /// </summary>
        private long lastCoinGiftTick;
        private long lastFreeCoinGiftTick;
        private DateTime lastCoinGiftDate;
        private DateTime lastFreeCoinGiftDate;
        /// <summary>
        /// Seconds left until each gift unlocks. They are only meaningful while the matching OK
        /// flag is false.
        /// </summary>
        private int coinCountDownTick;
        private int freeCoinCountDownTick;
        /// <summary>
        /// Current time in milliseconds. DailyTimeController.curTime is multiplied by 1000 in
        /// analyseGiftCase, so that value is taken as seconds.
        /// </summary>
        private long currentTick;

        #endregion

        private IXUIButton[] m_TagButtons = new IXUIButton[3];
        private IXUIList[] m_ItemsLsits = new IXUIList[3];
        /// <summary>
        /// Both are assigned in ShowItem and stay null until Show has run once, yet the refresh
        /// methods use them without a check.
        /// </summary>
        private IXUIListItem coinItem;
        private IXUIListItem freeCoinItem;
        private DataShop coinDataShop;
        private Image[] m_TagImages = new Image[3];
        private Text[] m_TagTexts = new Text[3];

        /// <summary>
        /// Entry i holds the records of shop id i + 1.
        /// </summary>
        private List<DataShop>[] m_ItemsDatas = new List<DataShop>[3];

        TimeSpan oneDay = new TimeSpan(1, 0, 0, 0);

        Dictionary<DataShop, IXUIListItem> itemshop = new Dictionary<DataShop, IXUIListItem>();

        /// <summary>
        /// Per-gift accumulators of Time.deltaTime. Each is reset to 0 once it passes a second, so
        /// any overshoot beyond one second is dropped.
        /// </summary>
        private float coinOneSecond = 0;
        private float freeCoinOneSecond = 0;

        /// <summary>
        /// Set by Show. It decides whether the return button and back input start enabled and where
        /// CloseWin navigates.
        /// </summary>
        public bool openFormCP = false;

        public override string fileName
        {
            get { return "DlgShop"; }
        }

        /// <summary>
        /// Binds the tabs to their lists from the behaviour, caches each tab's Image and child
        /// Text, loads the three record lists, and creates one list entry per record.
        /// </summary>
        public override void Init()
        {
            m_UIAnimator = uiBehaviour.GetComponent<Animator>();
            m_TagButtons[0] = uiBehaviour.m_CoinsTag;
            m_TagButtons[1] = uiBehaviour.m_GemsTag;
            m_TagButtons[2] = uiBehaviour.m_ChestsTag;

            m_ItemsLsits[0] = uiBehaviour.m_CoinItemsList;
            m_ItemsLsits[1] = uiBehaviour.m_GemItemsList;
            m_ItemsLsits[2] = uiBehaviour.m_ChestItemsList;

            for (int i = 0; i < m_TagButtons.Length; ++i)
            {
                m_TagImages[i] = m_TagButtons[i].CachedGameObject.GetComponent<Image>();
                // Each tab button needs a child named "Text" holding a Text component, otherwise
                // this line throws.
                m_TagTexts[i] = m_TagButtons[i].CachedTransform.Find("Text").GetComponent<Text>();
            }

            m_ItemsDatas[0] = DataShopManager.Instance.GetDataListByShopId(1);
            m_ItemsDatas[1] = DataShopManager.Instance.GetDataListByShopId(2);
            m_ItemsDatas[2] = DataShopManager.Instance.GetDataListByShopId(3);

            for (int i = 0; i < m_TagButtons.Length; ++i)
            {
                int count = m_ItemsDatas[i].Count;
                if (i == 2)
                {
                    // The chest tab always gets exactly three entries, whatever its data count is.
                    // Later loops reach entries through GetItemByIndex with a null check, so
                    // records past the created entries are skipped.
                    count = 3;
                }
                for (int j = 0; j < count; j++)
                {
                    IXUIListItem item = m_ItemsLsits[i].AddListItem();
                    Debuger.Log(LOGID.Old, "hhhh");
                    item.SetVisible(true);
                }
            }
        }

        /// <summary>
        /// 分析是否领取了免费金币(金币只能领取一次)
        /// </summary>
        public void analyseCoinGiftCase()
        {
            Debuger.Log(LOGID.Old, "刷新UIjjj");
            getCoinGiftOK = false;
            // This reads the saved time directly, but the other branch relies on lastCoinGiftDate
            // and currentTick. Call this through analyseGiftCase, which fills those fields first.
            if (SaveManager.Instance.LastGetCoinGiftTime == 0)
            {
                Debuger.Log(LOGID.Old, "刷新UIlll");

                getCoinGiftOK = true;
            }
            else
            {
                //如果已经过了一天则可以领取金币
                if (isOneDay(DateTime.Today, lastCoinGiftDate.Date))
                {
                    // Both dates are midnights, so the check passes once the calendar day has
                    // changed. A claim at 23:59 unlocks at 00:00 the next day.
                    getCoinGiftOK = true;
                }

                Debuger.Log(LOGID.Old, "刷新UIppp");
                if (!getCoinGiftOK)
                {
                    Debuger.Log(LOGID.Old, "刷新UIhhhh");
                    long zeroTime = GetCreatetime(DateTime.Today);
                    // The countdown runs to the next local midnight. zeroTime is today's midnight
                    // in milliseconds, so at 18:00 the result is 6 hours, or 21600 seconds.
                    coinCountDownTick = (int)(zeroTime + 1000 * 60 * 60 * 24 - currentTick) / 1000;
                }
            }
        }

        /// <summary>
        /// 22 hours in milliseconds is 79,200,000, which fits in an int. The hour form below is
        /// used for the unlock test.
        /// </summary>
        public const int FREEGIFTBAG_TIME = 1000 * 60 * 60 * 22;
        public const int FREEGIFTBAG_TIME_HOUR = 22;

        /// <summary>
        /// 分析是否领取了免费金币(金币只能领取一次)
        /// </summary>
        public void analyseFreeCoinGiftCase()
        {
            getFreeCoinGiftOK = false;
            if (SaveManager.Instance.LastGetFreeCoinGiftTime == 0)
            {
                getFreeCoinGiftOK = true;
            }
            else
            {
                //如果已经过了22小时则可以领取金币
                if (GetDelHours(lastFreeCoinGiftTick, currentTick) >= FREEGIFTBAG_TIME_HOUR)
                {
                    // GetDelHours truncates, so 21 h 59 min counts as 21 and the gift stays locked
                    // until a full 22 hours have passed.
                    getFreeCoinGiftOK = true;
                }

                if (!getFreeCoinGiftOK)
                {
                    // Remaining seconds equal 22 hours minus the elapsed milliseconds, divided by
                    // 1000. A claim 20 hours ago leaves 7200 seconds.
                    freeCoinCountDownTick = (int)(FREEGIFTBAG_TIME - (currentTick - (lastFreeCoinGiftTick))) / 1000;
                    Debuger.Log(LOGID.Old, "当前的事件哈哈" + coinCountDownTick);
                }
            }
        }

        /// <summary>
        /// Entry point for the gift logic. It snapshots the current time and both saved claim
        /// times, converts the claim times to local DateTime, then runs both analyses, which read
        /// those fields.
        /// </summary>
        public void analyseGiftCase()
        {
            Debuger.Log(LOGID.Old, "刷新UI111显示");
            currentTick = DailyTimeController.Instance.curTime * 1000L;
            lastCoinGiftTick = SaveManager.Instance.LastGetCoinGiftTime;
            lastFreeCoinGiftTick = SaveManager.Instance.LastGetFreeCoinGiftTime;

            lastCoinGiftDate = ConvertIntDateTime(lastCoinGiftTick);
            lastFreeCoinGiftDate = ConvertIntDateTime(lastFreeCoinGiftTick);
            analyseCoinGiftCase();
            analyseFreeCoinGiftCase();
            Debuger.Log(LOGID.Old, "DlgShop->initGiftBagCondition  " + "getCoinGiftOK is  " + getCoinGiftOK + "  " + getFreeCoinGiftOK);
        }

        /// <summary>
        /// Reports only the free coin gift flag. Both refresh methods use it to show the tab alert
        /// badge.
        /// </summary>
        public bool hasCoinGiftCanGet()
        {
            return getFreeCoinGiftOK;
        }

        /// <summary>
        /// Must run after Init, because the purchase handlers attach to the entries Init created.
        /// </summary>
        public override void RegisterEvent()
        {
            uiBehaviour.m_ReturnButton.RegisterClickEventHandler(
                (IXUIObject sender) =>
                {
                    CloseWin();
                    return true;
                });

            m_TagButtons[0].RegisterClickEventHandler(
                (IXUIObject sender) =>
                {
                    // Opening the coin tab reloads both gift states from the save and redraws them
                    // before switching, so a claim made elsewhere is reflected.
                    analyseGiftCase();
                    refreshCoinGiftUI();
                    ClickTag(0);
                    return true;
                });

            m_TagButtons[1].RegisterClickEventHandler(
                (IXUIObject sender) =>
                {
                    ClickTag(1);
                    return true;
                });

            m_TagButtons[2].RegisterClickEventHandler(
                (IXUIObject sender) =>
                {
                    ClickTag(2);
                    return true;
                });

            // Each entry's purchase button is bound to the record at the same index in the
            // matching data list.
            for (int i = 0; i < m_TagButtons.Length; ++i)
            {
                for (int j = 0; j < m_ItemsDatas[i].Count; ++j)
                {
                    IXUIListItem item = m_ItemsLsits[i].GetItemByIndex(j);
                    if (item != null)
                    {
                        registerPurchaseButton(m_ItemsDatas[i][j], item);
                    }
                }
            }
        }

        /// <summary>
        /// When opened from the core panel, the return button and the back-key listener stay off
        /// here. The callback passed to OpenPanel in Show turns them on later. The recovery button
        /// is always hidden.
        /// </summary>
        protected override void OnShow()
        {
            uiBehaviour.m_ReturnButton.SetEnable(!openFormCP);
            if (!openFormCP)
            {
                UIInputController.Instance.AddInputListener(fileName, CloseWin);
            }
            uiBehaviour.m_RecoveryButton.SetVisible(false);
        }

        /// <summary>
        /// 从那里打开的
        /// </summary>
        /// <param name="isFormCP">true 表示从核心面板打开的 false表示默认打开的</param>
        public void Show(bool isFormCP, int tag = 0)
        {
            // Stored first, because OnShow and CloseWin both branch on it.
            openFormCP = isFormCP;

            // From the core panel, "PelviVelPanel" is opened as well. Its Post callback turns on
            // the return button and registers CloseWin as the back-input handler.
            if (openFormCP)
                GuiPanelManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New().Post(() =>
                {
                    uiBehaviour.m_ReturnButton.SetEnable(true);
                    UIInputController.Instance.AddInputListener(fileName, CloseWin);
                }).ToDictionary());
            AudioManager.singleton.PlayNetural();
            SetVisible(true);
            // ClickTag only redraws when the tag differs from m_CurrentTagIndex, which starts at
            // 0. A first Show with tag 0 leaves the tabs as the prefab has them.
            ClickTag(tag);

            // Fills every entry from its record. This is where coinItem, freeCoinItem and
            // coinDataShop are captured.
            for (int i = 0; i < m_TagButtons.Length; ++i)
            {
                for (int j = 0; j < m_ItemsDatas[i].Count; ++j)
                {
                    IXUIListItem item = m_ItemsLsits[i].GetItemByIndex(j);
                    if (item != null)
                    {
                        ShowItem(m_ItemsDatas[i][j], item);
                    }
                }
            }

            //分析是否需要显示倒计时
            analyseGiftCase();
            // Must follow the ShowItem loop, because the refresh methods use the gift entries that
            // loop captures.
            refreshCoinGiftUI();
        }

        int m_CurrentTagIndex;
        /// <summary>
        /// Resets all tabs to the folded sprite with white text and hides every list. It then
        /// unfolds the chosen tab with black text, shows its list and scrolls it to the top by
        /// zeroing the items root's anchored position.
        /// </summary>
        public void ClickTag(int tagIndex)
        {
            if (tagIndex == m_CurrentTagIndex)
            {
                return;
            }

            AudioManager.singleton.PlayNetural();

            for (int i = 0; i < m_TagButtons.Length; ++i)
            {
                m_TagImages[i].sprite = Common.Singleton<GameManager>.singleton.LoadSprite("ForShopSpriteChange/shop_tag_shopFolded");
                m_TagTexts[i].color = Color.white;
                m_ItemsLsits[i].SetVisible(false);
            }

            m_TagImages[tagIndex].sprite = Common.Singleton<GameManager>.singleton.LoadSprite("ForShopSpriteChange/shop_tag_shopUnfolded");
            m_TagTexts[tagIndex].color = Color.black;
            m_ItemsLsits[tagIndex].SetVisible(true);
            m_ItemsLsits[tagIndex].ItemsRoot.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            m_CurrentTagIndex = tagIndex;
        }


        /// <summary>
        /// Shop 2 goes straight to the SDK purchase with JSData.type_bye 2. Shop 1 sends a free
        /// item directly, uses the SDK with type_bye 7 for CostType 3, and otherwise asks for
        /// confirmation. Every other shop asks for confirmation and checks the balance that matches
        /// its CostType.
        /// </summary>
        public void registerPurchaseButton(DataShop data, IXUIListItem item)
        {
            // The entry needs a child named "PurchaseButton" that is an IXUIButton. Otherwise the
            // cast gives null and the next call throws.
            IXUIButton button = item.GetUIObject("PurchaseButton") as IXUIButton;
            button.RegisterClickEventHandler(
                delegate (IXUIObject sender)
                {
                    AudioManager.singleton.PlayPositive();
                    if (data.ShopId == 2)
                    {
                        JSData.type_bye = 2;
                        ShopManager.singleton.ShowSuperSDkPurchase(data);
                    }
                    else if (data.ShopId == 1)
                    {
                        if (data.CostValue == 0)
                        {
                            // A CostValue of 0 marks a free entry. It is sent without
                            // confirmation, and an interstitial ad is set up straight after.
                            GameNetManager.singleton.SendPurchase(data);
                            Debuger.Log(LOGID.GG, "插屏广告-----免费金币购买弹出插屏广告");
                            JSData.inst.onSetupSpotAd();
                        }
                        else
                        {
                            if (data.CostType == 3)
                            {
                                JSData.type_bye = 7;
                                ShopManager.singleton.ShowSuperSDkPurchase(data);
                            }
                            else
                            {
                                //非广告
                                DlgSecondConfirmInPurchase.singleton.Show(Common.Singleton<GameManager>.singleton.GetUniformString("name_currency_coin")
                                + "(" + data.ItemCount + ")", data.CostType, data.CostValue,
                                    delegate ()
                                    {
                                        // Only the diamond balance is checked on this path. The
                                        // shortfall passed on is cost minus diamonds, so a cost of
                                        // 50 with 30 diamonds asks for 20.
                                        if (SaveManager.Instance.diamonds < data.CostValue)
                                        {
                                            DlgMoneyEmergency.singleton.ShowUI(data.CostType, data.CostValue - SaveManager.Instance.diamonds);
                                            NotifyController.Instance.NotifyTip("text_shop_sPopCntBuyGem", true);
                                        }
                                        else
                                        {
                                            GameNetManager.singleton.SendPurchase(data);
                                        }
                                    }, null);
                            }
                        }
                    }
                    else
                    {
                        DlgSecondConfirmInPurchase.singleton.Show(Common.Singleton<GameManager>.singleton.GetUniformString(data.ItemName), data.CostType, data.CostValue,
                                    delegate ()
                                    {
                                        // CostType 1 is checked against coins and 2 against
                                        // diamonds. For example, a cost of 500 with 320 coins
                                        // shows a shortfall of 180. Any other CostType sends the
                                        // purchase with no balance check.
                                        if (data.CostType == 1 && SaveManager.Instance.coins < data.CostValue)
                                        {
                                            DlgMoneyEmergency.singleton.ShowUI(data.CostType, data.CostValue - SaveManager.Instance.coins);
                                        }
                                        else if (data.CostType == 2 && SaveManager.Instance.diamonds < data.CostValue)
                                        {
                                            DlgMoneyEmergency.singleton.ShowUI(data.CostType, data.CostValue - SaveManager.Instance.diamonds);
                                        }
                                        else
                                        {
                                            GameNetManager.singleton.SendPurchase(data);
                                        }
                                    }, null);
                    }
                    return true;
                });
        }


        /// <summary>
        /// Draws one entry from its record: name, icon, scale, discount badge, particle tint and
        /// price. It also records the two gift entries for the refresh methods.
        /// </summary>
        private void ShowItem(DataShop data, IXUIListItem item)
        {

            // Records with ItemId 10000 are the gift entries. ItemIndex 1 is the free gift, and
            // ItemIndex 2 is the coin gift, whose record is kept for its PurchaseID.
            if (data.ItemId == 10000 && data.ItemIndex == 1)
            {
                freeCoinItem = item;
            }
            if (data.ItemId == 10000 && data.ItemIndex == 2)
            {
                coinItem = item;
                coinDataShop = data;
            }

            //shop 1 coin item icon
            IXUILabel nameLabel = item.GetUIObject("Item/NameLabel") as IXUILabel;
            if (data.ShopId == 1)
            {
                nameLabel.SetText("X" + data.ItemCount);
                nameLabel.Color = new Color(1.0f, 200.0f / 256.0f, 0.0f);
            }
            //shop 2 gems item icon
            else if (data.ShopId == 2)
            {
                nameLabel.SetText("X" + data.ItemCount);
                nameLabel.Color = new Color(151.0f / 256.0f, 145.0f / 256f, 1.0f);
            }
            else
            {
                nameLabel.SetText(Common.Singleton<GameManager>.singleton.GetUniformString(data.ItemName));
                nameLabel.Color = Color.white;
            }

            Image itemSprite = item.CachedTransform.Find("Item/ItemIconSprite").GetComponent<Image>();
            itemSprite.sprite = Common.Singleton<GameManager>.singleton.LoadSprite(data.ItemIcon);
            itemSprite.SetNativeSize();

            // Applied after SetNativeSize, so chest icons end at 0.6 and all others at 0.9 of
            // their native size.
            float scaleRatio = (data.ShopId == 3 ? 0.6f : 0.9f);
            itemSprite.transform.localScale = new Vector3(scaleRatio, scaleRatio);

            GameObject discountObject = item.CachedTransform.Find("Discount").gameObject;
            if (data.ExtraCount != 0)
            {
                discountObject.SetActive(true);
                // ExtraCount is multiplied by 100 and shown with a percent sign, so a value of 1
                // shows 100%. A value of 0 hides the badge.
                discountObject.transform.Find("DiscountLabel").GetComponent<Text>().text = data.ExtraCount * 100 + "%";
            }
            else
            {
                discountObject.SetActive(false);
            }

            // Gem entries all share one tint. Chest entries are tinted by ItemIndex 1, 2 or any
            // other value, and all three particle systems in an entry get the same start colour.
            if (data.ShopId == 2 || data.ShopId == 3)
            {
                ParticleSystem[] particle = new ParticleSystem[3];
                particle[0] = item.CachedTransform.Find("Item/Effect").GetComponent<ParticleSystem>();
                particle[1] = item.CachedTransform.Find("Item/Effect/glow").GetComponent<ParticleSystem>();
                particle[2] = item.CachedTransform.Find("Item/Effect/dl").GetComponent<ParticleSystem>();
                if (data.ShopId == 2)
                {
                    for (int i = 0; i < particle.Length; i++)
                    {
                        var main = particle[i].main;
                        main.startColor = new Color(173f / 255f, 84f / 255f, 249f / 255f, 0.832f);
                    }
                }
                else if (data.ItemIndex == 1)
                {
                    for (int i = 0; i < particle.Length; i++)
                    {
                        var main = particle[i].main;
                        main.startColor = new Color(125f / 255f, 255f / 255f, 125f / 255f, 0.832f);
                    }
                }
                else if (data.ItemIndex == 2)
                {
                    for (int i = 0; i < particle.Length; i++)
                    {
                        var main = particle[i].main;
                        main.startColor = new Color(168f / 255f, 96f / 255f, 255f / 255f, 0.832f);
                    }
                }
                else
                {
                    for (int i = 0; i < particle.Length; i++)
                    {
                        var main = particle[i].main;
                        main.startColor = new Color(1, 200f / 256f, 50f / 256f, 0.832f);
                    }
                }

            }

            IXUISprite MoneyIconSprite = item.GetUIObject("Cost/MoneyIconSprite") as IXUISprite;
            IXUILabel CostLabel = item.GetUIObject("Cost/CostLabel") as IXUILabel;

            // Coin and gem prices show a currency icon, with the label shifted right to make room.
            // Any other CostType hides the icon and shows the store price from ShopManager for the
            // record's PurchaseID, prefixed by its money sign.
            if (data.CostType == 1 || data.CostType == 2)
            {
                MoneyIconSprite.SetVisible(true);
                CostLabel.CachedTransform.localPosition = new Vector3(30.0f, 0);
                CostLabel.SetText(data.CostValue.ToString());
                if (data.CostType == 1)
                {
                    CostLabel.Color = new Color(1.0f, 200.0f / 256.0f, 0.0f);
                    MoneyIconSprite.SetSprite(Common.Singleton<GameManager>.singleton.LoadSprite("ItemIcons/global_icon_coin"));
                }
                else
                {
                    CostLabel.Color = new Color(151.0f / 256.0f, 145.0f / 256f, 1.0f);
                    MoneyIconSprite.SetSprite(Common.Singleton<GameManager>.singleton.LoadSprite("ItemIcons/global_icon_gem"));
                }
            }
            else
            {
                MoneyIconSprite.SetVisible(false);
                CostLabel.CachedTransform.localPosition = Vector3.zero;
                Debuger.Log(LOGID.Old, "显示商品价格");
                CostLabel.SetText(Common.Singleton<ShopManager>.singleton.MoneySign + Common.Singleton<ShopManager>.singleton.GetProductPrice(data.PurchaseID));
                CostLabel.Color = Color.white;
            }
        }

        /// <summary>
        /// Input stays disabled until the 0.5 s timer fires, which spans the Exit animation. The
        /// timer then hides the dialog, re-enables input, and either returns to the previous panel
        /// (clearing openFormCP) or reshows DlgCharacters.
        /// </summary>
        private void CloseWin()
        {
            UIInputController.Instance.inputEnabled = false;

            AudioManager.singleton.PlayNegative();
            m_UIAnimator.Play("Exit");

            TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, () =>
            {
                SetVisible(false);
                if (openFormCP)
                {
                    openFormCP = false;
                    GuiPanelManager.Instance.BackToPreviousPanel();
                }
                else
                {
                    DlgCharacters.singleton.SetVisible(true);
                    DlgCharacters.singleton.EnableBack();
                }


                UIInputController.Instance.inputEnabled = true;
            });
        }

        string coinStr;
        string freeCoinStr;
        /// <summary>
        /// 刷新免费金币礼包的UI
        /// </summary>
        public void refreshFreeCoinUI()
        {
            // freeCoinItem must already be set by ShowItem, so call this only after Show.
            IXUIListItem item = freeCoinItem;
            IXUISprite MoneyIconSprite = item.GetUIObject("Cost/MoneyIconSprite") as IXUISprite;
            IXUILabel CostLabel = item.GetUIObject("Cost/CostLabel") as IXUILabel;
            IXUISprite ImageOrange = item.GetUIObject("PurchaseButton/Image") as IXUISprite;
            IXUISprite ImageGray = item.GetUIObject("PurchaseButton/ImageLocked") as IXUISprite;
            IXUIButton purchaseButton = item.GetUIObject("PurchaseButton") as IXUIButton;

            // Both states hide the money icon and shift the label left. Claimable shows the free
            // text with an enabled button. Locked shows the countdown with a disabled button and
            // the gray image.
            if (getFreeCoinGiftOK)
            {
                MoneyIconSprite.SetVisible(false);
                CostLabel.CachedTransform.localPosition = new Vector3(-30f, 0);
                CostLabel.SetText(Common.Singleton<GameManager>.singleton.GetUniformString("text_shop_freecoin"));
                CostLabel.Color = Color.white;

                purchaseButton.SetEnable(true);
                ImageOrange.SetVisible(true);
                ImageGray.SetVisible(false);
            }
            else
            {
                MoneyIconSprite.SetVisible(false);
                CostLabel.CachedTransform.localPosition = new Vector3(-30f, 0);
                // The seconds are split as h:m:s, so 3725 gives 01:02:05 and 7200 gives 02:00:00.
                // The hour value also goes through % 60.
                long Hour = (this.freeCoinCountDownTick / 60 / 60) % 60;
                long Minutes = (this.freeCoinCountDownTick / 60) % 60;
                long Seconds = (this.freeCoinCountDownTick) % 60;
                freeCoinStr = string.Format("{0:d2}:{1:d2}:{2:d2}", Hour, Minutes, Seconds);
                CostLabel.SetText(freeCoinStr);
                CostLabel.Color = Color.white;

                purchaseButton.SetEnable(false);
                ImageOrange.SetVisible(false);
                ImageGray.SetVisible(true);
            }
            // The badge follows the free gift state only.
            uiBehaviour.m_ShopTagAlert.SetVisible(hasCoinGiftCanGet());
        }

        /// <summary>
        /// 刷新金币礼包的UI
        /// </summary>
        public void refreshCoinUI()
        {
            Debuger.Log(LOGID.Old, "刷新UI222显示");
            IXUIListItem item = coinItem;
            IXUISprite MoneyIconSprite = item.GetUIObject("Cost/MoneyIconSprite") as IXUISprite;
            IXUILabel CostLabel = item.GetUIObject("Cost/CostLabel") as IXUILabel;
            IXUISprite ImageOrange = item.GetUIObject("PurchaseButton/Image") as IXUISprite;
            IXUISprite ImageGray = item.GetUIObject("PurchaseButton/ImageLocked") as IXUISprite;
            IXUIButton purchaseButton = item.GetUIObject("PurchaseButton") as IXUIButton;
            // A stored value of 1 forces the locked state for this refresh. The locked branch then
            // deletes the key, so it applies once, until it is written again.
            if(PlayerPrefs.GetInt("budansuc") == 1)
            {
                getCoinGiftOK = false;
            }
            if (getCoinGiftOK)
            {
                Debuger.Log(LOGID.Old, "刷新UI222dd显示");
                MoneyIconSprite.SetVisible(false);
                // In the claimable state the label shows the coin gift's store price, centred with
                // no icon.
                CostLabel.CachedTransform.localPosition = Vector3.zero;
                //商品购买列表
                CostLabel.SetText(Common.Singleton<ShopManager>.singleton.MoneySign + Common.Singleton<ShopManager>.singleton.GetProductPrice(coinDataShop.PurchaseID));
                CostLabel.Color = Color.white;


                purchaseButton.SetEnable(true);
                ImageOrange.SetVisible(true);
                ImageGray.SetVisible(false);
            }
            else
            {
                MoneyIconSprite.SetVisible(false);
                CostLabel.CachedTransform.localPosition = new Vector3(-30f, 0);
                // Same h:m:s split as the free gift. At 18:00 the 21600-second countdown shows
                // 06:00:00.
                long Hour = (this.coinCountDownTick / 60 / 60) % 60;
                long Minutes = (this.coinCountDownTick / 60) % 60;
                long Seconds = (this.coinCountDownTick) % 60;
                coinStr = string.Format("{0:d2}:{1:d2}:{2:d2}", Hour, Minutes, Seconds);
                CostLabel.SetText(coinStr);
                CostLabel.Color = Color.white;

                purchaseButton.SetEnable(false);
                ImageOrange.SetVisible(false);
                ImageGray.SetVisible(true);
                //删掉这行代码 下次oninit 检查时 会把无免费次数变为true    因为有无广告第二次购买 每次进入商店为0 涉及金币充值 需要逻辑判断
                PlayerPrefs.DeleteKey("budansuc");
                Debuger.Log(LOGID.Old, "刷新UI333显示");
            }
            uiBehaviour.m_ShopTagAlert.SetVisible(hasCoinGiftCanGet());
        }

        /// <summary>
        /// Coin gift first, then free gift. Both need ShowItem to have captured their entries.
        /// </summary>
        public void refreshCoinGiftUI()
        {
            refreshCoinUI();
            refreshFreeCoinUI();
        }

        /// <summary>
        /// Each locked gift counts down once per accumulated second and redraws its entry. Reaching
        /// exactly zero sets its flag, which stops its branch and shows the claimable state.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (!getFreeCoinGiftOK)
            {
                freeCoinOneSecond += Time.deltaTime;
                if (freeCoinOneSecond >= 1f)
                {
                    freeCoinCountDownTick--;

                    //时分秒的显示方式
                    long Hour = (this.freeCoinCountDownTick / 60 / 60) % 60;
                    long Minutes = (this.freeCoinCountDownTick / 60) % 60;
                    long Seconds = (this.freeCoinCountDownTick) % 60;
                    freeCoinStr = string.Format("{0:d2}:{1:d2}:{2:d2}", Hour, Minutes, Seconds);

                    // Only an exact zero unlocks the gift here. The entry is redrawn either way,
                    // so the label tracks every tick.
                    if (freeCoinCountDownTick == 0)
                    {
                        getFreeCoinGiftOK = true;

                    }
                    refreshFreeCoinUI();
                    freeCoinOneSecond = 0;
                }
            }

            if (!getCoinGiftOK)
            {
                coinOneSecond += Time.deltaTime;
                if (coinOneSecond >= 1f)
                {
                    coinCountDownTick--;

                    //时分秒的显示方式
                    long Hour = (this.coinCountDownTick / 60 / 60) % 60;
                    long Minutes = (this.coinCountDownTick / 60) % 60;
                    long Seconds = (this.coinCountDownTick) % 60;
                    coinStr = string.Format("{0:d2}:{1:d2}:{2:d2}", Hour, Minutes, Seconds);

                    if (coinCountDownTick == 0)
                    {
                        getCoinGiftOK = true;
                    }
                    refreshCoinUI();
                    coinOneSecond = 0;
                }
            }
        }

        /// <summary>
        /// 将Unix时间戳换为DateTime类型时间
        /// </summary>
        /// <param name="d">double 型数字</param>
        /// <returns>DateTime</returns>
        public static DateTime ConvertIntDateTime(double d)
        {
            DateTime time = DateTime.MinValue;
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new
                 System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            time = startTime.AddMilliseconds(d);
            return time;
        }

        /// <summary>
        /// 计算两个时间差（小时）
        /// </summary>
        /// <param name="StartTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static int GetDelHours(long StartTime, long endTime)
        {
            DateTime time1 = ConvertIntDateTime(endTime);
            DateTime time2 = ConvertIntDateTime(StartTime);
            TimeSpan span = time1 - time2;
            return (int)span.TotalHours;
        }

        /// <summary>
        /// Same as GetDelHours but in whole minutes, so 90.5 minutes gives 90.
        /// </summary>
        public static int GetDelMinutes(long StartTime, long endTime)
        {
            DateTime time1 = ConvertIntDateTime(endTime);
            DateTime time2 = ConvertIntDateTime(StartTime);
            TimeSpan span = time1 - time2;
            return (int)span.TotalMinutes;
        }

        /// <summary>
        /// Inverse of ConvertIntDateTime: the tick difference from the local epoch becomes
        /// milliseconds, since one tick is 100 ns. Passing the result back to ConvertIntDateTime
        /// gives the same time.
        /// </summary>
        public long GetCreatetime(DateTime time)
        {
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new
                  System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            long t = (time.Ticks - startTime.Ticks) / 10000;            //除10000调整为13位
            return t;
        }

        /// <summary>
        /// True when startTime is at least 24 hours after endTime. With two midnights this means
        /// they fall on different calendar days.
        /// </summary>
        public bool isOneDay(DateTime startTime, DateTime endTime)
        {
            return startTime - endTime >= oneDay;
        }
    }
}
