/*
 * Runs a mail window. It lists the mails held by MailsDataManager and shows the selected mail's
 * title, date, text and attachment items. It sends read, receive, delete and auto-delete requests
 * through GameNetManager. Making the window visible subscribes to the data manager's list-update,
 * delete, read and attachment events, and hiding it unsubscribes, so those events redraw the list
 * or the detail panel. m_CurrentMailIndex ties the list selection to the detail panel, the buttons
 * and the event handlers, which ignore events for any other mail. Receive-all chains claims:
 * StartToReceieveAll selects and claims the first unclaimed mail, and the reward dialog's
 * callback, ReceieveAll, starts the next claim until ReceieveAllAble says none remain.
 */
using Client.GameMain;
using Client.UI.UICommon;
using Common;
using Elvizo;
using Game;
using UILib.Export;
using UnityEngine;
using UnityEngine.UI;
using Assets.Plugins.JSDataSDK;

namespace Client.UI
{
    public class DlgMails : DlgBase<DlgMails, DlgMailsBehaviour>
    {
        public override string fileName
        {
            get { return "DlgMails"; }
        }

        /// <summary>
        /// Animator on the window root; CloseWin plays its "Exit" state before hiding the window.
        /// </summary>
        Animator m_UIAnimator;

        GameObject m_NoMails;

        GameObject m_MailDetailEmpty;
        GameObject m_MailDetailInfo;
        GameObject m_ItemsDisplay;
        GameObject m_ReceievedMark;
        GameObject m_AutoDeleteTimeSelectPanel;

        /// <summary>
        /// Images of the short, middle and long auto-delete buttons, in that order (7, 15 and 30
        /// days); the settings button swaps their sprites to mark the current choice.
        /// </summary>
        Image[] m_DeleteTimeSetButtonSprites = new Image[3];

        /// <summary>
        /// Position in MailsDataManager.instance.mails of the mail shown in the detail panel, or -1
        /// when none is selected, as ResetUI sets it. The receive and delete handlers and
        /// HandleItemItem index the mail lists with it.
        /// </summary>
        int m_CurrentMailIndex = -1;


        /// <summary>
        /// The return button starts disabled; Show enables it again in the callback it passes to
        /// OpenPanel.
        /// </summary>
        protected override void OnShow()
        {
            uiBehaviour.m_ReturnButton.SetEnable(false);
            
        }

        /// <summary>
        /// Caches child objects by hierarchy path once, so these paths must match the window's
        /// layout; the three Image components are stored in short, middle, long order to line up
        /// with the day values used elsewhere.
        /// </summary>
        public override void Init()
        {
            m_UIAnimator = uiBehaviour.GetComponent<Animator>();
            m_NoMails = uiBehaviour.transform.Find("UIFrame/ListBg/NoMails").gameObject;

            m_MailDetailEmpty = uiBehaviour.transform.Find("MailDetail/NoSelected").gameObject;
            m_MailDetailInfo = uiBehaviour.transform.Find("MailDetail/MailInfo").gameObject;
            m_ItemsDisplay = uiBehaviour.transform.Find("MailDetail/MailInfo/Items").gameObject;
            m_ReceievedMark = uiBehaviour.transform.Find("MailDetail/MailInfo/Items/ReceieveMark").gameObject;

            m_AutoDeleteTimeSelectPanel = uiBehaviour.transform.Find("AutoDelPanel").gameObject;
            m_DeleteTimeSetButtonSprites[0] = uiBehaviour.m_AutoDeleteCtrlShortButton.CachedGameObject.GetComponent<Image>();
            m_DeleteTimeSetButtonSprites[1] = uiBehaviour.m_AutoDeleteCtrlMiddleButton.CachedGameObject.GetComponent<Image>();
            m_DeleteTimeSetButtonSprites[2] = uiBehaviour.m_AutoDeleteCtrlLongButton.CachedGameObject.GetComponent<Image>();
        }

        /// <summary>
        /// Pairs each show with subscribing the four mail events and each hide with unsubscribing
        /// them, so handlers do not stack up across repeated opens; the banner show and close calls
        /// are paired the same way.
        /// </summary>
        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);

