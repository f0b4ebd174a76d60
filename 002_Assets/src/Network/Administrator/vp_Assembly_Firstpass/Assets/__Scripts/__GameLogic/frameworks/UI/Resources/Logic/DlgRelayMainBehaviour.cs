/*
 * Binds the relay main screen's widgets: Init resolves each public field by looking up a fixed
 * slash-separated path under the dialog's root, grouped by screen region (Top, TopLeft,
 * BottomLeft, Right, BottomRight). Every lookup follows the same pattern. It casts the found
 * object to the expected widget interface, and when the lookup or cast yields null, it logs the
 * path and substitutes a widget from WidgetFactory. As a result every field is non-null once Init
 * returns, so callers can use the fields without null checks, provided Init has run before any
 * field is read.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UILib.Export;
using Client.UI.UICommon;

/// <summary>
/// Holds no logic beyond Init, and no field has an initializer, so every field stays null until
/// Init runs.
/// </summary>
public class DlgRelayMainBehaviour : DlgBehaviourBase
{
	/// <summary>
	/// Badge display at the top: sprite, name label, progress bar and star list, each bound from a
	/// Top/... path in Init.
	/// </summary>
	public IXUISprite m_SpriteBadge;
	public IXUILabel m_LabelBadgeName;
	public IXUIProgress m_ProgressBadge;
	public IXUIList m_ListStars;
	public IXUIButton m_BtnBadge;
	/// <summary>
	/// Both score labels live under Top/RelayScore.
	/// </summary>
	public IXUILabel m_LabelCurScore;
	public IXUILabel m_LabelLeagueScore;
	public IXUIButton m_BtnQuestion;
	/// <summary>
	/// The only widget bound from the TopLeft region, found under its SpriteBG node.
	/// </summary>
	public IXUILabel m_LabelLeague;
	/// <summary>
	/// Navigation buttons of the BottomLeft region.
	/// </summary>
	public IXUIButton m_BtnBack;
	public IXUIButton m_BtnCharacter;
	public IXUIButton m_BtnLeaderBoard;
	/// <summary>
	/// Right region: character selection, the game-state panel with its rank and score labels, and
	/// the rank list panel.
	/// </summary>
	public IXUIButton m_BtnSelect;
	public IXUISprite m_CurCharacter;
	public IXUISprite m_SpriteGameState;
	public IXUILabel m_LabelRankTitle;
	public IXUILabel m_LabelRank;
	public IXUILabel m_LabelScore;
	public IXUIButton m_BtnRank;
	public IXUISprite m_SpriteRank;
	public IXUILabel m_LabelRankListTitle;
	public IXUIList m_ListRank;
	/// <summary>
	/// BottomRight region: the play button carries two child sprites, SpritePlay and SpriteRePlay,
	/// and RemainTime holds the time label.
	/// </summary>
	public IXUIButton m_BtnPlay;
	public IXUISprite m_SpritePlay;
	public IXUISprite m_SpriteRePlay;
	public IXUISprite m_RemainTime;
	public IXUILabel m_LabelTime;


	public override void Init()
	{
		// Called first so the base class's setup precedes the lookups made through its
		// GetUIObject.
		base.Init();
		
		// The as-cast turns both a missing path and an object of another widget type into null, so
		// both cases take the fallback branch below.
		m_SpriteBadge = GetUIObject("Top/Badge/SpriteBadge") as IXUISprite;
		if (m_SpriteBadge == null)
		{ 
			// Logs the exact path searched, which points to the missing or mistyped node; the same
			// message form repeats for every field.
			Debuger.Log(LOGID.Old, "Top/Badge/SpriteBadge is null!");
			// The factory widget is a separate object, not the one at the path, so it keeps the
			// field usable while the screen element itself stays absent.
			m_SpriteBadge = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_LabelBadgeName = GetUIObject("Top/Badge/LabelBadgeName") as IXUILabel;
		if (m_LabelBadgeName == null)
		{ 
			Debuger.Log(LOGID.Old, "Top/Badge/LabelBadgeName is null!");
			m_LabelBadgeName = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_ProgressBadge = GetUIObject("Top/ProgressBadge") as IXUIProgress;
		if (m_ProgressBadge == null)
		{ 
			Debuger.Log(LOGID.Old, "Top/ProgressBadge is null!");
			m_ProgressBadge = WidgetFactory.CreateWidget<IXUIProgress>();
		}

		m_ListStars = GetUIObject("Top/ListStars") as IXUIList;
		if (m_ListStars == null)
		{ 
			Debuger.Log(LOGID.Old, "Top/ListStars is null!");
			m_ListStars = WidgetFactory.CreateWidget<IXUIList>();
		}

		m_BtnBadge = GetUIObject("Top/BtnBadge") as IXUIButton;
		if (m_BtnBadge == null)
		{ 
			Debuger.Log(LOGID.Old, "Top/BtnBadge is null!");
			m_BtnBadge = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_LabelCurScore = GetUIObject("Top/RelayScore/LabelCurScore") as IXUILabel;
		if (m_LabelCurScore == null)
		{ 
			Debuger.Log(LOGID.Old, "Top/RelayScore/LabelCurScore is null!");
			m_LabelCurScore = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_LabelLeagueScore = GetUIObject("Top/RelayScore/LabelLeagueScore") as IXUILabel;
		if (m_LabelLeagueScore == null)
		{ 
			Debuger.Log(LOGID.Old, "Top/RelayScore/LabelLeagueScore is null!");
			m_LabelLeagueScore = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_BtnQuestion = GetUIObject("Top/BtnQuestion") as IXUIButton;
		if (m_BtnQuestion == null)
		{ 
			Debuger.Log(LOGID.Old, "Top/BtnQuestion is null!");
			m_BtnQuestion = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_LabelLeague = GetUIObject("TopLeft/SpriteBG/LabelLeague") as IXUILabel;
		if (m_LabelLeague == null)
		{ 
			Debuger.Log(LOGID.Old, "TopLeft/SpriteBG/LabelLeague is null!");
			m_LabelLeague = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_BtnBack = GetUIObject("BottomLeft/BtnBack") as IXUIButton;
		if (m_BtnBack == null)
		{ 
			Debuger.Log(LOGID.Old, "BottomLeft/BtnBack is null!");
			m_BtnBack = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_BtnCharacter = GetUIObject("BottomLeft/BtnCharacter") as IXUIButton;
		if (m_BtnCharacter == null)
		{ 
			Debuger.Log(LOGID.Old, "BottomLeft/BtnCharacter is null!");
			m_BtnCharacter = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_BtnLeaderBoard = GetUIObject("BottomLeft/BtnLeaderBoard") as IXUIButton;
		if (m_BtnLeaderBoard == null)
		{ 
			Debuger.Log(LOGID.Old, "BottomLeft/BtnLeaderBoard is null!");
			m_BtnLeaderBoard = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_BtnSelect = GetUIObject("Right/BtnSelect") as IXUIButton;
		if (m_BtnSelect == null)
		{ 
			Debuger.Log(LOGID.Old, "Right/BtnSelect is null!");
			m_BtnSelect = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_CurCharacter = GetUIObject("Right/CurCharacter") as IXUISprite;
		if (m_CurCharacter == null)
		{ 
			Debuger.Log(LOGID.Old, "Right/CurCharacter is null!");
			m_CurCharacter = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_SpriteGameState = GetUIObject("Right/SpriteGameState") as IXUISprite;
		if (m_SpriteGameState == null)
		{ 
			Debuger.Log(LOGID.Old, "Right/SpriteGameState is null!");
			m_SpriteGameState = WidgetFactory.CreateWidget<IXUISprite>();
		}

		// Deeper paths like this one pass through intermediate nodes (SpriteGameState, Ranking),
		// so renaming a parent breaks every lookup beneath it, not just its own.
		m_LabelRankTitle = GetUIObject("Right/SpriteGameState/Ranking/LabelRankTitle") as IXUILabel;
		if (m_LabelRankTitle == null)
		{ 
			Debuger.Log(LOGID.Old, "Right/SpriteGameState/Ranking/LabelRankTitle is null!");
			m_LabelRankTitle = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_LabelRank = GetUIObject("Right/SpriteGameState/Ranking/LabelRank") as IXUILabel;
		if (m_LabelRank == null)
		{ 
			Debuger.Log(LOGID.Old, "Right/SpriteGameState/Ranking/LabelRank is null!");
			m_LabelRank = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_LabelScore = GetUIObject("Right/SpriteGameState/Score/LabelScore") as IXUILabel;
		if (m_LabelScore == null)
		{ 
			Debuger.Log(LOGID.Old, "Right/SpriteGameState/Score/LabelScore is null!");
			m_LabelScore = WidgetFactory.CreateWidget<IXUILabel>();
		}

		// BtnRank also sits inside the game-state sprite, separate from the SpriteRank panel bound
		// next.
		m_BtnRank = GetUIObject("Right/SpriteGameState/BtnRank") as IXUIButton;
		if (m_BtnRank == null)
		{ 
			Debuger.Log(LOGID.Old, "Right/SpriteGameState/BtnRank is null!");
			m_BtnRank = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_SpriteRank = GetUIObject("Right/SpriteRank") as IXUISprite;
		if (m_SpriteRank == null)
		{ 
			Debuger.Log(LOGID.Old, "Right/SpriteRank is null!");
			m_SpriteRank = WidgetFactory.CreateWidget<IXUISprite>();
		}

		// The rank list title and list are children of Right/SpriteRank, but each is searched by
		// its full path, so a failed parent lookup above does not skip them.
		m_LabelRankListTitle = GetUIObject("Right/SpriteRank/LabelRankListTitle") as IXUILabel;
		if (m_LabelRankListTitle == null)
		{ 
			Debuger.Log(LOGID.Old, "Right/SpriteRank/LabelRankListTitle is null!");
			m_LabelRankListTitle = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_ListRank = GetUIObject("Right/SpriteRank/ListRank") as IXUIList;
		if (m_ListRank == null)
		{ 
			Debuger.Log(LOGID.Old, "Right/SpriteRank/ListRank is null!");
			m_ListRank = WidgetFactory.CreateWidget<IXUIList>();
		}

		m_BtnPlay = GetUIObject("BottomRight/BtnPlay") as IXUIButton;
		if (m_BtnPlay == null)
		{ 
			Debuger.Log(LOGID.Old, "BottomRight/BtnPlay is null!");
			m_BtnPlay = WidgetFactory.CreateWidget<IXUIButton>();
		}

		// Both sprites are children of BtnPlay and are looked up by full path like every other
		// field.
		m_SpritePlay = GetUIObject("BottomRight/BtnPlay/SpritePlay") as IXUISprite;
		if (m_SpritePlay == null)
		{ 
			Debuger.Log(LOGID.Old, "BottomRight/BtnPlay/SpritePlay is null!");
			m_SpritePlay = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_SpriteRePlay = GetUIObject("BottomRight/BtnPlay/SpriteRePlay") as IXUISprite;
		if (m_SpriteRePlay == null)
		{ 
			Debuger.Log(LOGID.Old, "BottomRight/BtnPlay/SpriteRePlay is null!");
			m_SpriteRePlay = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_RemainTime = GetUIObject("BottomRight/RemainTime") as IXUISprite;
		if (m_RemainTime == null)
		{ 
			Debuger.Log(LOGID.Old, "BottomRight/RemainTime is null!");
			m_RemainTime = WidgetFactory.CreateWidget<IXUISprite>();
		}

		// Last binding; the order of lookups carries no dependency, since each uses its own full
		// path.
		m_LabelTime = GetUIObject("BottomRight/RemainTime/LabelTime") as IXUILabel;
		if (m_LabelTime == null)
		{ 
			Debuger.Log(LOGID.Old, "BottomRight/RemainTime/LabelTime is null!");
			m_LabelTime = WidgetFactory.CreateWidget<IXUILabel>();
		}

	}

}
