/*
 * Avatar selection screen: a snapping scroll list with one AvatarItem per DataAvatar entry, and a
 * panel whose buttons follow the selected card. Awake reads the avatar list and gives the snapper
 * one screen per entry. Start positions the content, builds the items, and wires scroll events,
 * buttons and account events. Scroll events keep mSelectedIndex in step and toggle each item's
 * isStill. ShowSelected rebuilds the panel for the unlocked-in-use, unlocked or locked state. The
 * purchase button checks login state, then branches on the shop row's cost type to check the
 * balance, ask for confirmation or start a platform purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game;
using Client.UI;
using Client.UI.UICommon;
using Common;
using Client;
using Client.UI.Command;
using Client.GameMain;

/// <summary>
/// 选择头像界面
/// </summary>
public class UIAvatars : MonoBehaviour
{
    public Button unlockByPurchaseButton;
    public Button unlockByChestButton;
    public Button unlockByMissionButton;
    public Button applyButton;
    /// <summary>
    /// 图片
    /// </summary>
    public Image moneyImage;
    /// <summary>
    /// 显示钱的数量（int）
    /// </summary>
    public Text moneyCostText;

    /// <summary>
    /// 显示外币符号
    /// </summary>
    public Text moneyCostTextTip;
    public Text descriptionText;
    public GameObject money;
    public GameObject applied;
    public GameObject avatarInfo;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public ScrollRect scrollRect;
    private ScrollRectSnap scrollRectSnap;
    public AvatarItem itemObj;
    private List<AvatarItem> mItemsList = new List<AvatarItem>();

    public Image Recorvemage;

    private bool buyRelod = false;
    private int mSelectedIndex;
    private bool mInitialiazed;
    private List<DataAvatar> mDataList;

    void Awake()
    {
        mDataList = DataAvatarManager.Instance.DataList;
        scrollRectSnap = scrollRect.GetComponent<ScrollRectSnap>();
        // One snap stop per avatar, set in Awake so it is in place before Start builds the items.
        scrollRectSnap.screens = mDataList.Count;
    }

    void Start()
    {
        mSelectedIndex = AccountDataManager.singleton.avatarIndex;
        // Uses a fixed 125-unit step per item, so avatar index 2 puts the content at x = -250.
        scrollRect.content.anchoredPosition = new Vector2(-125 * mSelectedIndex, 0);

        // Items are created in data order, so mItemsList[i] matches mDataList[i]. ShowSelected and
        // EndScroll index both lists with the same value.
        for (int i = 0; i < mDataList.Count; i++)
        {
            AvatarItem itemObj1 = Instantiate(itemObj, scrollRect.content);
            itemObj1.Show(mDataList[i], i);
            mItemsList.Add(itemObj1);
        }

        // ShowSelected reads mItemsList[mSelectedIndex], so it can only run after the loop has
        // filled the list.
        ShowSelected();
        scrollRectSnap.StartScrollingEvent += StartScroll;
        scrollRectSnap.ScrollingEvent += Scrolling;
        scrollRectSnap.EndScrollingEvent += EndScroll;

        unlockByPurchaseButton.onClick.AddListener(() =>
        {
            // While a login is in progress the click only shows a tip.
            if (Common.Singleton<GameNetManager>.singleton.IsLoginning)
            {
                Client.UI.NotifyController.Instance.NotifyTip("正在登录中......");
                return;
            }

            // When logged out, the OK dialog's callback shows loading. It reconnects only if still
            // not logged in and the network state is not Connected; otherwise it shows a
            // reconnect-success tip.
            if (!Common.Singleton<GameNetManager>.singleton.IsLogin)
            {
                //失去了连接提示
                Client.UI.NotifyController.Instance.NotifyOKDlg("title_global_networkFail", "text_global_networkFail", ()=> {
                    Client.UI.UICommon.DlgBase<DlgCommonLoading, DlgCommonLoadingBehaviour>.singleton.SetVisible(true);
                    if (!GameNetManager.singleton.IsLogin && pelvivel.NetworkMgr.Instance.NetState != pelvivel.netState.Connected)
                    {
                        GameNetManager.singleton.ConnectToServerWithTips();
                    }
                    else
                    {
                        NotifyController.Instance.NotifyTip("text_global_tipRcnnctSucc");
                    }
                }, "WeakNetwork");
                return;
            }

            // The shop row is looked up by the avatar id; with no row the click does nothing.
            DataShop sData = DataShopManager.Instance.GetDataByItemId(mDataList[mSelectedIndex].AvatarId);
            Debuger.Log(LOGID.Old, "传入的" + mSelectedIndex);

            if (sData == null)
            {
                return;
            }

            Debuger.Log(LOGID.Old, "需要的花费数量" + sData.CostValue + "当前物品类型" + sData.CostType);

            // CostType 1 compares against coins and 2 against diamonds. 3 hands off to the
            // platform purchase with no balance check, and any other value ends the click.
            int needValue = sData.CostValue;//需要的钱数
            int currnetValue = 0;//当前角色身上的金币或者钻石

            //判断需要的数据是钻石还是金币

            if (sData.CostType == 1)
            {
               currnetValue = SaveManager.Instance.coins;
               Debuger.Log(LOGID.Old, "金币购买需要花费的金币" + currnetValue);
            }
            else if (sData.CostType == 2)
            {
                currnetValue = SaveManager.Instance.diamonds;
            }
            else if (sData.CostType == 3)
            {
                Assets.Plugins.JSDataSDK.JSData.type_bye = 1;
                Common.Singleton<ShopManager>.singleton.ShowSuperSDkPurchase(sData);
                return;
            }
            else
            {
                return;
            }

            // Example: cost 500 with 320 coins opens DlgMoneyEmergency with type 1 and a shortfall
            // of 180.
            if (currnetValue < needValue)//钱币不够
            {
                Debuger.Log(LOGID.Old, "货币不足");
                DlgBase<DlgMoneyEmergency, DlgMoneyEmergencyBehaviour>.singleton.ShowUI(sData.CostType, needValue - currnetValue);
            }
            else
            {
                    // SendPurchase runs only from the confirm callback; null is passed for the
                    // other callback.
                    DlgBase<DlgSecondConfirmInPurchase, DlgSecondConfirmInPurchaseBehaviour>.singleton.Show(
                        GameManager.singleton.GetUniformString(sData.ItemName),
                        sData.CostType, 
                        needValue, 
                        () =>
                        {
                            GameNetManager.singleton.SendPurchase(sData);
                        }, 
                        null);
            }
                
        });

        unlockByMissionButton.onClick.AddListener(() =>
        {
        });

        unlockByChestButton.onClick.AddListener(() =>
        {
        });

        applyButton.onClick.AddListener(() =>
        {
            // The panel is not refreshed here; onAvatarModified, subscribed below, calls
            // ShowSelected when the change comes back.
            GameNetManager.singleton.SendModifyAvatar((uint)mDataList[mSelectedIndex].AvatarId);
        });

        AccountDataManager.singleton.onAvatarModified += ShowSelected;
        AccountDataManager.singleton.onAvatarUnlocked += OnAvatarUnlocked;

        // Unity calls OnEnable before Start on first activation, so this flag makes that first
        // OnEnable return before the items exist.
        mInitialiazed = true;
    }

    private void OnEnable()
    {
        if (!mInitialiazed)
        {
            return;
        }

        // Each time the screen reappears, selection and scroll position return to the account's
        // current avatar.
        mSelectedIndex = AccountDataManager.singleton.avatarIndex;
        ShowSelected();
        scrollRect.content.anchoredPosition = new Vector2(-125 * mSelectedIndex, 0);
    }

    /// <summary>
    /// Every item has isStill cleared while the list moves, and EndScroll sets it back.
    /// </summary>
    private void StartScroll(int index)
    {
        for (int i = 0; i < mItemsList.Count; i++)
        {
            mItemsList[i].isStill = false;
        }
    }

    private void Scrolling(int index)
    {
        // Only a change of index refreshes the panel, so repeated events for the same card cost
        // nothing.
        if (index == mSelectedIndex)
        {
            return;
        }
        mSelectedIndex = index;
        // Example with 10 avatars: index 5 shows both arrows, index 8 hides the right one and
        // index 2 hides the left one.
        leftArrow.SetActive(mSelectedIndex > 3);
        rightArrow.SetActive(mSelectedIndex < mDataList.Count - 3);
        ShowSelected();
    }

    private void EndScroll(int index)
    {
        for (int i = 0; i < mItemsList.Count; i++)
        {
            mItemsList[i].isStill = true;
        }
        // isStill is restored before Scrolling runs. Then the item at the final index, which must
        // be in range of mItemsList, gets OnAvatarSelected.
        Scrolling(index);

        mItemsList[index].OnAvatarSelected();
    }

    private void ShowSelected()
    {
        DataAvatar dData = mDataList[mSelectedIndex];
        Debuger.Log(LOGID.Old, "数量" + mItemsList.Count + "aData" + dData.AvatarId);
        Debuger.Log(LOGID.Old, mItemsList[mSelectedIndex].isUnlocked + "ddd");
        /// 解锁状态下
        if (mItemsList[mSelectedIndex].isUnlocked)
        {
            Debuger.Log(LOGID.Old, 111111);
            /// 选中状态
            if (mItemsList[mSelectedIndex].inUsing)
            {
                Debuger.Log(LOGID.Old, 22222);
                applyButton.gameObject.SetActive(false);
                avatarInfo.SetActive(true);
                unlockByChestButton.gameObject.SetActive(false);
                unlockByMissionButton.gameObject.SetActive(false);
                unlockByPurchaseButton.gameObject.SetActive(false);
                descriptionText.gameObject.SetActive(false);
                money.SetActive(false);
                applied.SetActive(true);
            }
                /// 非选中状态
            else
            {
                Debuger.Log(LOGID.Old, 3333);
                // Only applyButton and avatarInfo change here. The unlock buttons, description,
                // money and applied objects keep the state the previous call left.
                applyButton.gameObject.SetActive(true);
                avatarInfo.SetActive(false);
            }
        }
        /// 未解锁状态
        else
        {
            Debuger.Log(LOGID.Old, 4444);
            applyButton.gameObject.SetActive(false);
            avatarInfo.SetActive(true);
            applied.SetActive(false);

            // A Source outside these three cases leaves the unlock widgets as they were.
            switch (dData.Source)
            {
                /// 商店解锁状态
                /// 购买解
                case (int)UnlockSource.UnlockSourcePurchase:
                    Debuger.Log(LOGID.Old, 5555);
                    unlockByPurchaseButton.gameObject.SetActive(true);
                    unlockByChestButton.gameObject.SetActive(false);
                    unlockByMissionButton.gameObject.SetActive(false);
                    descriptionText.gameObject.SetActive(false);

                    money.SetActive(true);
                    moneyCostTextTip.gameObject.SetActive(false);
                    moneyImage.gameObject.SetActive(true);
                    moneyCostText.text = dData.CostValue.ToString();
                    // Coins show the coin icon in an orange-yellow tint and diamonds the gem icon
                    // in a blue-violet tint. Any other cost type hides the icon and shows a store
                    // price with a currency sign.
                    if (dData.CostType == (int)CurrencyType.COIN)
                    {
                        Debuger.Log(LOGID.Old, 66666);
                        moneyImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/global_icon_coin");
                        moneyCostText.color = new Color(255f / 255f, 200 / 255f, 0f / 255f);
                    }
                    else if (dData.CostType == (int)CurrencyType.DIAMOND)
                    {
                        Debuger.Log(LOGID.Old, 777);
                        moneyImage.sprite = GameManager.singleton.LoadSprite("ItemIcons/global_icon_gem");
                        moneyCostText.color = new Color(140f / 255f, 132f / 255f, 255f / 255f);
                    }
                    else
                    {

                        moneyImage.gameObject.SetActive(false);
                        moneyCostTextTip.gameObject.SetActive(true);
                        moneyCostText.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
                        // The store price from GetProductPrice, found through the shop row's
                        // PurchaseID, replaces this text two statements below.
                        moneyCostText.text=(dData.CostValue / 10000f).ToString();

                        DataShop sData = DataShopManager.Instance.GetDataByItemId(dData.AvatarId);
                        moneyCostText.text = Common.Singleton<ShopManager>.singleton.GetProductPrice(sData.PurchaseID);
                        moneyCostTextTip.text = Common.Singleton<ShopManager>.singleton.MoneySign;
                        Debuger.Log(LOGID.Old, "货币符号"+Common.Singleton<ShopManager>.singleton.MoneySign);
                    }
                    break;
                

                case (int)UnlockSource.UnlockSourceChest:
                    Debuger.Log(LOGID.Old, 555557);
                    unlockByChestButton.gameObject.SetActive(true);
                    unlockByMissionButton.gameObject.SetActive(false);
                    unlockByPurchaseButton.gameObject.SetActive(false);

                    descriptionText.gameObject.SetActive(true);
                    descriptionText.text = "Chest!";

                    money.SetActive(false);
                    break;

                case (int)UnlockSource.UnlockSourceMission:
                    Debuger.Log(LOGID.Old, 5555555);
                    unlockByMissionButton.gameObject.SetActive(true);
                    unlockByChestButton.gameObject.SetActive(false);
                    unlockByPurchaseButton.gameObject.SetActive(false);

                    descriptionText.gameObject.SetActive(true);
                    descriptionText.text = "Mission!";

                    money.SetActive(false);
                    break;
            }
        }
    }

    private void OnAvatarUnlocked(int avatarId)
    {
        // Only an unlock of the avatar now selected needs the panel redrawn.
        if (avatarId != mDataList[mSelectedIndex].AvatarId)
        {
            return;
        }
        ShowSelected();
    }
}
