/*
 * Connects the fields of the in-game relay dialog to their widgets in the UI hierarchy. Init first
 * runs the base-class setup. It then resolves each field in turn by its slash-separated path with
 * GetUIObject. When a lookup gives no widget of the expected interface, Init logs the path under
 * LOGID.Old and stores a widget from WidgetFactory.CreateWidget instead. Other code reads the
 * public fields after Init has run; until then they hold their default null unless some other code
 * assigns them.
 */
using Client.UI.UICommon;
using UILib.Export;

/// <summary>
/// Holds one typed widget reference per element of the relay dialog, grouped by screen region (Top,
/// TopLeft, BottomLeft, Bottom, Center), with all binding done in Init.
/// </summary>
public class DlgRelayIngameBehaviour : DlgBehaviourBase
{
    public IXUILabel m_LabelTime;

    /// <summary>
    /// Resolved at Top/NetworkErr as a sprite, beside the remaining-time label under Top.
    /// </summary>
    public IXUISprite m_NetworkErr;

    public IXUILabel m_LabelScore;

    public IXUILabel m_LabelBestScore;

    public IXUILabel m_LabelBestScoreTitle;

    /// <summary>
    /// m_Relay is a sprite at TopLeft/Relay, and the relay count label is its child in the
    /// hierarchy.
    /// </summary>
    public IXUISprite m_Relay;

    public IXUILabel m_LabelRelayCount;

    /// <summary>
    /// The rank number and icon come in two parallel sets, the plain ones and the ones with the Cn
    /// suffix, each with the icon nested under its number sprite. Init binds all four.
    /// </summary>
    public IXUISprite m_SpriteRankNum;

    public IXUISprite m_SpriteRankIcon;

    public IXUISprite m_SpriteRankNumCn;

    public IXUISprite m_SpriteRankIconCn;

    /// <summary>
    /// Progress bar at Bottom/ProgressSelf. The opponent fill, the rank list and the handle widgets
    /// below are all nested under it.
    /// </summary>
    public IXUIProgress m_ProgressSelf;

    public IXUISprite m_FillOpponent;

    public IXUIList m_ListProgressRank;

    public IXUISprite m_SpriteSelfIcon;

    public IXUILabel m_LabelSelfRank;

    public IXUILabel m_LabelStart;

    public IXUILabel m_LabelMiddle;

    public IXUILabel m_LabelEnd;

    /// <summary>
    /// A second icon and rank label pair under HandleAnim, which mirrors the pair under Handle.
    /// </summary>
    public IXUISprite m_SpriteSelfAnimIcon;

    public IXUILabel m_LabelSelfAnimRank;

    public IXUILabel m_Label_countDownTime;

