/*
 * Binds the milestone dialog's widgets for DlgRelayMilestone: Init looks up each field by its path
 * under Body and casts it to the expected widget type. When that yields null, it logs the path and
 * substitutes a WidgetFactory widget. Fields are therefore non-null after Init, which
 * DlgRelayMilestone relies on when it sets label text and registers the confirm handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UILib.Export;
using Client.UI.UICommon;

public class DlgRelayMilestoneBehaviour : DlgBehaviourBase
{
	public IXUISprite m_BadgeBgSprite;
	public IXUILabel m_FlagLabel;
	public IXUILabel m_TitleLabel;
	public IXUILabel m_ProgressLabel;
	public IXUISprite m_RewardIconSprite;
	public IXUILabel m_RewardLabel;
	public IXUILabel m_DescLabel;
	public IXUIButton m_ConfirmButton;


	public override void Init()
	{
		base.Init();
		
		m_BadgeBgSprite = GetUIObject("Body/BadgeBgSprite") as IXUISprite;
		if (m_BadgeBgSprite == null)
		{ 
			Debuger.Log(LOGID.Old, "Body/BadgeBgSprite is null!");
			m_BadgeBgSprite = WidgetFactory.CreateWidget<IXUISprite>();
		}

		// FlagLabel receives the milestone's mile value in ShowInfo, as does ProgressLabel.
		m_FlagLabel = GetUIObject("Body/BadgeBgSprite/FlagSprite/FlagLabel") as IXUILabel;
		if (m_FlagLabel == null)
		{ 
			Debuger.Log(LOGID.Old, "Body/BadgeBgSprite/FlagSprite/FlagLabel is null!");
			m_FlagLabel = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_TitleLabel = GetUIObject("Body/BadgeBgSprite/TitleSprite/TitleLabel") as IXUILabel;
		if (m_TitleLabel == null)
		{ 
			Debuger.Log(LOGID.Old, "Body/BadgeBgSprite/TitleSprite/TitleLabel is null!");
			m_TitleLabel = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_ProgressLabel = GetUIObject("Body/DescBgSprite/ProgressLabel") as IXUILabel;
		if (m_ProgressLabel == null)
		{ 
			Debuger.Log(LOGID.Old, "Body/DescBgSprite/ProgressLabel is null!");
			m_ProgressLabel = WidgetFactory.CreateWidget<IXUILabel>();
		}

		// RewardLabel, bound next, receives the reward value in ShowInfo.
		m_RewardIconSprite = GetUIObject("Body/DescBgSprite/RewardGroup/RewardIconSprite") as IXUISprite;
		if (m_RewardIconSprite == null)
		{ 
			Debuger.Log(LOGID.Old, "Body/DescBgSprite/RewardGroup/RewardIconSprite is null!");
			m_RewardIconSprite = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_RewardLabel = GetUIObject("Body/DescBgSprite/RewardGroup/RewardLabel") as IXUILabel;
		if (m_RewardLabel == null)
		{ 
			Debuger.Log(LOGID.Old, "Body/DescBgSprite/RewardGroup/RewardLabel is null!");
			m_RewardLabel = WidgetFactory.CreateWidget<IXUILabel>();
		}

		// DescLabel receives the formatted reach text or its fallback.
		m_DescLabel = GetUIObject("Body/DescBgSprite/DescLabel") as IXUILabel;
		if (m_DescLabel == null)
		{ 
			Debuger.Log(LOGID.Old, "Body/DescBgSprite/DescLabel is null!");
			m_DescLabel = WidgetFactory.CreateWidget<IXUILabel>();
		}

		// The confirm button is the widget DlgRelayMilestone registers a click handler on, and
		// that handler steps to the next milestone.
		m_ConfirmButton = GetUIObject("Body/ConfirmButton") as IXUIButton;
		if (m_ConfirmButton == null)
		{ 
			Debuger.Log(LOGID.Old, "Body/ConfirmButton is null!");
			m_ConfirmButton = WidgetFactory.CreateWidget<IXUIButton>();
		}

	}

}