            if (bIsVisible)
            {

                //添加银行、邮箱打开打开广告
                
                Debuger.Log(LOGID.GG, "Banner广告---open---- 打开邮箱，邮箱下方展示Banner");
                JSData.inst.onSetupShowBannerAd();


                // Runs before the subscriptions, rebuilding the list from current data and
                // clearing any earlier selection.
                ResetUI();

                MailsDataManager.instance.onMailsListUpdated += ShowMailsList;
                MailsDataManager.instance.onMailDeleted += ResetUI;
                MailsDataManager.instance.onMailReaded += OnMailReaded;
                MailsDataManager.instance.onMailAttachmentsReceieved += OnMailAttachmentsReceieved;
            }
            else
            {

                //关闭银行、邮箱打开打开广告

                Debuger.Log(LOGID.GG, "Banner广告---close---- 打开邮箱，邮箱下方展示Banner");
                JSData.inst.onSetupCloseBannerAd();

                MailsDataManager.instance.onMailsListUpdated -= ShowMailsList;
                MailsDataManager.instance.onMailDeleted -= ResetUI;
                MailsDataManager.instance.onMailReaded -= OnMailReaded;
                MailsDataManager.instance.onMailAttachmentsReceieved -= OnMailAttachmentsReceieved;
            }
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_ReturnButton.RegisterClickEventHandler(sender =>
            {
                CloseWin();

                return true;
            });

            uiBehaviour.m_ReceieveButton.RegisterClickEventHandler(sender =>
            {
                // Clicks are refused, returning false, until the mail data has loaded; the delete
                // and receive-all handlers check the same flag.
                if (!MailsDataManager.instance.initialiazed)
                {
                    return false;
                }

                AudioManager.singleton.PlayPositive();
                Debuger.Log(LOGID.Old, MailsDataManager.instance.mails[m_CurrentMailIndex].rewards+"领取ID");
                // The mail's rewards value is logged and handed to Custmoize.getJson, and then the
                // claim request is sent by mail id.
                Custmoize.Instance.getJson(MailsDataManager.instance.mails[m_CurrentMailIndex].rewards);
                GameNetManager.singleton.SendReceieveMailAttachments(MailsDataManager.instance.mails[m_CurrentMailIndex].id);
                return true;
            });

            uiBehaviour.m_DeleteButton.RegisterClickEventHandler(sender =>
            {
                if (!MailsDataManager.instance.initialiazed)
                {
                    return false;
                }

                AudioManager.singleton.PlayNegative();
                GameNetManager.singleton.SendDeleteMail(MailsDataManager.instance.mails[m_CurrentMailIndex].id);

                return true;
            });

            uiBehaviour.m_ReceieveAllButton.RegisterClickEventHandler(sender =>
            {
                if (!MailsDataManager.instance.initialiazed)
                {
                    return false;
                }

                AudioManager.singleton.PlayPositive();
                // Set before the first claim so that OnMailAttachmentsReceieved passes ReceieveAll
                // to the reward dialog and the claims chain.
                MailsDataManager.instance.receieveAll = true;

                StartToReceieveAll();

                return true;
            });

            // Opens the auto-delete chooser, resets all three buttons to the normal sprite, then
            // highlights the one matching autoDeleteDays: 30 picks long (index 2), 15 picks middle
            // (index 1), and any other value, including 7, picks short (index 0).
            uiBehaviour.m_SetAutoDeleteButton.RegisterClickEventHandler(sender =>
            {
                AudioManager.singleton.PlayNetural();

                m_AutoDeleteTimeSelectPanel.SetActive(true);
                for (int i = 0; i < m_DeleteTimeSetButtonSprites.Length; i++)
                {
                    m_DeleteTimeSetButtonSprites[i].sprite = GameManager.singleton.LoadSprite("ForMailSpritesChange/mail_button_autoDel");
                }

                int index = 0;
                if (MailsDataManager.instance.autoDeleteDays == 30)
                {
                    index = 2;
                }
                else if (MailsDataManager.instance.autoDeleteDays == 15)
                {
                    index = 1;
                }
                else
                {
                    index = 0;
                }
                m_DeleteTimeSetButtonSprites[index].sprite = GameManager.singleton.LoadSprite("ForMailSpritesChange/mail_button_autoDelOn");

                return true;
            });

