/*
 * Binds the OK popup's title, content sprite, content label and OK button under Body. Any path
 * that is missing or has the wrong widget type is logged and replaced by a WidgetFactory widget,
 * so DlgOK never sees a null field.
 */
using UILib.Export;
using Common;
using UICommon = Client.UI.UICommon;

public class DlgOKBehaviour : UICommon.DlgBehaviourBase
{
    public UICommon.IXUILabel m_LabelTitle;
    public UICommon.IXUISprite m_SpriteContent;
    public UICommon.IXUILabel m_LabelContent;
    public UICommon.IXUIButton m_BtnOK;

    public override void Init()
    {
        base.Init();

        // These paths start at the same Body child whose Animator DlgOK plays when closing.
        m_LabelTitle = GetUIObject("Body/SpriteTitle/LabelTitle") as UICommon.IXUILabel;
        if (m_LabelTitle == null)
        {
            Debuger.Log(LOGID.Old, "Body/SpriteTitle/LabelTitle is null!");
            m_LabelTitle = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
        }

        m_SpriteContent = GetUIObject("Body/SpriteContent") as UICommon.IXUISprite;
        if (m_SpriteContent == null)
        {
            Debuger.Log(LOGID.Old, "Body/SpriteContent is null!");
            m_SpriteContent = WidgetFactory.CreateWidget<UICommon.IXUISprite>();
        }

        m_LabelContent = GetUIObject("Body/LabelContent") as UICommon.IXUILabel;
        if (m_LabelContent == null)
        {
            Debuger.Log(LOGID.Old, "Body/LabelContent is null!");
            m_LabelContent = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
        }

        m_BtnOK = GetUIObject("Body/BtnOK") as UICommon.IXUIButton;
        if (m_BtnOK == null)
        {
            Debuger.Log(LOGID.Old, "Body/BtnOK is null!");
            m_BtnOK = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
        }
    }
}
