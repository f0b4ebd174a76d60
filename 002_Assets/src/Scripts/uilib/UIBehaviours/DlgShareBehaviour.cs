/*
 * Binds the return button at Share/ReturnButton, falling back to a blank factory button after
 * logging, so DlgShare can always register its click handler.
 */
using UnityEngine;
using Client.UI.UICommon;

public class DlgShareBehaviour : DlgBehaviourBase
{
    public IXUIButton m_ReturnButton;
    public override void Init()
    {
        base.Init();
        m_ReturnButton = GetUIObject("Share/ReturnButton") as IXUIButton;
        if(m_ReturnButton==null)
        {
            Debuger.Log(LOGID.Old, "Share/ReturnButton is null!");
            m_ReturnButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
            }
    }
}
