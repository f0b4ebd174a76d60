/*
 * Dialog for opening a chest before its timer ends. ShowUI shows the chest icon, the remaining
 * time and a diamond cost derived from it. While the chest is counting, a one-second repeat timer
 * updates the time and cost. Paying sends an open request for the chest's slot. The ad button
 * plays a video, and the video-close handler, attached only while the dialog is visible, confirms
 * and sends an ad reward request for the same slot.
 */
namespace Client.UI
{
    using UICommon;
    using GameMain;
    using Common;
    using Game;
    using UnityEngine;
    using UnityEngine.UI;
    using XPlugin;

    public class DlgOpenChestNow : DlgBase<DlgOpenChestNow, DlgOpenChestNowBehaviour>
    {
        /// <summary>
        /// Seconds left on the chest; the repeat timer decrements it until it reaches zero.
        /// </summary>
        private uint m_TimeCount;
        /// <summary>
        /// Chest slot sent with the open and ad reward requests; ShowUI also uses it to place the
        /// arrow.
        /// </summary>
        private uint m_ChestPosition;
        /// <summary>
        /// Diamond price, recomputed from m_TimeCount on every tick.
        /// </summary>
        private int m_OpenChestCost;
        private RectTransform m_Arrow;
        private Button m_CloseButton;

        public override string fileName { get { return "DlgOpenChestNow"; } }

        public override void Init()
        {
            m_Arrow = uiBehaviour.transform.Find("BG/Arrow").GetComponent<RectTransform>();
            m_CloseButton = uiBehaviour.transform.GetComponent<Button>();
        }

        protected override void OnShow()
        {
            base.OnShow();

            RefreashAdButtonSatate();
        }

        /// <summary>
        /// The ad button shows only while AdsRewardBoxCount is below 10 and a video ad is reported
        /// as available.
        /// </summary>
        public void RefreashAdButtonSatate()
        {
            if (AccountDataManager.singleton.AdsRewardBoxCount < 10)
            {
                if (msyandroidCallback.videoAdv)
                {
                    uiBehaviour.m_ADButton.SetVisible(true);
                }
                else
                {
                    Debuger.Log(LOGID.Old, "没有请求到广告");
                    uiBehaviour.m_ADButton.SetVisible(false);
                }
            }
            else
                uiBehaviour.m_ADButton.SetVisible(false);
        }

        /// <summary>
        /// Attaches the video-close handler when the dialog is shown and detaches it when hidden,
        /// so the handler runs only while the dialog is open.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            if (bIsVisible)
            {
                Debuger.Log(LOGID.Old, "注册减宝箱时间广告回调事件");
                AbsBehaviour<VideoAPI>.Instance.AddCloseVideoEvent(OnVideoRewardHandler);
            }
            else
            {
                Debuger.Log(LOGID.Old, "移除减宝箱时间广告回调事件");
                AbsBehaviour<VideoAPI>.Instance.RemoveCloseVideoEvent(OnVideoRewardHandler);
            }
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnOpenByCash.RegisterClickEventHandler(delegate(IXUIObject sender)
            {
                // With too few diamonds, the shortfall goes to the emergency dialog; for example,
                // a cost of 6 with 4 diamonds passes 2.
                if (SaveManager.Instance.diamonds < m_OpenChestCost)
                {
                    AudioManager.singleton.PlayNegative();
                    DlgMoneyEmergency.singleton.ShowUI(2, m_OpenChestCost - SaveManager.Instance.diamonds);
                    return false;
                }
                AudioManager.singleton.PlayPositive();
                // The request is sent only when logged in; no diamonds are deducted in this
                // handler.
                if (!GameNetManager.singleton.IsLogin)
                {
                    return false;
                }
                GameNetManager.singleton.SendChestOpen(m_ChestPosition);
                return true;
            });

            m_CloseButton.onClick.AddListener(() =>
            {
                SetVisible(false);
            });

            uiBehaviour.m_BtnOpenByAD.RegisterClickEventHandler(OnButtonShowVideo);
        }

