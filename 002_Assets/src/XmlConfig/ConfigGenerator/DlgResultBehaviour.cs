/*
 * Binds the result panel's widgets by their paths in the loaded UI hierarchy so DlgResult can
 * reach them as typed fields. Each widget in Init is looked up under "Center", and any missing one
 * is logged and replaced with a widget made by WidgetFactory. Because of that, every field is
 * non-null after Init, and DlgResult calls methods on them without null checks. DlgResult.Init
 * reads m_SpriteNewRecord, m_Center and m_SpriteChineseNewRecord, so this Init has to run first.
 */
using UILib.Common;
using UnityEngine;
using UILib.Export;
using UILib.AnimationUtility;
using Client.UI.UICommon;

/// <summary>
/// Inherits GetUIObject from DlgBehaviourBase, which resolves slash-separated child paths.
/// </summary>
public class DlgResultBehaviour : Client.UI.UICommon.DlgBehaviourBase
{
    /// <summary>
    /// Root of the panel; DlgResult takes the layout Animator from this widget's transform.
    /// </summary>
    public IXUISprite m_Center;
    public IXUISprite m_Score;
    public IXUILabel m_LabelScoreTitle;
    public IXUILabel m_LabelScore;
    public IXUISprite m_BestScore;
    public IXUILabel m_LabelBestScoreTitle;
    public IXUILabel m_LabelBestScore;
    public IXUILabel m_LabelTitle;
    public IXUISprite m_Progress;
    public IXUISprite m_SpriteProgress;
    public IXUILabel m_LabelProgress;
    public IXUILabel m_LabelProgressTitle;
    public IXUISprite m_Relay;
    public IXUILabel m_LabelRelayTitle;
    public IXUILabel m_LabelRelayCount;
    /// <summary>
    /// Time-left row, shown or hidden as a whole depending on whether the fight is still running.
    /// </summary>
    public IXUISprite m_TimeLeft;
    public IXUILabel m_LabelTimeTitle;
    public IXUILabel m_LabelTimeLeft;
    /// <summary>
    /// Two new-record sprites exist; DlgResult shows at most one of them, picked by
    /// IsShowChineseLogo.
    /// </summary>
    public IXUISprite m_SpriteNewRecord;
    public IXUISprite m_SpriteChineseNewRecord;
    public IXUIButton m_BtnReplay;
    public IXUIButton m_BtnNext;
    public IXUIButton m_BtnRelayNext;
    public IXUILabel m_LabelRecordProgress;
    public IXUILabel m_LabelOppoProgress;

    /// <summary>
    /// Each field follows the same steps: look up by path, cast with "as", and fall back when the
    /// result is null. A wrong widget type at a valid path also yields null and so gets the
    /// fallback.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Path strings must match the panel's hierarchy exactly. A renamed node silently gets a
        // factory widget that is not on screen.
        m_Center = GetUIObject("Center") as IXUISprite;
        if (null == m_Center)
        {
            Debuger.Log(LOGID.Old, "Center is null!");
            m_Center = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_Score = GetUIObject("Center/SpriteScore/Score") as IXUISprite;
        if (null == m_Score)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteScore/Score is null!");
            m_Score = WidgetFactory.CreateWidget<IXUISprite>();
        }

