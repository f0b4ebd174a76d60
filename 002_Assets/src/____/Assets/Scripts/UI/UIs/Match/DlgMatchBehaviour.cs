/*
 * Holds the four widgets DlgMatch uses: title label, close button, slot list and match-time label.
 * Init looks each one up by its path under the dialog after base.Init; when a lookup fails or
 * yields another widget type, it logs the path and assigns a widget created by WidgetFactory, so
 * the field is not left null by the failed lookup.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.UI.UICommon;
using Client.GameMain;
using UILib.Export;

public class DlgMatchBehaviour : DlgBehaviourBase
{
    public IXUILabel m_LabelTitle;
    public IXUIButton m_CloseButton;
    public IXUIList m_ListMatchPos;
    public IXUILabel m_LabelMatchTime;

    public override void Init()
    {
        base.Init();
        m_LabelTitle = GetUIObject("Top/LabelTitle") as IXUILabel;
        if (null == m_LabelTitle)
        {
            Debuger.Log(LOGID.Old, "Top/LabelTitle is null!");
            m_LabelTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_CloseButton = GetUIObject("Top/CloseButton") as IXUIButton;
        if (null == m_CloseButton)
        {
            Debuger.Log(LOGID.Old, "Top/CloseButton is null!");
            m_CloseButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_ListMatchPos = GetUIObject("Center/ListMatchPos") as IXUIList;
        if (null == m_ListMatchPos)
        {
            Debuger.Log(LOGID.Old, "Center/ListMatchPos is null!");
            m_ListMatchPos = WidgetFactory.CreateWidget<IXUIList>();
        }
        m_LabelMatchTime = GetUIObject("Bottom/SpriteTime/LabelMatchTime") as IXUILabel;
        if (null == m_LabelMatchTime)
        {
            Debuger.Log(LOGID.Old, "Bottom/SpriteTime/LabelMatchTime is null!");
            m_LabelMatchTime = WidgetFactory.CreateWidget<IXUILabel>();
        }


    }
}
