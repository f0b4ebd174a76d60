/*
 * Binds the purchase-success dialog's content label, item icon and close button by path in Init.
 * Any path that gives no widget of the right type is logged and filled with a factory-made widget,
 * so the fields are not left null.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.UI.UICommon;
public class DlgPurchaseSuccessBehaviour : DlgBehaviourBase
{
    public IXUILabel m_ContentLabel = null;
    public IXUISprite m_ItemIconImage = null;
    public IXUIButton m_CloseButton = null;

    public override void Init()
    {
        base.Init();

        m_ContentLabel = GetUIObject("Body/ContentLabel") as IXUILabel;
        if (null == m_ContentLabel)
        {
            Debuger.Log(LOGID.Old, "Body/ContentLabel is null!");
            m_ContentLabel = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }

        // The icon sits under Body/Item; ShowUI sets its sprite only when one loads.
        m_ItemIconImage = GetUIObject("Body/Item/ItemIconImage") as IXUISprite;
        if (null == m_ItemIconImage)
        {
            Debuger.Log(LOGID.Old, "Body/Item/ItemIconImage is null!");
            m_ItemIconImage = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_CloseButton = GetUIObject("Body/CloseButton") as IXUIButton;
        if (null == m_CloseButton)
        {
            Debuger.Log(LOGID.Old, "Body/CloseButton is null!");
            m_CloseButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
