/*
 * Holds the relay info dialog's widget references, each looked up by its hierarchy path in Init. A
 * path that does not resolve is logged and replaced with a widget from WidgetFactory.CreateWidget
 * instead of leaving the field null.
 */
using UILib.Export;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UICommon = Client.UI.UICommon;

public class DlgRelayInfoBehaviour : UICommon.DlgBehaviourBase
{
	#region controls
	public UICommon.IXUILabel m_LabelCurPoint;
	public UICommon.IXUISprite m_NextPoint;
	public UICommon.IXUILabel m_LabelNextPoint;
	public UICommon.IXUIButton m_BtnClose;
	public UICommon.IXUIList m_ListLeagues;
	#endregion

	public override void Init()
	{
		base.Init();

        m_LabelCurPoint = GetUIObject("Body/Top/CurrentPoint/LabelCurPoint") as UICommon.IXUILabel;
		if (m_LabelCurPoint == null) 
		{
			Debuger.Log(LOGID.Old,"Body/Top/CurrentPoint/LabelCurPoint is null!");
			m_LabelCurPoint = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
		}
		
         // DlgRelayInfo toggles this sprite by rank, and LabelNextPoint sits under it in the
         // hierarchy.
         m_NextPoint = GetUIObject("Body/Top/NextPoint") as UICommon.IXUISprite;
		if (m_NextPoint == null) 
		{
			Debuger.Log(LOGID.Old,"Body/Top/NextPoint is null!");
			m_NextPoint = WidgetFactory.CreateWidget<UICommon.IXUISprite>();
		}
		
         m_LabelNextPoint = GetUIObject("Body/Top/NextPoint/LabelNextPoint") as UICommon.IXUILabel;
		if (m_LabelNextPoint == null) 
		{
			Debuger.Log(LOGID.Old,"Body/Top/NextPoint/LabelNextPoint is null!");
			m_LabelNextPoint = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
		}
		
         m_BtnClose = GetUIObject("Body/TopRight/BtnClose") as UICommon.IXUIButton;
		if (m_BtnClose == null) 
		{
			Debuger.Log(LOGID.Old,"Body/TopRight/BtnClose is null!");
			m_BtnClose = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
		}
		
         // DlgRelayInfo looks up ItemBg/ListStars, ItemBg/Bg, ItemBg/BgSelect, ItemBg/CurrentIcon,
         // ItemBg/LeagueIcon, LabelName and LabelScore by path inside each item of this list.
         m_ListLeagues = GetUIObject("Body/Center/ListLeagues") as UICommon.IXUIList;
		if (m_ListLeagues == null) 
		{
			Debuger.Log(LOGID.Old,"Body/Center/ListLeagues is null!");
			m_ListLeagues = WidgetFactory.CreateWidget<UICommon.IXUIList>();
		}
		
	}
}
