/*
 * Binds the new-item dialog's widgets by their paths under the dialog root. Any lookup that fails,
 * or that returns a different widget type, is logged and replaced by a widget from WidgetFactory.
 * This lets DlgNewItem call SetText, SetSprite, SetVisible and RegisterClickEventHandler on every
 * field without null checks, and a wrong path shows up in the log rather than as an exception.
 */
using UILib.Export;
using Common;
using UICommon = Client.UI.UICommon;

/// <summary>
/// The fields are public so DlgNewItem can reach them through uiBehaviour. They are set only after
/// Init has run.
/// </summary>
public class DlgNewItemBehaviour : UICommon.DlgBehaviourBase
{
    public UICommon.IXUILabel m_LabelItemName;
    public UICommon.IXUISprite m_SpriteItemIcon;
    public UICommon.IXUISprite m_SpriteNew;
    public UICommon.IXUILabel m_LabelTitle;
    public UICommon.IXUIButton m_BtnOK;
    public UICommon.IXUIButton m_BtnCheck;
    public UICommon.IXUIButton m_BtnShare;

    public override void Init()
    {
        base.Init();

        // The as cast gives null both for a missing path and for an object that is not a label,
        // and both cases take the fallback.
        m_LabelItemName = GetUIObject("Center/NewItem/SpriteChaName/LabelItemName") as UICommon.IXUILabel;
        if (m_LabelItemName == null)
        {
            Debuger.Log(LOGID.Old, "Center/NewItem/SpriteChaName/LabelItemName is null!");
            m_LabelItemName = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
        }

        m_SpriteItemIcon = GetUIObject("Center/NewItem/SpriteItemInfo/SpriteItemIcon") as UICommon.IXUISprite;
        if (m_SpriteItemIcon == null)
        {
            Debuger.Log(LOGID.Old, "Center/NewItem/SpriteItemInfo/SpriteItemIcon is null!");
            m_SpriteItemIcon = WidgetFactory.CreateWidget<UICommon.IXUISprite>();
        }

        m_SpriteNew = GetUIObject("Center/NewItem/SpriteItemInfo/SpriteNew") as UICommon.IXUISprite;
        if (m_SpriteNew == null)
        {
            Debuger.Log(LOGID.Old, "Center/NewItem/SpriteItemInfo/SpriteNew is null!");
            m_SpriteNew = WidgetFactory.CreateWidget<UICommon.IXUISprite>();
        }

        m_LabelTitle = GetUIObject("Center/SpriteTitle/LabelTitle") as UICommon.IXUILabel;
        if (m_LabelTitle == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteTitle/LabelTitle is null!");
            m_LabelTitle = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
        }

        // The three buttons sit directly under Center, next to the NewItem and SpriteTitle groups.
        m_BtnOK = GetUIObject("Center/BtnOK") as UICommon.IXUIButton;
        if (m_BtnOK == null)
        {
            Debuger.Log(LOGID.Old, "Center/BtnOK is null!");
            m_BtnOK = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
        }

        m_BtnCheck = GetUIObject("Center/BtnCheck") as UICommon.IXUIButton;
        if (m_BtnCheck == null)
        {
            Debuger.Log(LOGID.Old, "Center/BtnCheck is null!");
            m_BtnCheck = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
        }

        m_BtnShare = GetUIObject("Center/BtnShare") as UICommon.IXUIButton;
        if (m_BtnShare == null)
        {
            Debuger.Log(LOGID.Old, "Center/BtnShare is null!");
            m_BtnShare = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
        }
    }
}
