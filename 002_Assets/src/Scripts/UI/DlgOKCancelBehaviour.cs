/*
 * Binds the confirmation popup's title, content label, and OK and Cancel buttons under Center. Any
 * path that is missing or has the wrong widget type is logged and replaced by a WidgetFactory
 * widget, so DlgOKCancel can use every field without null checks.
 */
using UILib.Export;
using Common;
using UICommon = Client.UI.UICommon;

public class DlgOKCancelBehaviour : UICommon.DlgBehaviourBase
{
    public UICommon.IXUILabel m_LabelTitle;
    public UICommon.IXUILabel m_LabelContent;
    public UICommon.IXUIButton m_BtnOK;
    public UICommon.IXUIButton m_BtnCancel;

    public override void Init()
    {
        base.Init();

        // Center is the same child whose Animator DlgOKCancel plays on close. Renaming it in the
        // prefab breaks both these lookups and the close animation.
        m_LabelTitle = GetUIObject("Center/SpriteTitle/LabelTitle") as UICommon.IXUILabel;
        if (m_LabelTitle == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteTitle/LabelTitle is null!");
            m_LabelTitle = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
        }

        m_LabelContent = GetUIObject("Center/LabelContent") as UICommon.IXUILabel;
        if (m_LabelContent == null)
        {
            Debuger.Log(LOGID.Old, "Center/LabelContent is null!");
            m_LabelContent = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
        }

        m_BtnOK = GetUIObject("Center/BtnOK") as UICommon.IXUIButton;
        if (m_BtnOK == null)
        {
            Debuger.Log(LOGID.Old, "Center/BtnOK is null!");
            m_BtnOK = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
        }

        m_BtnCancel = GetUIObject("Center/BtnCancel") as UICommon.IXUIButton;
        if (m_BtnCancel == null)
        {
            Debuger.Log(LOGID.Old, "Center/BtnCancel is null!");
            m_BtnCancel = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
        }
    }
}
