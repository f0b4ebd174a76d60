/*
 * Binds the arena result dialog's widgets to typed fields when the dialog initialises. Init runs
 * the base initialisation, then resolves each field from a slash-separated hierarchy path with
 * GetUIObject and casts it to that field's widget interface. When a lookup yields nothing, or an
 * object of another type, the `as` cast gives null. The path is then logged and a widget from
 * WidgetFactory is stored in its place, so a lookup miss does not leave a field null. The fields
 * are public, so other code reaches the widgets through this behaviour once Init has run.
 */
using UnityEngine;
using Client.UI.UICommon;
using UILib;
using UILib.Export;
using DG.Tweening;

/// <summary>
/// 武道大会结束回调界面
/// </summary>
public class DlgArenaEndBehaviour : DlgBehaviourBase
{
	/// <summary>
	/// Normal and gray variants of the outer and centre backgrounds; all four use single-segment
	/// paths directly under the dialog.
	/// </summary>
	public IXUISprite m_SpriteArenaBG;
	public IXUISprite m_SpriteArenaGrayBG;
	public IXUISprite m_SpriteArenaCenterBG;
	public IXUISprite m_SpriteArenaCenterGrayBG;
	/// <summary>
	/// The win and lose effect sprites sit under the Top node, beside the two title sprites.
	/// </summary>
	public IXUISprite m_SpriteWinEff;
	public IXUISprite m_SpriteLoseEff;
	public IXUISprite m_Title_win;
	/// <summary>
	/// Resolved at Top/Title_win/LabelTitle, so this label is a child of the win title sprite
	/// rather than of Top; the lose title has no label among these fields.
	/// </summary>
	public IXUILabel m_LabelTitle;
	public IXUISprite m_Title_lose;
	/// <summary>
	/// Both corner decorations share the CornerDecoration parent.
	/// </summary>
	public IXUISprite m_DecorationLose;
	public IXUISprite m_DecorationWin;
	/// <summary>
	/// Typed as a sprite, although the Center node it binds is the parent of every left, right, win
	/// and lose widget below.
	/// </summary>
	public IXUISprite m_Center;
	/// <summary>
	/// Every left-side widget resolves under Center/SpriteLeftBG. The reward title, label and icon
	/// exist only on this side and have no right-side counterpart among these fields.
	/// </summary>
	public IXUILabel m_LabelLeftCompleteTitle;
	public IXUILabel m_LabelLeftComplete;
	public IXUILabel m_LabelRewardTitle;
	public IXUILabel m_LabelReward;
	public IXUISprite m_SpriteRewardIcon;
	public IXUISprite m_SpriteLeftHeadIcon;
	public IXUISprite m_SpriteLeftFlagIcon;
	/// <summary>
	/// The name label sits under the SpriteBadge node next to the badge icon, not under the flag
	/// node.
	/// </summary>
	public IXUILabel m_LabelLeftName;
	public IXUISprite m_SpriteLeftBadgeIcon;
	/// <summary>
	/// Resolved from the left panel path, so the winner figure belongs to the left side.
	/// </summary>
	public IXUISprite m_SpriteWinnerCharacter;
	/// <summary>
	/// The right-side widgets mirror the left ones under Center/SpriteRightBG, without the reward
	/// group.
	/// </summary>
	public IXUILabel m_LabelRightCompleteTitle;
	public IXUILabel m_LabelRightComplete;
	public IXUISprite m_SpriteRightHeadIcon;
	public IXUISprite m_SpriteRightFlagIcon;
	public IXUILabel m_LabelRightName;
	public IXUISprite m_SpriteRightBadgeIcon;
	/// <summary>
	/// Resolved from the right panel path, pairing the loser figure with the right side.
	/// </summary>
	public IXUISprite m_SpriteLoserCharacter;
	/// <summary>
	/// The win and lose labels each sit under their own SpriteWin or SpriteLose node directly
	/// beneath Center.
	/// </summary>
	public IXUILabel m_LabelWin;
	public IXUILabel m_LabelLose;
	/// <summary>
	/// Both buttons are found under Bottom; this class only binds them and attaches no click
	/// handlers.
	/// </summary>
	public IXUIButton m_BtnNext;
	public IXUIButton m_BtnShare;
	/// <summary>
	/// Until this runs, every field holds the reference-type default of null, so nothing should
	/// read them before Init.
	/// </summary>
	public override void Init()
	{
		// Runs first, so each GetUIObject call below happens after the base class has initialised.
		base.Init();
		// Every block repeats one pattern: lookup, cast, then fallback. For example, if
		// SpriteArenaBG is missing or is a label, the cast yields null. "SpriteArenaBG is null!"
		// is logged and a new factory sprite is stored instead.
		m_SpriteArenaBG =  GetUIObject("SpriteArenaBG") as IXUISprite;
		if(m_SpriteArenaBG == null)
		{
			Debuger.Log( LOGID.Old, "SpriteArenaBG is null!");
			// The log message quotes the exact lookup path, so a missing node can be matched to
			// its log line.
			m_SpriteArenaBG = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_SpriteArenaGrayBG =  GetUIObject("SpriteArenaGrayBG") as IXUISprite;
		if(m_SpriteArenaGrayBG == null)
		{
			Debuger.Log( LOGID.Old, "SpriteArenaGrayBG is null!");
			m_SpriteArenaGrayBG = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_SpriteArenaCenterBG =  GetUIObject("SpriteArenaCenterBG") as IXUISprite;
		if(m_SpriteArenaCenterBG == null)
		{
			Debuger.Log( LOGID.Old, "SpriteArenaCenterBG is null!");
			m_SpriteArenaCenterBG = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_SpriteArenaCenterGrayBG =  GetUIObject("SpriteArenaCenterGrayBG") as IXUISprite;
		if(m_SpriteArenaCenterGrayBG == null)
		{
			Debuger.Log( LOGID.Old, "SpriteArenaCenterGrayBG is null!");
			m_SpriteArenaCenterGrayBG = WidgetFactory.CreateWidget<IXUISprite>();
		}
		// From here the paths are nested. The lookup path and the log text are separate string
		// literals, so both must be edited together when a node is renamed.
		m_SpriteWinEff =  GetUIObject("Top/SpriteWinEff") as IXUISprite;
		if(m_SpriteWinEff == null)
		{
			Debuger.Log( LOGID.Old, "Top/SpriteWinEff is null!");
			m_SpriteWinEff = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_SpriteLoseEff =  GetUIObject("Top/SpriteLoseEff") as IXUISprite;
		if(m_SpriteLoseEff == null)
		{
			Debuger.Log( LOGID.Old, "Top/SpriteLoseEff is null!");
			m_SpriteLoseEff = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Title_win =  GetUIObject("Top/Title_win") as IXUISprite;
		if(m_Title_win == null)
		{
			Debuger.Log( LOGID.Old, "Top/Title_win is null!");
			m_Title_win = WidgetFactory.CreateWidget<IXUISprite>();
		}
		// This path runs through Title_win, so moving or renaming the win title node also sends
		// this label into the fallback.
		m_LabelTitle =  GetUIObject("Top/Title_win/LabelTitle") as IXUILabel;
		if(m_LabelTitle == null)
		{
			Debuger.Log( LOGID.Old, "Top/Title_win/LabelTitle is null!");
			m_LabelTitle = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Title_lose =  GetUIObject("Top/Title_lose") as IXUISprite;
		if(m_Title_lose == null)
		{
			Debuger.Log( LOGID.Old, "Top/Title_lose is null!");
			m_Title_lose = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_DecorationLose =  GetUIObject("CornerDecoration/DecorationLose") as IXUISprite;
		if(m_DecorationLose == null)
		{
			Debuger.Log( LOGID.Old, "CornerDecoration/DecorationLose is null!");
			m_DecorationLose = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_DecorationWin =  GetUIObject("CornerDecoration/DecorationWin") as IXUISprite;
		if(m_DecorationWin == null)
		{
			Debuger.Log( LOGID.Old, "CornerDecoration/DecorationWin is null!");
			m_DecorationWin = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Center =  GetUIObject("Center") as IXUISprite;
		if(m_Center == null)
		{
			Debuger.Log( LOGID.Old, "Center is null!");
			m_Center = WidgetFactory.CreateWidget<IXUISprite>();
		}
		// These paths reach four or five segments. Renaming an intermediate node such as
		// SpriteLeftBG or SpriteComplete breaks every lookup beneath it and sends each one into
		// the fallback.
		m_LabelLeftCompleteTitle =  GetUIObject("Center/SpriteLeftBG/SpriteComplete/LabelLeftCompleteTitle") as IXUILabel;
		if(m_LabelLeftCompleteTitle == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLeftBG/SpriteComplete/LabelLeftCompleteTitle is null!");
			m_LabelLeftCompleteTitle = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_LabelLeftComplete =  GetUIObject("Center/SpriteLeftBG/SpriteComplete/LabelLeftComplete") as IXUILabel;
		if(m_LabelLeftComplete == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLeftBG/SpriteComplete/LabelLeftComplete is null!");
			m_LabelLeftComplete = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_LabelRewardTitle =  GetUIObject("Center/SpriteLeftBG/SpriteReward/LabelRewardTitle") as IXUILabel;
		if(m_LabelRewardTitle == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLeftBG/SpriteReward/LabelRewardTitle is null!");
			m_LabelRewardTitle = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_LabelReward =  GetUIObject("Center/SpriteLeftBG/SpriteReward/LabelReward") as IXUILabel;
		if(m_LabelReward == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLeftBG/SpriteReward/LabelReward is null!");
			m_LabelReward = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_SpriteRewardIcon =  GetUIObject("Center/SpriteLeftBG/SpriteReward/SpriteRewardIcon") as IXUISprite;
		if(m_SpriteRewardIcon == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLeftBG/SpriteReward/SpriteRewardIcon is null!");
			m_SpriteRewardIcon = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_SpriteLeftHeadIcon =  GetUIObject("Center/SpriteLeftBG/SpriteLeftInfo/SpriteLeftHeadIcon") as IXUISprite;
		if(m_SpriteLeftHeadIcon == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLeftBG/SpriteLeftInfo/SpriteLeftHeadIcon is null!");
			m_SpriteLeftHeadIcon = WidgetFactory.CreateWidget<IXUISprite>();
		}
		// The flag icon lies one level deeper than the head icon, under SpriteLeftFlag.
		m_SpriteLeftFlagIcon =  GetUIObject("Center/SpriteLeftBG/SpriteLeftInfo/SpriteLeftFlag/SpriteLeftFlagIcon") as IXUISprite;
		if(m_SpriteLeftFlagIcon == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLeftBG/SpriteLeftInfo/SpriteLeftFlag/SpriteLeftFlagIcon is null!");
			m_SpriteLeftFlagIcon = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_LabelLeftName =  GetUIObject("Center/SpriteLeftBG/SpriteLeftInfo/SpriteBadge/LabelLeftName") as IXUILabel;
		if(m_LabelLeftName == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLeftBG/SpriteLeftInfo/SpriteBadge/LabelLeftName is null!");
			m_LabelLeftName = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_SpriteLeftBadgeIcon =  GetUIObject("Center/SpriteLeftBG/SpriteLeftInfo/SpriteBadge/SpriteLeftBadgeIcon") as IXUISprite;
		if(m_SpriteLeftBadgeIcon == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLeftBG/SpriteLeftInfo/SpriteBadge/SpriteLeftBadgeIcon is null!");
			m_SpriteLeftBadgeIcon = WidgetFactory.CreateWidget<IXUISprite>();
		}
		// Only this sprite sits under WinnerCharacter; the right panel's matching node is
		// LoserCharacter.
		m_SpriteWinnerCharacter =  GetUIObject("Center/SpriteLeftBG/WinnerCharacter/SpriteWinnerCharacter") as IXUISprite;
		if(m_SpriteWinnerCharacter == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLeftBG/WinnerCharacter/SpriteWinnerCharacter is null!");
			m_SpriteWinnerCharacter = WidgetFactory.CreateWidget<IXUISprite>();
		}
		// The right block repeats the left block's order and depth, so a change to one panel's
		// layout usually needs the matching change here.
		m_LabelRightCompleteTitle =  GetUIObject("Center/SpriteRightBG/SpriteComplete/LabelRightCompleteTitle") as IXUILabel;
		if(m_LabelRightCompleteTitle == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteRightBG/SpriteComplete/LabelRightCompleteTitle is null!");
			m_LabelRightCompleteTitle = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_LabelRightComplete =  GetUIObject("Center/SpriteRightBG/SpriteComplete/LabelRightComplete") as IXUILabel;
		if(m_LabelRightComplete == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteRightBG/SpriteComplete/LabelRightComplete is null!");
			m_LabelRightComplete = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_SpriteRightHeadIcon =  GetUIObject("Center/SpriteRightBG/SpriteRightInfo/SpriteRightHeadIcon") as IXUISprite;
		if(m_SpriteRightHeadIcon == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteRightBG/SpriteRightInfo/SpriteRightHeadIcon is null!");
			m_SpriteRightHeadIcon = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_SpriteRightFlagIcon =  GetUIObject("Center/SpriteRightBG/SpriteRightInfo/SpriteRightFlag/SpriteRightFlagIcon") as IXUISprite;
		if(m_SpriteRightFlagIcon == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteRightBG/SpriteRightInfo/SpriteRightFlag/SpriteRightFlagIcon is null!");
			m_SpriteRightFlagIcon = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_LabelRightName =  GetUIObject("Center/SpriteRightBG/SpriteRightInfo/SpriteBadge/LabelRightName") as IXUILabel;
		if(m_LabelRightName == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteRightBG/SpriteRightInfo/SpriteBadge/LabelRightName is null!");
			m_LabelRightName = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_SpriteRightBadgeIcon =  GetUIObject("Center/SpriteRightBG/SpriteRightInfo/SpriteBadge/SpriteRightBadgeIcon") as IXUISprite;
		if(m_SpriteRightBadgeIcon == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteRightBG/SpriteRightInfo/SpriteBadge/SpriteRightBadgeIcon is null!");
			m_SpriteRightBadgeIcon = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_SpriteLoserCharacter =  GetUIObject("Center/SpriteRightBG/LoserCharacter/SpriteLoserCharacter") as IXUISprite;
		if(m_SpriteLoserCharacter == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteRightBG/LoserCharacter/SpriteLoserCharacter is null!");
			m_SpriteLoserCharacter = WidgetFactory.CreateWidget<IXUISprite>();
		}
		// These two labels are looked up outside both side panels, directly below Center.
		m_LabelWin =  GetUIObject("Center/SpriteWin/LabelWin") as IXUILabel;
		if(m_LabelWin == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteWin/LabelWin is null!");
			m_LabelWin = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_LabelLose =  GetUIObject("Center/SpriteLose/LabelLose") as IXUILabel;
		if(m_LabelLose == null)
		{
			Debuger.Log( LOGID.Old, "Center/SpriteLose/LabelLose is null!");
			m_LabelLose = WidgetFactory.CreateWidget<IXUILabel>();
		}
		// The cast targets IXUIButton, so a node that exists but is not a button still takes the
		// fallback path.
		m_BtnNext =  GetUIObject("Bottom/BtnNext") as IXUIButton;
		if(m_BtnNext == null)
		{
			Debuger.Log( LOGID.Old, "Bottom/BtnNext is null!");
			m_BtnNext = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_BtnShare =  GetUIObject("Bottom/BtnShare") as IXUIButton;
		if(m_BtnShare == null)
		{
			Debuger.Log( LOGID.Old, "Bottom/BtnShare is null!");
			// After this last fallback, each of the fields declared above holds either the widget
			// found in the dialog or a factory-created one.
			m_BtnShare = WidgetFactory.CreateWidget<IXUIButton>();
		}
	}
}
