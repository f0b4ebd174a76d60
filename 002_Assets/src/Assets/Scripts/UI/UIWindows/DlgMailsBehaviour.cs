/*
 * Holds the mail window's widgets, looked up by hierarchy path in Init, for DlgMails to read as
 * uiBehaviour fields and wire up. Each lookup that yields nothing logs the path and substitutes a
 * widget from WidgetFactory.CreateWidget instead of leaving the field null. The field set and the
 * paths here must match what DlgMails expects.
 */
using UILib.Export;
using Client.UI.UICommon;

public class DlgMailsBehaviour : DlgBehaviourBase
{
    /// <summary>
    /// Public so that DlgMails can reach these widgets as uiBehaviour members.
    /// </summary>
    public IXUIButton m_ReturnButton;
    public IXUILabel m_TitleLabel;
    public IXUILabel m_DateLabel;
    public IXUILabel m_ContentLabel;
    public IXUIList m_ItemsList;
    public IXUIButton m_ReceieveButton;
    public IXUIList m_MailsList;
    public IXUIButton m_DeleteButton;
    public IXUIButton m_ReceieveAllButton;
    public IXUIButton m_SetAutoDeleteButton;
    public IXUILabel m_AutoDeleteTimeLabel;
    public IXUIButton m_AutoDeleteCtrlShortButton;
    public IXUIButton m_AutoDeleteCtrlMiddleButton;
    public IXUIButton m_AutoDeleteCtrlLongButton;

    /// <summary>
    /// base.Init runs before any lookup. Because of the as casts, both a missing object and one of
    /// the wrong widget type come back as null, and either case takes the logged fallback.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // DlgMails disables this button in OnShow and enables it once the panel has opened.
        m_ReturnButton = GetUIObject("UIFrame/ReturnButton") as IXUIButton;
        if (m_ReturnButton == null)
        {
            Debuger.Log(LOGID.Old, "UIFrame/ReturnButton is null!");
            m_ReturnButton = WidgetFactory.CreateWidget<IXUIButton>();
        }

        m_TitleLabel = GetUIObject("MailDetail/MailInfo/TitleLabel") as IXUILabel;
        if (m_TitleLabel == null)
        {
            Debuger.Log(LOGID.Old, "MailDetail/MailInfo/TitleLabel is null!");
            m_TitleLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_DateLabel = GetUIObject("MailDetail/MailInfo/DateLabel") as IXUILabel;
        if (m_DateLabel == null)
        {
            Debuger.Log(LOGID.Old, "MailDetail/MailInfo/DateLabel is null!");
            m_DateLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_ContentLabel = GetUIObject("MailDetail/MailInfo/ContentLabel") as IXUILabel;
        if (m_ContentLabel == null)
        {
            Debuger.Log(LOGID.Old, "MailDetail/MailInfo/ContentLabel is null!");
            m_ContentLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }

        // Attachment list that DlgMails refills and resizes for each selected mail.
        m_ItemsList = GetUIObject("MailDetail/MailInfo/Items/ItemsList") as IXUIList;
        if (m_ItemsList == null)
        {
            Debuger.Log(LOGID.Old, "MailDetail/MailInfo/Items/ItemsList is null!");
            m_ItemsList = WidgetFactory.CreateWidget<IXUIList>();
        }

        // Hidden by DlgMails once the selected mail's attachments count as received.
        m_ReceieveButton = GetUIObject("MailDetail/MailInfo/Items/ReceieveButton") as IXUIButton;
        if (m_ReceieveButton == null)
        {
            Debuger.Log(LOGID.Old, "MailDetail/MailInfo/Items/ReceieveButton is null!");
            m_ReceieveButton = WidgetFactory.CreateWidget<IXUIButton>();
        }

        // Mail rows list; DlgMails reuses its rows, appends missing ones and hides extra ones.
        m_MailsList = GetUIObject("MailsList") as IXUIList;
        if (m_MailsList == null)
        {
            Debuger.Log(LOGID.Old, "MailsList is null!");
            m_MailsList = WidgetFactory.CreateWidget<IXUIList>();
        }

        m_DeleteButton = GetUIObject("DeleteButton") as IXUIButton;
        if (m_DeleteButton == null)
        {
            Debuger.Log(LOGID.Old, "DeleteButton is null!");
            m_DeleteButton = WidgetFactory.CreateWidget<IXUIButton>();
        }

        // Receive-all button; DlgMails hides it on reset and whenever a mail is selected.
        m_ReceieveAllButton = GetUIObject("ReceieveAllButton") as IXUIButton;
        if (m_ReceieveAllButton == null)
        {
            Debuger.Log(LOGID.Old, "ReceieveAllButton is null!");
            m_ReceieveAllButton = WidgetFactory.CreateWidget<IXUIButton>();
        }

        m_SetAutoDeleteButton = GetUIObject("SetAutoDeleteButton") as IXUIButton;
        if (m_SetAutoDeleteButton == null)
        {
            Debuger.Log(LOGID.Old, "SetAutoDeleteButton is null!");
            m_SetAutoDeleteButton = WidgetFactory.CreateWidget<IXUIButton>();
        }

        // Nested under the auto-delete button; it shows the current number of days.
        m_AutoDeleteTimeLabel = GetUIObject("SetAutoDeleteButton/AutoDeleteTimeLabel") as IXUILabel;
        if (m_AutoDeleteTimeLabel == null)
        {
            Debuger.Log(LOGID.Old, "SetAutoDeleteButton/AutoDeleteTimeLabel is null!");
            m_AutoDeleteTimeLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }

        // The three auto-delete choices. DlgMails maps short, middle and long to 7, 15 and 30 days
        // and reads their Image components to highlight the active one.
        m_AutoDeleteCtrlShortButton = GetUIObject("AutoDelPanel/AutoDeleteCtrlShortButton") as IXUIButton;
        if (m_AutoDeleteCtrlShortButton == null)
        {
            Debuger.Log(LOGID.Old, "AutoDelPanel/AutoDeleteCtrlShortButton is null!");
            m_AutoDeleteCtrlShortButton = WidgetFactory.CreateWidget<IXUIButton>();
        }

        m_AutoDeleteCtrlMiddleButton = GetUIObject("AutoDelPanel/AutoDeleteCtrlMiddleButton") as IXUIButton;
        if (m_AutoDeleteCtrlMiddleButton == null)
        {
            Debuger.Log(LOGID.Old, "AutoDelPanel/AutoDeleteCtrlMiddleButton is null!");
            m_AutoDeleteCtrlMiddleButton = WidgetFactory.CreateWidget<IXUIButton>();
        }

        m_AutoDeleteCtrlLongButton = GetUIObject("AutoDelPanel/AutoDeleteCtrlLongButton") as IXUIButton;
        if (m_AutoDeleteCtrlLongButton == null)
        {
            Debuger.Log(LOGID.Old, "AutoDelPanel/AutoDeleteCtrlLongButton is null!");
            m_AutoDeleteCtrlLongButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
