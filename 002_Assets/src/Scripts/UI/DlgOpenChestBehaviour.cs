/*
 * Binds the chest dialog's four widgets by path when initialised. Any widget not found is logged
 * and replaced with one made by WidgetFactory, so DlgOpenChest can register handlers and set text
 * without null checks.
 */
using Client.UI.UICommon;
using UnityEngine;
using UILib.Export;

public class DlgOpenChestBehaviour : DlgBehaviourBase
{
    public IXUIButton m_OpenButton;
    public IXUILabel m_ItemsCountText;
    public IXUIList m_ItemsList;
    public IXUIButton m_CloseButton;

	/// <summary>
	/// base.Init runs first so that the GetUIObject lookups work; each path is relative to the
	/// dialog root.
	/// </summary>
	public override void Init()
	{
		base.Init();
        m_OpenButton = GetUIObject("OpenButton") as IXUIButton;
        if (null == m_OpenButton)
        {
            Debuger.Log(LOGID.Old, "OpenButton is null!");
            m_OpenButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_ItemsCountText = GetUIObject("Opening/ItemsLeftCount/ItemsCountText") as IXUILabel;
        if (null == m_ItemsCountText)
        {
            Debuger.Log(LOGID.Old, "Opening/ItemsLeftCount/ItemsCountText is null!");
            m_ItemsCountText = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_ItemsList = GetUIObject("OpenComplete/ItemsList") as IXUIList;
        if (null == m_ItemsList)
        {
            Debuger.Log(LOGID.Old, "OpenComplete/ItemsList is null!");
            m_ItemsList = WidgetFactory.CreateWidget<IXUIList>();
        }
        m_CloseButton = GetUIObject("OpenComplete/CloseButton") as IXUIButton;
        if (null == m_CloseButton)
        {
            Debuger.Log(LOGID.Old, "OpenComplete/CloseButton is null!");
            m_CloseButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
