/*
 * Binds the in-game arena HUD widgets by their path under the dialog root. Init looks each field
 * up with GetUIObject. If a path is missing or holds another widget type, it logs the path and
 * substitutes a detached widget from WidgetFactory, so DlgArenaIngame can call every field without
 * null checks. Each path string encodes the prefab layout: renaming or moving a node leaves that
 * field bound to an invisible fallback, with only a log line to show it.
 */
using UnityEngine;
using UILib.Export;
using Client.UI.UICommon;

/// <summary>
/// One public field per HUD widget, each typed by its UICommon interface and assigned in Init.
/// </summary>
[System.Serializable]
public class DlgArenaIngameBehaviour : DlgBehaviourBase
{
    /// <summary>
    /// The clock label, written through GameManager.RefreshGameTime.
    /// </summary>
    public IXUILabel m_LabelTime;
    /// <summary>
    /// Shown by DlgArenaIngame whenever the connection is not in the Connected state.
    /// </summary>
    public IXUISprite m_NetworkErr;


    // Top_LeftBkg
    // LabelScore
    public IXUILabel m_LabelScore;
    // LabelTryTitle
    public IXUILabel m_LabelTryTitle;
    // LabelTryCount
    public IXUILabel m_LabelTryCount;
    // LabelRecordTitle
    public IXUILabel m_LabelRecordTitle;
    // LabelRecord
    public IXUILabel m_LabelRecord;
    // LabelRecordPrecent
    public IXUILabel m_LabelRecordPrecent;
    
    // ProgressOpponent
    public IXUIProgress m_ProgressOpponent;
    // ProgressOpponent1
    public IXUIProgress m_ProgressOpponent1;
    // ProgressOpponent2
    public IXUIProgress m_ProgressOpponent2;
    // FillOpponent
    public IXUISprite m_FillOpponent;
    // SpriteOpponentProgress
    public IXUISprite m_SpriteOpponentProgress;
    // LabelOpponentProgress
    public IXUILabel m_LabelOpponentProgress;
    // LabelOpponentProgress1
    public IXUILabel m_LabelOpponentProgress1;
    // LabelOpponentProgress2
    public IXUILabel m_LabelOpponentProgress2;
    // ProgressSelf
    public IXUIProgress m_ProgressSelf;
    // FillSelf
    public IXUISprite m_FillSelf;
    // SpriteSelfProgress
    public IXUISprite m_SpriteSelfProgress;
    // LabelSelfProgress
    public IXUILabel m_LabelSelfProgress;
    // LabelGoal
    public IXUILabel m_LabelGoal;
    // CurrentProgress
    public IXUIProgress m_CurrentProgress;
    // FillCurrent
    public IXUISprite m_FillCurrent;

    // Center
    // Label_countDownTime
    public IXUILabel m_Label_countDownTime;
    