    public override void Init()
    {
        // Runs the base-class setup before any GetUIObject lookup in this method.
        base.Init();
        // The `as` cast gives null when the object at this path does not implement IXUILabel, so a
        // widget of the wrong type takes the same fallback branch as a missing one.
        m_LabelTime = (GetUIObject("Top/RemainTime/LabelTime") as IXUILabel);
        if (m_LabelTime == null)
        {
            // The log message repeats the full lookup path, so a failed binding can be traced to
            // the hierarchy name that did not resolve.
            Debuger.Log(LOGID.Old, "Top/RemainTime/LabelTime is null!");
            // A factory-made label is stored instead of null, so later code that uses this field
            // finds an object rather than a null reference.
            m_LabelTime = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_NetworkErr = (GetUIObject("Top/NetworkErr") as IXUISprite);
        if (m_NetworkErr == null)
        {
            Debuger.Log(LOGID.Old, "Top/NetworkErr is null!");
            m_NetworkErr = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_LabelScore = (GetUIObject("TopLeft/Score/LabelScore") as IXUILabel);
        if (m_LabelScore == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/Score/LabelScore is null!");
            m_LabelScore = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_LabelBestScore = (GetUIObject("TopLeft/Score/LabelBestScore") as IXUILabel);
        if (m_LabelBestScore == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/Score/LabelBestScore is null!");
            m_LabelBestScore = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_LabelBestScoreTitle = (GetUIObject("TopLeft/Score/LabelBestScoreTitle") as IXUILabel);
        if (m_LabelBestScoreTitle == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/Score/LabelBestScoreTitle is null!");
            m_LabelBestScoreTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_Relay = (GetUIObject("TopLeft/Relay") as IXUISprite);
        if (m_Relay == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/Relay is null!");
            m_Relay = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // Each field is looked up by its own full path, so a failure here or at the parent never
        // skips the remaining lookups.
        m_LabelRelayCount = (GetUIObject("TopLeft/Relay/LabelRelayCount") as IXUILabel);
        if (m_LabelRelayCount == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/Relay/LabelRelayCount is null!");
            m_LabelRelayCount = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_SpriteRankNum = (GetUIObject("BottomLeft/SpriteRankNum") as IXUISprite);
        if (m_SpriteRankNum == null)
        {
            Debuger.Log(LOGID.Old, "BottomLeft/SpriteRankNum is null!");
            m_SpriteRankNum = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_SpriteRankIcon = (GetUIObject("BottomLeft/SpriteRankNum/SpriteRankIcon") as IXUISprite);
        if (m_SpriteRankIcon == null)
        {
            Debuger.Log(LOGID.Old, "BottomLeft/SpriteRankNum/SpriteRankIcon is null!");
            m_SpriteRankIcon = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The Cn rank widgets are bound unconditionally, next to the plain ones. Init does not
        // choose between the two sets.
        m_SpriteRankNumCn = (GetUIObject("BottomLeft/SpriteRankNumCn") as IXUISprite);
        if (m_SpriteRankNumCn == null)
        {
            Debuger.Log(LOGID.Old, "BottomLeft/SpriteRankNumCn is null!");
            m_SpriteRankNumCn = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_SpriteRankIconCn = (GetUIObject("BottomLeft/SpriteRankNumCn/SpriteRankIconCn") as IXUISprite);
        if (m_SpriteRankIconCn == null)
        {
            Debuger.Log(LOGID.Old, "BottomLeft/SpriteRankNumCn/SpriteRankIconCn is null!");
            m_SpriteRankIconCn = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_ProgressSelf = (GetUIObject("Bottom/ProgressSelf") as IXUIProgress);
        if (m_ProgressSelf == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf is null!");
            m_ProgressSelf = WidgetFactory.CreateWidget<IXUIProgress>();
        }
        // Paths must match the hierarchy names exactly, including the spaces in "Fill Area" and
        // "Handle Slide Area". A renamed node falls through to the factory fallback.
        m_FillOpponent = (GetUIObject("Bottom/ProgressSelf/Fill Area/FillOpponent") as IXUISprite);
        if (m_FillOpponent == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Fill Area/FillOpponent is null!");
            m_FillOpponent = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // Cast to IXUIList. Any other widget type at this path ends up in the fallback branch.
        m_ListProgressRank = (GetUIObject("Bottom/ProgressSelf/Handle Slide Area/ListProgressRank") as IXUIList);
        if (m_ListProgressRank == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Handle Slide Area/ListProgressRank is null!");
            m_ListProgressRank = WidgetFactory.CreateWidget<IXUIList>();
        }
        // This is the deepest lookup, through Handle, SpriteSelf and HeadMask. The rank label that
        // follows is a sibling of HeadMask under SpriteSelf.
        m_SpriteSelfIcon = (GetUIObject("Bottom/ProgressSelf/Handle Slide Area/Handle/SpriteSelf/HeadMask/SpriteSelfIcon") as IXUISprite);
        if (m_SpriteSelfIcon == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Handle Slide Area/Handle/SpriteSelf/HeadMask/SpriteSelfIcon is null!");
            m_SpriteSelfIcon = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_LabelSelfRank = (GetUIObject("Bottom/ProgressSelf/Handle Slide Area/Handle/SpriteSelf/LabelSelfRank") as IXUILabel);
        if (m_LabelSelfRank == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Handle Slide Area/Handle/SpriteSelf/LabelSelfRank is null!");
            m_LabelSelfRank = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The start, middle and end labels each sit under their own handle (HandleStart,
        // HandleMiddle, HandleEnd) inside the handle slide area.
        m_LabelStart = (GetUIObject("Bottom/ProgressSelf/Handle Slide Area/HandleStart/SpriteStart/LabelStart") as IXUILabel);
        if (m_LabelStart == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Handle Slide Area/HandleStart/SpriteStart/LabelStart is null!");
            m_LabelStart = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_LabelMiddle = (GetUIObject("Bottom/ProgressSelf/Handle Slide Area/HandleMiddle/SpriteMiddle/LabelMiddle") as IXUILabel);
        if (m_LabelMiddle == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Handle Slide Area/HandleMiddle/SpriteMiddle/LabelMiddle is null!");
            m_LabelMiddle = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_LabelEnd = (GetUIObject("Bottom/ProgressSelf/Handle Slide Area/HandleEnd/SpriteEnd/LabelEnd") as IXUILabel);
        if (m_LabelEnd == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Handle Slide Area/HandleEnd/SpriteEnd/LabelEnd is null!");
            m_LabelEnd = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_SpriteSelfAnimIcon = (GetUIObject("Bottom/ProgressSelf/Handle Slide Area/HandleAnim/SpriteSelf/HeadMask/SpriteSelfAnimIcon") as IXUISprite);
        if (m_SpriteSelfAnimIcon == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Handle Slide Area/HandleAnim/SpriteSelf/HeadMask/SpriteSelfAnimIcon is null!");
            m_SpriteSelfAnimIcon = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_LabelSelfAnimRank = (GetUIObject("Bottom/ProgressSelf/Handle Slide Area/HandleAnim/SpriteSelf/LabelSelfAnimRank") as IXUILabel);
        if (m_LabelSelfAnimRank == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/ProgressSelf/Handle Slide Area/HandleAnim/SpriteSelf/LabelSelfAnimRank is null!");
            m_LabelSelfAnimRank = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The last binding is the countdown label in the Center region. It follows the same
        // log-and-fallback pattern as every field above.
        m_Label_countDownTime = (GetUIObject("Center/Label_countDownTime") as IXUILabel);
        if (m_Label_countDownTime == null)
        {
            Debuger.Log(LOGID.Old, "Center/Label_countDownTime is null!");
            m_Label_countDownTime = WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
}