        // Score title and value labels sit under Center/SpriteScore/Score; DlgResult writes them
        // only in relay mode.
        m_LabelScoreTitle = GetUIObject("Center/SpriteScore/Score/LabelScoreTitle") as IXUILabel;
        if (null == m_LabelScoreTitle)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteScore/Score/LabelScoreTitle is null!");
            m_LabelScoreTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_LabelScore = GetUIObject("Center/SpriteScore/Score/LabelScore") as IXUILabel;
        if (null == m_LabelScore)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteScore/Score/LabelScore is null!");
            m_LabelScore = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_BestScore = GetUIObject("Center/SpriteScore/BestScore") as IXUISprite;
        if (null == m_BestScore)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteScore/BestScore is null!");
            m_BestScore = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_LabelBestScoreTitle = GetUIObject("Center/SpriteScore/BestScore/LabelBestScoreTitle") as IXUILabel;
        if (null == m_LabelBestScoreTitle)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteScore/BestScore/LabelBestScoreTitle is null!");
            m_LabelBestScoreTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_LabelBestScore = GetUIObject("Center/SpriteScore/BestScore/LabelBestScore") as IXUILabel;
        if (null == m_LabelBestScore)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteScore/BestScore/LabelBestScore is null!");
            m_LabelBestScore = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_LabelTitle = GetUIObject("Center/SpriteTitle/LabelTitle") as IXUILabel;
        if (null == m_LabelTitle)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteTitle/LabelTitle is null!");
            m_LabelTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_Progress = GetUIObject("Center/Progress") as IXUISprite;
        if (null == m_Progress)
        {
            Debuger.Log(LOGID.Old, "Center/Progress is null!");
            m_Progress = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_SpriteProgress = GetUIObject("Center/Progress/SpriteProgress") as IXUISprite;
        if (null == m_SpriteProgress)
        {
            Debuger.Log(LOGID.Old, "Center/Progress/SpriteProgress is null!");
            m_SpriteProgress = WidgetFactory.CreateWidget<IXUISprite>();
        }

        // DlgResult writes "0%" here on every show and the best progress in arena modes.
        m_LabelProgress = GetUIObject("Center/Progress/SpriteProgress/LabelProgress") as IXUILabel;
        if (null == m_LabelProgress)
        {
            Debuger.Log(LOGID.Old, "Center/Progress/SpriteProgress/LabelProgress is null!");
            m_LabelProgress = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_LabelProgressTitle = GetUIObject("Center/Progress/LabelProgressTitle") as IXUILabel;
        if (null == m_LabelProgressTitle)
        {
            Debuger.Log(LOGID.Old, "Center/Progress/LabelProgressTitle is null!");
            m_LabelProgressTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_Relay = GetUIObject("Center/Relay") as IXUISprite;
        if (null == m_Relay)
        {
            Debuger.Log(LOGID.Old, "Center/Relay is null!");
            m_Relay = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_LabelRelayTitle = GetUIObject("Center/Relay/LabelRelayTitle") as IXUILabel;
        if (null == m_LabelRelayTitle)
        {
            Debuger.Log(LOGID.Old, "Center/Relay/LabelRelayTitle is null!");
            m_LabelRelayTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_LabelRelayCount = GetUIObject("Center/Relay/LabelRelayCount") as IXUILabel;
        if (null == m_LabelRelayCount)
        {
            Debuger.Log(LOGID.Old, "Center/Relay/LabelRelayCount is null!");
            m_LabelRelayCount = WidgetFactory.CreateWidget<IXUILabel>();
        }

        // Parent of the time title and time-left labels. Hiding it hides both, which is how
        // DlgResult drops the countdown once a fight has ended.
        m_TimeLeft = GetUIObject("Center/TimeLeft") as IXUISprite;
        if (null == m_TimeLeft)
        {
            Debuger.Log(LOGID.Old, "Center/TimeLeft is null!");
            m_TimeLeft = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_LabelTimeTitle = GetUIObject("Center/TimeLeft/LabelTimeTitle") as IXUILabel;
        if (null == m_LabelTimeTitle)
        {
            Debuger.Log(LOGID.Old, "Center/TimeLeft/LabelTimeTitle is null!");
            m_LabelTimeTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_LabelTimeLeft = GetUIObject("Center/TimeLeft/LabelTimeLeft") as IXUILabel;
        if (null == m_LabelTimeLeft)
        {
            Debuger.Log(LOGID.Old, "Center/TimeLeft/LabelTimeLeft is null!");
            m_LabelTimeLeft = WidgetFactory.CreateWidget<IXUILabel>();
        }

        // Both record sprites come from Center; DlgResult reads their transforms for Animators, so
        // they should carry an Animator component.
        m_SpriteNewRecord = GetUIObject("Center/SpriteNewRecord") as IXUISprite;
        if (null == m_SpriteNewRecord)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteNewRecord is null!");
            m_SpriteNewRecord = WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_SpriteChineseNewRecord = GetUIObject("Center/SpriteChineseNewRecord") as IXUISprite;
        if (null == m_SpriteChineseNewRecord)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteChineseNewRecord is null!");
            m_SpriteChineseNewRecord = WidgetFactory.CreateWidget<IXUISprite>();
        }

        // Replay handler is registered by DlgResult.RegisterEvent on this button.
        m_BtnReplay = GetUIObject("Center/BtnReplay") as IXUIButton;
        if (null == m_BtnReplay)
        {
            Debuger.Log(LOGID.Old, "Center/BtnReplay is null!");
            m_BtnReplay = WidgetFactory.CreateWidget<IXUIButton>();
        }

        m_BtnNext = GetUIObject("Center/BtnNext") as IXUIButton;
        if (null == m_BtnNext)
        {
            Debuger.Log(LOGID.Old, "Center/BtnNext is null!");
            m_BtnNext = WidgetFactory.CreateWidget<IXUIButton>();
        }

        // Second Next button that shares the same click handler as m_BtnNext.
        m_BtnRelayNext = GetUIObject("Center/BtnRelayNext") as IXUIButton;
        if (null == m_BtnRelayNext)
        {
            Debuger.Log(LOGID.Old, "Center/BtnRelayNext is null!");
            m_BtnRelayNext = WidgetFactory.CreateWidget<IXUIButton>();
        }

        // Arena-only labels under Center/RecordProgress: best progress and opponent score, both
        // shown as percentages.
        m_LabelRecordProgress = GetUIObject("Center/RecordProgress/SpritePro/LabelRecordProgress") as IXUILabel;
        if (null == m_LabelRecordProgress)
        {
            Debuger.Log(LOGID.Old, "Center/RecordProgress/SpritePro/LabelRecordProgress is null!");
            m_LabelRecordProgress = WidgetFactory.CreateWidget<IXUILabel>();
        }

        // DlgResult recolours this label red or white depending on whether the opponent beat the
        // best progress.
        m_LabelOppoProgress = GetUIObject("Center/RecordProgress/SpriteOppoPro/LabelOppoProgress") as IXUILabel;
        if (null == m_LabelOppoProgress)
        {
            Debuger.Log(LOGID.Old, "Center/RecordProgress/SpriteOppoPro/LabelOppoProgress is null!");
            m_LabelOppoProgress = WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
}