    public override void Init()
    {
        // The base Init runs before any lookup below.
        base.Init();
        // The as-cast gives null both for a missing node and for a node holding another widget
        // type, and either case takes the fallback.
        m_LabelTime = GetUIObject("Top/RemainTime/LabelTime") as IXUILabel;
        if (m_LabelTime == null)
        {
            Debuger.Log(LOGID.Old, "Top/RemainTime/LabelTime is null!");
            // The fallback widget belongs to no shown panel, so text set on it never appears on
            // screen.
            m_LabelTime = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_NetworkErr = GetUIObject("Top/NetworkErr") as IXUISprite;
        if (m_NetworkErr == null)
        {
            Debuger.Log(LOGID.Old, "Top/NetworkErr is null!");
            m_NetworkErr = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // Shows the player's current progress.
        m_LabelScore = GetUIObject("TopLeft/Score/LabelScore") as IXUILabel;
        if (m_LabelScore == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/Score/LabelScore is null!");
            m_LabelScore = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_LabelTryTitle = GetUIObject("TopLeft/TryTime/LabelTryTitle") as IXUILabel;
        if (m_LabelTryTitle == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/TryTime/LabelTryTitle is null!");
            m_LabelTryTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_LabelTryCount = GetUIObject("TopLeft/TryTime/LabelTryCount") as IXUILabel;
        if (m_LabelTryCount == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/TryTime/LabelTryCount is null!");
            m_LabelTryCount = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_LabelRecordTitle = GetUIObject("TopLeft/Record/LabelRecordTitle") as IXUILabel;
        if (m_LabelRecordTitle == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/Record/LabelRecordTitle is null!");
            m_LabelRecordTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // Shows the player's best progress.
        m_LabelRecord = GetUIObject("TopLeft/Record/LabelRecord") as IXUILabel;
        if (m_LabelRecord == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/Record/LabelRecord is null!");
            m_LabelRecord = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_LabelRecordPrecent = GetUIObject("TopLeft/Record/LabelRecordPrecent") as IXUILabel;
        if (m_LabelRecordPrecent == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/Record/LabelRecordPrecent is null!");
            m_LabelRecordPrecent = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The first of up to three opponent bars; DlgArenaIngame shows 1, 2 or 3 of them by
        // opponent count in real-fight mode.
        m_ProgressOpponent = GetUIObject("Bottom/ProgressOpponent") as IXUIProgress;
        if (m_ProgressOpponent == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressOpponent is null!");
            m_ProgressOpponent = WidgetFactory.CreateWidget<IXUIProgress>();
        }
        m_ProgressOpponent1 = GetUIObject("Bottom/ProgressOpponent1") as IXUIProgress;
        if (m_ProgressOpponent1 == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressOpponent1 is null!");
            m_ProgressOpponent1 = WidgetFactory.CreateWidget<IXUIProgress>();
        }
        m_ProgressOpponent2 = GetUIObject("Bottom/ProgressOpponent2") as IXUIProgress;
        if (m_ProgressOpponent2 == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressOpponent2 is null!");
            m_ProgressOpponent2 = WidgetFactory.CreateWidget<IXUIProgress>();
        }
        m_FillOpponent = GetUIObject("Bottom/ProgressOpponent/Fill Area/FillOpponent") as IXUISprite;
        if (m_FillOpponent == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressOpponent/Fill Area/FillOpponent is null!");
            m_FillOpponent = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_SpriteOpponentProgress = GetUIObject("Bottom/ProgressOpponent/Handle Slide Area/Handle/SpriteOpponentProgress") as IXUISprite;
        if (m_SpriteOpponentProgress == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressOpponent/Handle Slide Area/Handle/SpriteOpponentProgress is null!");
            m_SpriteOpponentProgress = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_LabelOpponentProgress = GetUIObject("Bottom/ProgressOpponent/Handle Slide Area/Handle/SpriteOpponentProgress/LabelOpponentProgress") as IXUILabel;
        if (m_LabelOpponentProgress == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressOpponent/Handle Slide Area/Handle/SpriteOpponentProgress/LabelOpponentProgress is null!");
            m_LabelOpponentProgress = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The second and third label paths go through numbered nodes (Handle Slide Area1, Handle1
        // and their 2 counterparts), unlike the first bar's path.
        m_LabelOpponentProgress1 = GetUIObject("Bottom/ProgressOpponent1/Handle Slide Area1/Handle1/SpriteOpponentProgress1/LabelOpponentProgress1") as IXUILabel;
        if (m_LabelOpponentProgress1 == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressOpponent1/Handle Slide Area1/Handle1/SpriteOpponentProgress1/LabelOpponentProgress1 is null!");
            m_LabelOpponentProgress1 = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_LabelOpponentProgress2 = GetUIObject("Bottom/ProgressOpponent2/Handle Slide Area2/Handle2/SpriteOpponentProgress2/LabelOpponentProgress2") as IXUILabel;
        if (m_LabelOpponentProgress2 == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressOpponent2/Handle Slide Area2/Handle2/SpriteOpponentProgress2/LabelOpponentProgress2 is null!");
            m_LabelOpponentProgress2 = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // Filled from the player's best progress divided by 100.
        m_ProgressSelf = GetUIObject("Bottom/ProgressSelf") as IXUIProgress;
        if (m_ProgressSelf == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf is null!");
            m_ProgressSelf = WidgetFactory.CreateWidget<IXUIProgress>();
        }
        m_FillSelf = GetUIObject("Bottom/ProgressSelf/Fill Area/FillSelf") as IXUISprite;
        if (m_FillSelf == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Fill Area/FillSelf is null!");
            m_FillSelf = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_SpriteSelfProgress = GetUIObject("Bottom/ProgressSelf/Handle Slide Area/Handle/SpriteSelfProgress") as IXUISprite;
        if (m_SpriteSelfProgress == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Handle Slide Area/Handle/SpriteSelfProgress is null!");
            m_SpriteSelfProgress = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_LabelSelfProgress = GetUIObject("Bottom/ProgressSelf/Handle Slide Area/Handle/SpriteSelfProgress/LabelSelfProgress") as IXUILabel;
        if (m_LabelSelfProgress == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Handle Slide Area/Handle/SpriteSelfProgress/LabelSelfProgress is null!");
            m_LabelSelfProgress = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_LabelGoal = GetUIObject("Bottom/SpriteEnd/LabelGoal") as IXUILabel;
        if (m_LabelGoal == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/SpriteEnd/LabelGoal is null!");
            m_LabelGoal = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // Filled from the current run's progress divided by 100.
        m_CurrentProgress = GetUIObject("Bottom/CurrentProgress") as IXUIProgress;
        if (m_CurrentProgress == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/CurrentProgress is null!");
            m_CurrentProgress = WidgetFactory.CreateWidget<IXUIProgress>();
        }
        m_FillCurrent = GetUIObject("Bottom/CurrentProgress/Fill Area/FillCurrent") as IXUISprite;
        if (m_FillCurrent == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/CurrentProgress/Fill Area/FillCurrent is null!");
            m_FillCurrent = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The large center countdown used in the last 30 seconds.
        m_Label_countDownTime = GetUIObject("Center/Label_countDownTime") as IXUILabel;
        if (m_Label_countDownTime == null)
        {
            Debuger.Log(LOGID.Old, "Center/Label_countDownTime is null!");
            m_Label_countDownTime = WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
}
