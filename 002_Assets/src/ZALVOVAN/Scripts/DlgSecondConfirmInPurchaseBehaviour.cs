/*
 * Binds the purchase confirmation popup's content label, currency icon, cost label and two buttons
 * to public fields that DlgSecondConfirmInPurchase reads through uiBehaviour. Init resolves each
 * one by its path under Body. When the lookup fails or returns another widget type, Init logs the
 * path and substitutes a new widget of the expected interface, so the controller's calls have an
 * object to act on.
 */
using UnityEngine;
using UnityEngine.UI;
using Client;
using UILib;
using UILib.Export;
using Client.UI.UICommon;

public class DlgSecondConfirmInPurchaseBehaviour : DlgBehaviourBase
{
    public IXUILabel m_ContentLabel = null;
    public IXUISprite m_MoneyIconSprite = null;
    public IXUILabel m_CostLabel = null;
    public IXUIButton m_CloseButton = null;
    public IXUIButton m_ConfirmButton = null;

    public override void Init()
    {
        base.Init();


        m_ContentLabel = GetUIObject("Body/ContentLabel") as IXUILabel;
        if (null == m_ContentLabel)
        {
            Debuger.Log(LOGID.Old, "Body/ContentLabel is null!");
			m_ContentLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }

        // The icon is a sprite rather than a label, because the controller swaps its image for
        // each currency in Show.
        m_MoneyIconSprite = GetUIObject("Body/MoneyIconSprite") as IXUISprite;
        if (null == m_MoneyIconSprite)
        {
            Debuger.Log(LOGID.Old, "Body/MoneyIconSprite is null!");
			m_MoneyIconSprite = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_CostLabel = GetUIObject("Body/CostLabel") as IXUILabel;
        if (null == m_CostLabel)
        {
            Debuger.Log(LOGID.Old, "Body/CostLabel is null!");
			m_CostLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_CloseButton = GetUIObject("Body/CloseButton") as IXUIButton;
        if (null == m_CloseButton)
        {
            Debuger.Log(LOGID.Old, "Body/CloseButton is null!");
			m_CloseButton = WidgetFactory.CreateWidget<IXUIButton>();
        }

        m_ConfirmButton = GetUIObject("Body/ConfirmButton") as IXUIButton;
        if (null == m_ConfirmButton)
        {
            Debuger.Log(LOGID.Old, "Body/ConfirmButton is null!");
			m_ConfirmButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
