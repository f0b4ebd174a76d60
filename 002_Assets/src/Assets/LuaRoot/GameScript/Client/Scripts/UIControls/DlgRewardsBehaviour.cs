/*
 * Binds a rewards dialog's title, text labels, OK button and reward list to public fields for
 * controller code to use. Init runs the base setup, then resolves each widget by its path under
 * Body. When a lookup fails, or the object found is of another widget type, the path is logged and
 * a new widget of the expected interface is made instead, so the field is not left null.
 */
using UILib;
using UILib.Export;
using UnityEngine;
using UnityEngine.UI;
using Client;
using Client.UI.UICommon;


public class DlgRewardsBehaviour : DlgBehaviourBase
{
    /// <summary>
    /// These fields start null and are filled only by Init, so reading them before Init yields
    /// null.
    /// </summary>
    public IXUILabel m_LabelTitle = null;
    public IXUILabel m_LabelDesc = null;
    public IXUILabel m_LabelItem = null;
    public IXUILabel m_LabelDes = null;
    public IXUIButton m_BtnOK = null;
    public IXUIList m_ListRewards = null;

    public override void Init()
    {
        base.Init();


        m_LabelTitle = GetUIObject("Body/SpriteTitle/LabelTitle") as IXUILabel;
        if (null == m_LabelTitle)
        {
            Debuger.Log(LOGID.Old, "Body/SpriteTitle/LabelTitle is null!");
			m_LabelTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_LabelDesc = GetUIObject("Body/LabelDesc") as IXUILabel;
        if (null == m_LabelDesc)
        {
            Debuger.Log(LOGID.Old, "Body/LabelDesc is null!");
			m_LabelDesc = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_LabelItem = GetUIObject("Body/LabelItem") as IXUILabel;
        if (null == m_LabelItem)
        {
            Debuger.Log(LOGID.Old, "Body/LabelItem is null!");
			m_LabelItem = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_LabelDes = GetUIObject("Body/LabelDes") as IXUILabel;
        if (null == m_LabelDes)
        {
            Debuger.Log(LOGID.Old, "Body/LabelDes is null!");
			m_LabelDes = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_BtnOK = GetUIObject("Body/BtnOK") as IXUIButton;
        if (null == m_BtnOK)
        {
            Debuger.Log(LOGID.Old, "Body/BtnOK is null!");
			m_BtnOK = WidgetFactory.CreateWidget<IXUIButton>();
        }

        // The reward list sits under Body/Center, one level deeper than the labels, so its path
        // differs from theirs.
        m_ListRewards = GetUIObject("Body/Center/ListRewards") as IXUIList;
        if (null == m_ListRewards)
        {
            Debuger.Log(LOGID.Old, "Body/Center/ListRewards is null!");
			m_ListRewards = WidgetFactory.CreateWidget<IXUIList>();
        }
    }
}