        private bool OnButtonShowVideo(IXUIObject uiObject)
        {
            AudioManager.singleton.PlayPositive();
            if (msyandroidCallback.videoAdv)
            {
                Debuger.Log(LOGID.Old, "播放视频广告");

                Assets.Plugins.JSDataSDK.JSData.inst.onSetupSpotAd();
            }
            return true;
        }

        public void ShowUI(uint chestId, uint seconds, uint position, bool isCounting)
        {
            SetVisible(true);

            uiBehaviour.m_MoneyCountText.SetText(string.Empty);

            DataItem dataItem = DataItemManager.Instance.GetDataByItemId((int)chestId);

            uiBehaviour.m_ChestIconImage.SetSprite(Singleton<GameManager>.singleton.LoadSprite(dataItem.Icon));

            // Arrow x is (position - 4) * 230, so position 5 gives 230. Positions below 4 wrap in
            // uint arithmetic, but the default unchecked int cast gives the negative offset, for
            // example -460 for position 2.
            m_Arrow.anchoredPosition = new Vector3((int)((position - 4) * 230), 0);

            m_TimeCount = seconds;
            m_ChestPosition = position;
            uiBehaviour.m_TimeText.SetText(PublicMethods.singleton.TimeToString(m_TimeCount));

            // The cost display is hidden when no time is left.
            uiBehaviour.m_MoneyIconImage.SetVisible(m_TimeCount != 0);
            uiBehaviour.m_MoneyCountText.SetVisible(m_TimeCount != 0);

            // Integer division gives the cost: 0 to 899s costs 2, 900s costs 4, and 3600s costs
            // 10.
            m_OpenChestCost = (int)(m_TimeCount / 900 + 1) * 2;
            uiBehaviour.m_MoneyCountText.SetText(m_OpenChestCost.ToString());

            // A chest that is not counting keeps its static values; any running countdown is
            // stopped and the ad button is hidden.
            if (!isCounting)
            {
                TimerManager.Instance.DestroyTimer("DlgOpenChest");
                uiBehaviour.m_ADButton.SetVisible(false);
                return;
            }

            RefreashAdButtonSatate();

            // At zero the timer stops itself and hides the cost; otherwise it drops one second and
            // refreshes the time and cost.
            TimerManager.Instance.AddRepeatTimer("DlgOpenChest", 1f, () =>
            {
                if (m_TimeCount == 0)
                {
                    TimerManager.Instance.DestroyTimer("DlgOpenChest");
                    uiBehaviour.m_MoneyIconImage.SetVisible(false);
                    uiBehaviour.m_MoneyCountText.SetVisible(false);
                    return;
                }
                m_TimeCount--;
                uiBehaviour.m_TimeText.SetText(PublicMethods.singleton.TimeToString(m_TimeCount));
                m_OpenChestCost = (int)(m_TimeCount / 900 + 1) * 2;
                uiBehaviour.m_MoneyCountText.SetText(m_OpenChestCost.ToString());
            });
        }

        /// <summary>
        /// Asks for confirmation, and a confirmed choice sends the ad reward request for this slot.
        /// The dialog hides right away, which also detaches this handler.
        /// </summary>
        private void OnVideoRewardHandler()
        {
            Debuger.Log(LOGID.Old, "触发减宝箱时间广告回调事件");
            NotifyController.Instance.NotifyOKDlg("title_global_popTitle", "text_ad_skipTip", () =>
            {
                GameNetManager.singleton.SendAdVideoReward(EnumAdRewardType.eAdRewardType_TreasureBox, m_ChestPosition);
            });
            SetVisible(false);
        }

        /// <summary>
        /// Shows the video once and then unregisters itself, so each registration plays a single
        /// video.
        /// </summary>
        private void OnVideoLoadedHandler()
        {
            XPluginAPI.instance.ShowUMVideo();
            XPluginAPI.instance.UnRegisterVideoLoadedEvent(OnVideoLoadedHandler);
        }
    }
}
