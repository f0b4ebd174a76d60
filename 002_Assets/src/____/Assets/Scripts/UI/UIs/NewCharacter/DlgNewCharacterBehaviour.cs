/*
 * Holds the name label and the check, confirm and share buttons that DlgNewCharacter drives. Init,
 * after base.Init, finds each widget by its path under the dialog; if a lookup fails or yields
 * another widget type, it logs the path and assigns a widget created by WidgetFactory, so the
 * field is not left null by the failed lookup.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.UI.UICommon;
using Client.GameMain;
using UILib.Export;

public class DlgNewCharacterBehaviour : DlgBehaviourBase
{
    public IXUILabel m_NameText;
    public IXUIButton m_CheckButton;
    public IXUIButton m_ConfirmButon;
    public IXUIButton m_ShareButton;

    public override void Init()
    {
        base.Init();
        m_NameText = GetUIObject("Body/Name/NameText") as IXUILabel;
        if (null == m_NameText)
        {
            Debuger.Log(LOGID.Old, "Body/Name/NameText is null!");
            m_NameText = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_CheckButton = GetUIObject("Body/Name/CheckButton") as IXUIButton;
        if (null == m_CheckButton)
        {
            Debuger.Log(LOGID.Old, "Body/Name/CheckButton is null!");
            m_CheckButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_ConfirmButon = GetUIObject("Body/ConfirmButon") as IXUIButton;
        if (null == m_ConfirmButon)
        {
            Debuger.Log(LOGID.Old, "Body/ConfirmButon is null!");
            m_ConfirmButon = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_ShareButton = GetUIObject("Body/ShareButton") as IXUIButton;
        if (null == m_ShareButton)
        {
            Debuger.Log(LOGID.Old, "Body/ShareButton is null!");
            m_ShareButton = WidgetFactory.CreateWidget<IXUIButton>();
        }


    }
}
