/*
 * Binds the widgets of the unlock-challenge dialog, which DlgUnlockChallenge reads through its
 * uiBehaviour. Every path sits under "Body", the same child whose Animator the dialog plays on
 * close. Each lookup that fails, or that finds the wrong widget type, is logged and replaced by a
 * widget from WidgetFactory, so no field is null after Init.
 */
using Client.UI.UICommon;
using UILib.Export;
using UnityEngine;

public class DlgUnlockChallengeBehaviour : DlgBehaviourBase
{
    public IXUISprite                m_ChallengeImage;
    public IXUILabel                 m_DifficultyText;
    public IXUILabel                 m_ContentText;
    public IXUIButton                m_ConfirmButton;
    /// <summary>
    /// Show hides m_Hard, m_Medium and m_Easy and then turns on the one that matches the unlocked
    /// difficulty.
    /// </summary>
    public IXUISprite                m_Hard;
    public IXUISprite                m_Medium;
    public IXUISprite                m_Easy;

    /// <summary>
    /// base.Init runs before the lookups; each field then gets either the widget at its path or a
    /// new factory widget.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_ChallengeImage = GetUIObject("Body/ChallengeImage") as IXUISprite;
        if (m_ChallengeImage == null)
        {
            Debuger.Log(LOGID.Old, "Body/ChallengeImage is null!");
            m_ChallengeImage = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // This is the deepest path here. Renaming ChallengeImage or Difficulty in the layout
        // breaks this lookup as well as the one above.
        m_DifficultyText = GetUIObject("Body/ChallengeImage/Difficulty/DifficultyText") as IXUILabel;
        if (m_DifficultyText == null)
        {
            Debuger.Log(LOGID.Old, "Body/ChallengeImage/Difficulty/DifficultyText is null!");
            m_DifficultyText = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // Show sets this label's text only for Medium and Hard.
        m_ContentText    = GetUIObject("Body/ContentText")    as IXUILabel;
        if (m_ContentText == null)
        {
            Debuger.Log(LOGID.Old, "Body/ContentText is null!");
            m_ContentText = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // DlgUnlockChallenge registers its close handler on this button, so a replacement widget
        // would get the handler but is never part of the layout.
        m_ConfirmButton  = GetUIObject("Body/ConfirmButton")  as IXUIButton;
        if (m_ConfirmButton == null)
        {
            Debuger.Log(LOGID.Old, "Body/ConfirmButton is null!");
            m_ConfirmButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_Hard           = GetUIObject("Body/Hard")           as IXUISprite;
        if (m_Hard == null)
        {
            Debuger.Log(LOGID.Old, "Body/Hard is null!");
            m_Hard = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Medium         = GetUIObject("Body/Medium")         as IXUISprite;
        if (m_Medium == null)
        {
            Debuger.Log(LOGID.Old, "Body/Medium is null!");
            m_Medium = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_Easy           = GetUIObject("Body/Easy")           as IXUISprite;
        if (m_Easy == null)
        {
            Debuger.Log(LOGID.Old, "Body/Easy is null!");
            m_Easy = WidgetFactory.CreateWidget<IXUISprite>();
        }
    }
}
