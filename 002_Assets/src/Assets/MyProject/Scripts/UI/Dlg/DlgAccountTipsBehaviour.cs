/*
 * Looks up the two buttons of the account tips dialog by their paths and stores them in public
 * fields for the dialog to attach click handlers to. If a path finds nothing, the path is logged
 * and a button made by the widget factory is stored instead, so callers get that object rather
 * than the failed lookup's null.
 */
using UI;
using UnityEngine;
using Client.UI.UICommon;

public class DlgAccountTipsBehaviour : DlgBehaviourBase
{
    //取消
    public IXUIButton m_ApplyEmptyDataButton;
    //确定
    public IXUIButton m_ApplyServerDataButton;

    public override void Init()
    {
        base.Init();
        m_ApplyEmptyDataButton = GetUIObject("Body/NewData/ApplyEmptyDataButton") as IXUIButton;
        if (m_ApplyEmptyDataButton == null)
        {
            Debuger.Log(LOGID.Old, "Body/NewData/ApplyEmptyDataButton is null!");
            m_ApplyEmptyDataButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_ApplyServerDataButton = GetUIObject("Body/ServerData/ApplyServerDataButton") as IXUIButton;
        if (m_ApplyServerDataButton == null)
        {
            Debuger.Log(LOGID.Old, "Body/ServerData/ApplyServerDataButton is null!");
            m_ApplyServerDataButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
