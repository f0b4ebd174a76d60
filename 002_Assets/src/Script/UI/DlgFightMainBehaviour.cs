using UILib.Export;
using UICommon = Client.UI.UICommon;

public class DlgFightMainBehaviour : UICommon.DlgBehaviourBase
{
	#region controls
	public UICommon.IXUILabel m_TextTitle;
	public UICommon.IXUIButton m_BtnLeftDown;
	public UICommon.IXUIButton m_BtnCreateRoom;
	public UICommon.IXUIButton m_BtnFastJoinRoom;
	public UICommon.IXUIButton m_BtnJoinRoom;
	public UICommon.IXUIList m_ListMatchPos;
	public UICommon.IXUIButton m_BtnRightDown;
	public UICommon.IXUISprite m_BtnPlayGame;
	public UICommon.IXUISprite m_SpriteBackGame;
	public UICommon.IXUILabel m_TextRightDownButton;
	public UICommon.IXUILabel m_TextRightDownRemainTime;
	public UICommon.IXUILabel m_TextFastJoinTitle;
	public UICommon.IXUILabel m_TextFastJoinRemainTime;
	public UICommon.IXUILabel m_TextMatching;
	public UICommon.IXUIList m_ListStartPos;
	public UICommon.IXUIButton m_BtnCloseFastMatch;
	#endregion

	public override void Init()
	{
		base.Init();

		m_TextTitle = GetUIObject("Top/TextTitle") as UICommon.IXUILabel;
		if (m_TextTitle == null)
		{
			Debuger.Log(LOGID.Old, "Top/TextTitle is null!");
			m_TextTitle = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
		}

		m_BtnLeftDown = GetUIObject("LeftDown/BtnLeftDown") as UICommon.IXUIButton;
		if (m_BtnLeftDown == null)
		{
			Debuger.Log(LOGID.Old, "LeftDown/BtnLeftDown is null!");
			m_BtnLeftDown = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
		}

		m_BtnCreateRoom = GetUIObject("CenterMain/BtnCreateRoom") as UICommon.IXUIButton;
		if (m_BtnCreateRoom == null)
		{
			Debuger.Log(LOGID.Old, "CenterMain/BtnCreateRoom is null!");
			m_BtnCreateRoom = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
		}

		m_BtnFastJoinRoom = GetUIObject("CenterMain/BtnFastJoinRoom") as UICommon.IXUIButton;
		if (m_BtnFastJoinRoom == null)
		{
			Debuger.Log(LOGID.Old, "CenterMain/BtnFastJoinRoom is null!");
			m_BtnFastJoinRoom = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
		}

		m_BtnJoinRoom = GetUIObject("CenterMain/BtnJoinRoom") as UICommon.IXUIButton;
		if (m_BtnJoinRoom == null)
		{
			Debuger.Log(LOGID.Old, "CenterMain/BtnJoinRoom is null!");
			m_BtnJoinRoom = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
		}

		m_ListMatchPos = GetUIObject("CenterRoom/ListMatchPos") as UICommon.IXUIList;
		if (m_ListMatchPos == null)
		{
			Debuger.Log(LOGID.Old, "CenterRoom/ListMatchPos is null!");
			m_ListMatchPos = WidgetFactory.CreateWidget<UICommon.IXUIList>();
		}

		m_BtnRightDown = GetUIObject("RightDown/BtnRightDown") as UICommon.IXUIButton;
		if (m_BtnRightDown == null)
		{
			Debuger.Log(LOGID.Old, "RightDown/BtnRightDown is null!");
			m_BtnRightDown = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
		}

		m_BtnPlayGame = GetUIObject("RightDown/BtnRightDown/BtnPlayGame") as UICommon.IXUISprite;
		if (m_BtnPlayGame == null)
		{
			Debuger.Log(LOGID.Old, "RightDown/BtnRightDown/BtnPlayGame is null!");
			m_BtnPlayGame = WidgetFactory.CreateWidget<UICommon.IXUISprite>();
		}

		m_SpriteBackGame = GetUIObject("RightDown/BtnRightDown/SpriteBackGame") as UICommon.IXUISprite;
		if (m_SpriteBackGame == null)
		{
			Debuger.Log(LOGID.Old, "RightDown/BtnRightDown/SpriteBackGame is null!");
			m_SpriteBackGame = WidgetFactory.CreateWidget<UICommon.IXUISprite>();
		}

		m_TextRightDownButton = GetUIObject("RightDown/BtnRightDown/TextRightDownButton") as UICommon.IXUILabel;
		if (m_TextRightDownButton == null)
		{
			Debuger.Log(LOGID.Old, "RightDown/BtnRightDown/TextRightDownButton is null!");
			m_TextRightDownButton = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
		}

		m_TextRightDownRemainTime = GetUIObject("RightDown/RemainTime/TextRightDownRemainTime") as UICommon.IXUILabel;
		if (m_TextRightDownRemainTime == null)
		{
			Debuger.Log(LOGID.Old, "RightDown/RemainTime/TextRightDownRemainTime is null!");
			m_TextRightDownRemainTime = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
		}

		m_TextFastJoinTitle = GetUIObject("DlgMatch/TextFastJoinTitle") as UICommon.IXUILabel;
		if (m_TextFastJoinTitle == null)
		{
			Debuger.Log(LOGID.Old, "DlgMatch/TextFastJoinTitle is null!");
			m_TextFastJoinTitle = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
		}

		m_TextFastJoinRemainTime = GetUIObject("DlgMatch/TextFastJoinRemainTime") as UICommon.IXUILabel;
		if (m_TextFastJoinRemainTime == null)
		{
			Debuger.Log(LOGID.Old, "DlgMatch/TextFastJoinRemainTime is null!");
			m_TextFastJoinRemainTime = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
		}

		m_TextMatching = GetUIObject("DlgMatch/TextMatching") as UICommon.IXUILabel;
		if (m_TextMatching == null)
		{
			Debuger.Log(LOGID.Old, "DlgMatch/TextMatching is null!");
			m_TextMatching = WidgetFactory.CreateWidget<UICommon.IXUILabel>();
		}

		m_ListStartPos = GetUIObject("DlgMatch/StartPos/ListStartPos") as UICommon.IXUIList;
		if (m_ListStartPos == null)
		{
			Debuger.Log(LOGID.Old, "DlgMatch/StartPos/ListStartPos is null!");
			m_ListStartPos = WidgetFactory.CreateWidget<UICommon.IXUIList>();
		}

		m_BtnCloseFastMatch = GetUIObject("DlgMatch/BtnCloseFastMatch") as UICommon.IXUIButton;
		if (m_BtnCloseFastMatch == null)
		{
			Debuger.Log(LOGID.Old, "DlgMatch/BtnCloseFastMatch is null!");
			m_BtnCloseFastMatch = WidgetFactory.CreateWidget<UICommon.IXUIButton>();
		}
	}
}