            // The long, middle and short buttons set 30, 15 and 7 days respectively.
            uiBehaviour.m_AutoDeleteCtrlLongButton.RegisterClickEventHandler(sender =>
            {
                SetAutoDeleteTime(30);

                return true;
            });

            uiBehaviour.m_AutoDeleteCtrlMiddleButton.RegisterClickEventHandler(sender =>
            {
                SetAutoDeleteTime(15);

                return true;
            });

            uiBehaviour.m_AutoDeleteCtrlShortButton.RegisterClickEventHandler(sender =>
            {
                SetAutoDeleteTime(7);

                return true;
            });
        }

        /// <summary>
        /// Does nothing until the mail data is loaded. The Post callback given to OpenPanel enables
        /// the return button and registers CloseWin as this window's input listener; the window is
        /// then shown through SetVisible(true).
        /// </summary>
        public void Show()
        {
            if (!MailsDataManager.instance.initialiazed)
            {
                return;
            }

            ALLETOR.GuiManager.GuiPanelManager.Instance.OpenPanel("PelviVelPanel", PelviVelPanelData.New()
                .Post(() =>
                {
                    uiBehaviour.m_ReturnButton.SetEnable(true);
                    UIInputController.Instance.AddInputListener(fileName, CloseWin);
                })
                .ToDictionary());


            AudioManager.singleton.PlayNetural();
            SetVisible(true);
       
        }

        /// <summary>
        /// When mails is null or empty, every existing row is hidden and the empty notice is shown;
        /// otherwise there is one filled row per mail.
        /// </summary>
        void ShowMailsList()
        {
            if (MailsDataManager.instance.mails == null || MailsDataManager.instance.mails.Count <= 0)
            {
                for (int i = 0; i < uiBehaviour.m_MailsList.Count; i++)
                {
                    uiBehaviour.m_MailsList.GetItemByIndex(i).SetVisible(false);
                }

                m_NoMails.SetActive(true);
            }
            else
            {
                HandleItemsList(uiBehaviour.m_MailsList, MailsDataManager.instance.mails.Count, HandleMailItem);
                m_NoMails.SetActive(false);
            }
        }

        /// <summary>
        /// Fits a reusable list to dataCount entries: existing rows are refilled in order, missing
        /// rows are appended with AddListItem, and extra rows are hidden, not removed. For example,
        /// 3 rows and 5 mails refill indices 0 to 2 and add rows 3 and 4; 5 rows and 2 mails refill
        /// 0 and 1 and hide 2 to 4.
        /// </summary>
        void HandleItemsList(IXUIList list, int dataCount, System.Action<IXUIListItem, int> itemHandler)
        {
            var itemsCount = list.Count;
            if (itemsCount <= dataCount)
            {
                var supplementaryItemCount = dataCount - itemsCount;

                for (int i = 0; i < itemsCount; i++)
                {
                    itemHandler(list.GetItemByIndex(i), i);
                }
                for (int i = 0; i < supplementaryItemCount; i++)
                {
                    // Appended rows continue the data index after the existing rows.
                    itemHandler(list.AddListItem(), i + itemsCount);
                }
            }
            else
            {
                for (int i = 0; i < itemsCount; i++)
                {
                    if (i < dataCount)
                    {
                        itemHandler(list.GetItemByIndex(i), i);
                    }
                    else
                    {
                        list.GetItemByIndex(i).SetVisible(false);
                    }
                }
            }
        }

        /// <summary>
        /// Fills row index from mails[index]: unselected background, title, the shared sender
        /// string, icon, new-tip marker and click handler.
        /// </summary>
        void HandleMailItem(IXUIListItem item, int index)
        {
            var mailBg = item.CachedTransform.Find("Bg").gameObject;
            var selectedMailBg = item.CachedTransform.Find("SelectedBg").gameObject;
            var clickableMailBg = item.CachedTransform.Find("Bg").GetComponent<Button>();
            var titleText = item.CachedTransform.Find("TitleText").GetComponent<Text>();
            var senderText = item.CachedTransform.Find("SenderText").GetComponent<Text>();

            mailBg.SetActive(true);
            selectedMailBg.SetActive(false);

            MailData data = MailsDataManager.instance.mails[index];
            titleText.text = data.title;
            senderText.text = GameManager.singleton.GetUniformString("text_mail_fromSys");

            HandleMailIcon(data, item, index);
            HandleMailAlert(index);

            // Rows are reused, so the previous listener, which captured an older index, is removed
            // before this row's index is bound.
            clickableMailBg.onClick.RemoveAllListeners();
            clickableMailBg.onClick.AddListener(() =>
            {
                AudioManager.singleton.PlayNetural();
                SetMailItemSelected(index);
            });
            item.SetVisible(true);
        }

        /// <summary>
        /// Chooses sprite mail_icon_mail{n} from whether the mail has attachments and from its
        /// state string. With attachments: "1" gives 4, "2" gives 2, anything else 3. Without: "0"
        /// gives 1, anything else 2. For example, an attachment mail in state "2" and a plain mail
        /// in state "1" both get icon 2.
        /// </summary>
        void HandleMailIcon(MailData data,IXUIListItem item,int index)
        {
            var icon = item.CachedTransform.Find("MailImage").GetComponent<Image>();
            bool hasAttachment = MailsDataManager.instance.attachmentsInMails[index] != null;
            int sIndex = 0;
            if (hasAttachment)
            {
                if (data.state == "1")
                {
                    sIndex = 4;
                }
                else if (data.state == "2")
                {
                    sIndex = 2;
                }
                else
                {
                    sIndex = 3;
                }
            }
            else
            {
                sIndex = data.state == "0" ? 1 : 2;
            }

            icon.sprite = GameManager.singleton.LoadSprite("ForMailSpritesChange/mail_icon_mail" + sIndex);
        }

        /// <summary>
        /// NewTip shows for a plain mail only in state "0" (the state that triggers a read request
        /// on selection). For a mail with attachments it shows in any state except "2", the state
        /// SetMailItemSelected treats as received. The row is looked up by index in m_MailsList.
        /// </summary>
        void HandleMailAlert(int index)
        {
            var icon = uiBehaviour.m_MailsList.GetItemByIndex(index).CachedTransform.Find("MailImage/NewTip").gameObject;

            if (MailsDataManager.instance.attachmentsInMails[index] == null)
            {
                icon.SetActive(MailsDataManager.instance.mails[index].state == "0");

            }
            else
            {
                icon.SetActive(MailsDataManager.instance.mails[index].state != "2");
            }
        }

        /// <summary>
        /// Selecting the mail that is already selected returns early, so no repeat read request or
        /// redraw happens. Otherwise it records the index, sends a read request for a state "0"
        /// mail, highlights only that row and fills the detail panel.
        /// </summary>
        void SetMailItemSelected(int index)
        {
            if (m_CurrentMailIndex == index)
            {
                return;
            }
            m_CurrentMailIndex = index;

            if (MailsDataManager.instance.mails[index].state == "0")
            {
                GameNetManager.singleton.SendReadMail(MailsDataManager.instance.mails[index].id);
            }

            for (int i = 0; i < uiBehaviour.m_MailsList.Count; i++)
            {
                var mailBg = uiBehaviour.m_MailsList.GetItemByIndex(i).CachedTransform.Find("Bg").gameObject;
                var selectedMailBg = uiBehaviour.m_MailsList.GetItemByIndex(i).CachedTransform.Find("SelectedBg").gameObject;

                mailBg.SetActive(i != index);
                selectedMailBg.SetActive(i == index);
            }

            m_MailDetailEmpty.SetActive(false);
            m_MailDetailInfo.SetActive(true);

            var data = MailsDataManager.instance.mails[index];
            uiBehaviour.m_TitleLabel.SetText(data.title);
            // create_time is converted as a Unix timestamp and shown as year/month/day.
            uiBehaviour.m_DateLabel.SetText(PublicMethods.singleton.UnixTimeStampToDateTime(data.create_time).ToString("yyyy/MM/dd"));
            // Turns three literal sequences into real line breaks, in this order:
            // backslash-backslash-n, backslash followed by a newline, then backslash-n.
            string ss= data.content.Replace(@"\\n", "\n");
            
            ss = ss.Replace("\\\n", "\n");
            ss = ss.Replace(@"\n", "\n");
            
            uiBehaviour.m_ContentLabel.SetText(ss);

            // The receive button and the received mark are set only when attachments exist. Delete
            // is offered for a plain mail, or once a mail's attachments are received (state "2").
            bool hasAttachment = MailsDataManager.instance.attachmentsInMails[index] != null;
            bool hasReceived = MailsDataManager.instance.mails[index].state == "2";

            if (hasAttachment)
            {
                m_ItemsDisplay.SetActive(true);
                HandleItemsList(uiBehaviour.m_ItemsList, MailsDataManager.instance.attachmentsInMails[index].Count, HandleItemItem);

                uiBehaviour.m_ReceieveButton.SetVisible(!hasReceived);
                m_ReceievedMark.SetActive(hasReceived);
            }
            else
            {
                m_ItemsDisplay.SetActive(false);
            }

            uiBehaviour.m_DeleteButton.SetVisible((hasAttachment && hasReceived == true) || (!hasAttachment));
            // Receive-all is hidden whenever a mail is selected.
            uiBehaviour.m_ReceieveAllButton.SetVisible(false);
        }

        /// <summary>
        /// Fills attachment row index from the attachments of m_CurrentMailIndex, which
        /// SetMailItemSelected sets before calling HandleItemsList. When DataItemManager has no
        /// entry for the item id, the method returns before touching the row.
        /// </summary>
        void HandleItemItem(IXUIListItem item, int index)
        {
            var iconDisplay = item.CachedTransform.Find("ItemIconImage").GetComponent<Image>();
            var countBoard = item.CachedTransform.Find("ItemCountText").GetComponent<Text>();



            Elvizo.ItemData itemData = MailsDataManager.instance.attachmentsInMails[m_CurrentMailIndex][index];
            
            DataItem dataItem = DataItemManager.Instance.GetDataByItemId((int)itemData.ItemId);
            if (dataItem == null)
            {
                return;
            }
            
            // For example, an ItemNum of 50 shows as "X50".
            countBoard.text = "X" + itemData.ItemNum;

            // Coin and gem items use fixed pack icons with tinted count text; every other type
            // loads its own Icon path with white text.
            if (dataItem.ItemType == (int)ItemType.Coin)
            {
                iconDisplay.sprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_coinPack");
                countBoard.color = new Color(1f, 0.78125f, 0);
            }
            else if (dataItem.ItemType == (int)ItemType.Gem)
            {
                iconDisplay.sprite = GameManager.singleton.LoadSprite("ItemIcons/item_icon_gemPack");
                countBoard.color = new Color(0.59375f, 0.57f, 1);
            }
            else
            {
                iconDisplay.sprite = GameManager.singleton.LoadSprite(dataItem.Icon);
                countBoard.color = Color.white;
            }
            item.SetVisible(true);
        }

        /// <summary>
        /// Updates the local value, the label and the panel at once and sends the new value to the
        /// server without waiting for a reply.
        /// </summary>
        void SetAutoDeleteTime(int days)
        {
            MailsDataManager.instance.autoDeleteDays = days;
            GameNetManager.singleton.SendSetAutoDeleteTime(days);

            m_AutoDeleteTimeSelectPanel.SetActive(false);

            uiBehaviour.m_AutoDeleteTimeLabel.SetText(days.ToString());
        }

        /// <summary>
        /// Acts only when the read mail is the selected one, redrawing that row's icon and new-tip
        /// marker.
        /// </summary>
        void OnMailReaded(int index)
        {
            if (m_CurrentMailIndex != index)
            {
                return;
            }

            HandleMailIcon(MailsDataManager.instance.mails[index], uiBehaviour.m_MailsList.GetItemByIndex(index), index);
            HandleMailAlert(index);
        }

        /// <summary>
        /// Acts only for the selected mail. It swaps the receive button for the received mark,
        /// allows delete, refreshes the row and opens the reward dialog. In receive-all mode,
        /// ReceieveAll is passed as the dialog's callback so the next claim can follow.
        /// </summary>
        void OnMailAttachmentsReceieved(int index)
        {
            if (m_CurrentMailIndex != index)
            {
                return;
            }

            uiBehaviour.m_ReceieveButton.SetVisible(false);
            m_ReceievedMark.SetActive(true);

            uiBehaviour.m_DeleteButton.SetVisible(true);
            uiBehaviour.m_ReceieveAllButton.SetVisible(false);

            HandleMailIcon(MailsDataManager.instance.mails[index], uiBehaviour.m_MailsList.GetItemByIndex(index), index);
            HandleMailAlert(index);
            if (MailsDataManager.instance.receieveAll)
            {
                DlgRewards.singleton.ShowUI(MailsDataManager.instance.attachmentsInMails[index], ReceieveAll);
            }
            else
            {
                DlgRewards.singleton.ShowUI(MailsDataManager.instance.attachmentsInMails[index], null);
            }
        }

        /// <summary>
        /// Also runs on onMailDeleted. It rebuilds the list, shows the empty detail panel, hides
        /// delete and receive-all, moves the list root to (6, 0), closes the auto-delete chooser,
        /// refreshes its label and clears the selection.
        /// </summary>
        void ResetUI()
        {
            ShowMailsList();

            m_MailDetailEmpty.SetActive(true);
            m_MailDetailInfo.SetActive(false);

            uiBehaviour.m_DeleteButton.SetVisible(false);
            uiBehaviour.m_ReceieveAllButton.SetVisible(false);

            uiBehaviour.m_MailsList.ItemsRoot.GetComponent<RectTransform>().anchoredPosition = new Vector2(6, 0);

            m_AutoDeleteTimeSelectPanel.SetActive(false);
            uiBehaviour.m_AutoDeleteTimeLabel.SetText(MailsDataManager.instance.autoDeleteDays.ToString());

            m_CurrentMailIndex = -1;
        }

        /// <summary>
        /// Continues the chain while ReceieveAllAble reports more to claim. Otherwise it clears
        /// receieveAll, so later single claims open the reward dialog with no callback.
        /// </summary>
        void ReceieveAll()
        {
            if (MailsDataManager.instance.ReceieveAllAble())
            {
                StartToReceieveAll();
            }
            else
            {
                MailsDataManager.instance.receieveAll = false;
            }
        }

        /// <summary>
        /// Selects the first index in indexsOfMailsWithUnReceievedAttachments before sending the
        /// claim. Selecting fills the detail panel and sets m_CurrentMailIndex, so
        /// OnMailAttachmentsReceieved accepts that mail's event.
        /// </summary>
        void StartToReceieveAll()
        {
            var mailIndex = MailsDataManager.instance.indexsOfMailsWithUnReceievedAttachments[0];

            SetMailItemSelected(mailIndex);
            GameNetManager.singleton.SendReceieveMailAttachments(MailsDataManager.instance.mails[mailIndex].id);
        }

        /// <summary>
        /// Blocks input and plays the exit animation. After a 0.5 second timer it hides the window,
        /// which also unsubscribes the mail events, returns to the previous panel and re-enables
        /// input.
        /// </summary>
        void CloseWin()
        {
            UIInputController.Instance.inputEnabled = false;

            AudioManager.singleton.PlayNegative();
            m_UIAnimator.Play("Exit");
            TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, () =>
            {
                SetVisible(false);
                ALLETOR.GuiManager.GuiPanelManager.Instance.BackToPreviousPanel();
                UIInputController.Instance.inputEnabled = true;
            }); 
        }
    }
}
