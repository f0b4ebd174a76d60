using UILib.Export;
using UICommon = Client.UI.UICommon;

public class DlgRelayRankBehaviour : UICommon.DlgBehaviourBase
{
	#region controls
	public UICommon.IXUILabel m_LabelTitle;
	public UICommon.IXUIList m_ListRank;
	public UICommon.IXUISprite m_TimeLeft;
	public UICommon.IXUILabel m_LabelTimeLeft;
	public UICommon.IXUIButton m_BtnReplay;
	public UICommon.IXUIButton m_BtnNext;
	#endregion

	public override void Init()
	{
		base.Init();

		m_LabelTitle = GetUIObject("Top/LabelTitle") as UICommon.IXUILabel;
		if (m_LabelTitle == null)
		{
			Debuger.Log(LOGID.Old, "Top/LabelTitle is null!");
			m_LabelTitle = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
		}

		m_ListRank = GetUIObject("Center/ListRank") as UICommon.IXUIList;
		if (m_ListRank == null)
		{
			Debuger.Log(LOGID.Old, "Center/ListRank is null!");
			m_ListRank = WidgetFactory.CreateWidget<UICommon.IXUIList>();
		}

		m_TimeLeft = GetUIObject("Center/TimeLeft") as UICommon.IXUISprite;
		if (m_TimeLeft == null)
		{
			Debuger.Log(LOGID.Old, "Center/TimeLeft is null!");
			m_TimeLeft = WidgetFactory.CreateWidget<UICommon.IXUISprite>();
		}

		m_LabelTimeLeft = GetUIObject("Center/TimeLeft/LabelTimeLeft") as UICommon.IXUILabel;
		if (m_LabelTimeLeft == null)
		{
			Debuger.Log(LOGID.Old, "Center/TimeLeft/LabelTimeLeft is null!");
			m_LabelTimeLeft = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
		}

		m_BtnReplay = GetUIObject("Bottom/BtnReplay") as UICommon.IXUIButton;
		if (m_BtnReplay == null)
		{
			Debuger.Log(LOGID.Old, "Bottom/BtnReplay is null!");
			m_BtnReplay = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
		}

		m_BtnNext = GetUIObject("Bottom/BtnNext") as UICommon.IXUIButton;
		if (m_BtnNext == null)
		{
			Debuger.Log(LOGID.Old, "Bottom/BtnNext is null!");
			m_BtnNext = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
		}
	}
}
