/*
 * Binds every widget of the arena match dialog by looking it up under a slash-separated path from
 * the dialog's root. Each lookup is cast to the expected widget interface. When a lookup finds
 * nothing or has the wrong type, the path is logged and the field gets a new widget from the
 * factory instead, so no field is left null. DlgArenaMatch reads these fields from its Init,
 * OnShow and update methods without its own null checks. It relies on Init having filled them
 * first.
 */
using Client.UI.UICommon;

public class DlgArenaMatchBehaviour : DlgBehaviourBase
{
    /// <summary>
    /// Each public field is filled only in Init and is null before it runs. Nested paths such as
    /// Center/SpriteLeftBG/... mean a child widget can only be found if its parents exist in the
    /// hierarchy.
    /// </summary>
    public IXUILabel m_LabelTitle;
    public IXUILabel m_LabelRewardTitle;
    public IXUISprite m_SpriteRewardIcon;
    public IXUILabel m_LabelRewardCount;
    public IXUIButton m_CloseButton;
    public IXUISprite m_Center;
    public IXUISprite m_SpriteLeftHeadBG;
    public IXUISprite m_SpriteLeftHeadIcon;
    public IXUISprite m_SpriteLeftFlag;
    public IXUISprite m_SpriteLeftFlagIcon;
    public IXUILabel m_LabelLeftName;
    public IXUISprite m_SpriteLeftBadgeIcon;
    public IXUISprite m_SpriteRightHeadBG;
    public IXUISprite m_SpriteMatchLoading;
    public IXUISprite m_SpriteRightHeadIcon;
    public IXUISprite m_SpriteRightFlag;
    public IXUISprite m_SpriteRightFlagIcon;
    public IXUILabel m_LabelRightName;
    public IXUISprite m_SpriteRightBadgeIcon;
    public IXUISprite m_SpriteVS;
    public IXUILabel m_LabelMatchTime;
    public IXUISprite m_FakeLoading;
    public IXUILabel m_LoadText;

    /// <summary>
    /// base.Init() runs before any lookup. The lookups then go top to bottom: title and reward,
    /// close button, the left and right player panels under Center, the VS sprite, the match timer,
    /// and finally the loading overlay. The order of the lookups does not matter, because none of
    /// them reads another field.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Each block follows the same pattern: look up, cast with as, and on null log the path and
        // create a widget of the same interface. An object that exists but is a different widget
        // type also ends up null here and takes the fallback branch.
        this.m_LabelTitle = this.GetUIObject("Top/SpriteTitle/LabelTitle") as IXUILabel;
        if (this.m_LabelTitle == null)
        {
            Debuger.Log(LOGID.Old, "Top/SpriteTitle/LabelTitle is null!", new object[0]);
            this.m_LabelTitle = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_LabelRewardTitle = this.GetUIObject("Top/Reward/LabelRewardTitle") as IXUILabel;
        if (this.m_LabelRewardTitle == null)
        {
            Debuger.Log(LOGID.Old, "Top/Reward/LabelRewardTitle is null!", new object[0]);
            this.m_LabelRewardTitle = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_SpriteRewardIcon = this.GetUIObject("Top/Reward/SpriteReward/SpriteRewardIcon") as IXUISprite;
        if (this.m_SpriteRewardIcon == null)
        {
            Debuger.Log(LOGID.Old, "Top/Reward/SpriteReward/SpriteRewardIcon is null!", new object[0]);
            this.m_SpriteRewardIcon = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        this.m_LabelRewardCount = this.GetUIObject("Top/Reward/SpriteReward/LabelRewardCount") as IXUILabel;
        if (this.m_LabelRewardCount == null)
        {
            Debuger.Log(LOGID.Old, "Top/Reward/SpriteReward/LabelRewardCount is null!", new object[0]);
            this.m_LabelRewardCount = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The dialog hides this button on show and makes it visible only after a long wait with no
        // match, so it must be a real clickable button for the close handler to matter.
        this.m_CloseButton = this.GetUIObject("Top/CloseButton") as IXUIButton;
        if (this.m_CloseButton == null)
        {
            Debuger.Log(LOGID.Old, "Top/CloseButton is null!", new object[0]);
            this.m_CloseButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The dialog finds this same Center node again by transform name to get its Animator, so
        // renaming it in the hierarchy affects both places.
        this.m_Center = this.GetUIObject("Center") as IXUISprite;
        if (this.m_Center == null)
        {
            Debuger.Log(LOGID.Old, "Center is null!", new object[0]);
            this.m_Center = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The left panel holds the local player's head, flag, name and rank badge. The right panel
        // mirrors it for the opponent.
        this.m_SpriteLeftHeadBG = this.GetUIObject("Center/SpriteLeftBG/SpriteLeftHeadBG") as IXUISprite;
        if (this.m_SpriteLeftHeadBG == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteLeftBG/SpriteLeftHeadBG is null!", new object[0]);
            this.m_SpriteLeftHeadBG = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        this.m_SpriteLeftHeadIcon = this.GetUIObject("Center/SpriteLeftBG/SpriteLeftHeadBG/SpriteLeftHeadIcon") as IXUISprite;
        if (this.m_SpriteLeftHeadIcon == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteLeftBG/SpriteLeftHeadBG/SpriteLeftHeadIcon is null!", new object[0]);
            this.m_SpriteLeftHeadIcon = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        this.m_SpriteLeftFlag = this.GetUIObject("Center/SpriteLeftBG/SpriteLeftHeadBG/SpriteLeftFlag") as IXUISprite;
        if (this.m_SpriteLeftFlag == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteLeftBG/SpriteLeftHeadBG/SpriteLeftFlag is null!", new object[0]);
            this.m_SpriteLeftFlag = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        this.m_SpriteLeftFlagIcon = this.GetUIObject("Center/SpriteLeftBG/SpriteLeftHeadBG/SpriteLeftFlag/SpriteLeftFlagIcon") as IXUISprite;
        if (this.m_SpriteLeftFlagIcon == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteLeftBG/SpriteLeftHeadBG/SpriteLeftFlag/SpriteLeftFlagIcon is null!", new object[0]);
            this.m_SpriteLeftFlagIcon = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The name label sits under a SpriteBadge node rather than next to the head icon. The path
        // must match that nesting exactly, or the lookup falls back.
        this.m_LabelLeftName = this.GetUIObject("Center/SpriteLeftBG/SpriteLeftHeadBG/SpriteBadge/LabelLeftName") as IXUILabel;
        if (this.m_LabelLeftName == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteLeftBG/SpriteLeftHeadBG/SpriteBadge/LabelLeftName is null!", new object[0]);
            this.m_LabelLeftName = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_SpriteLeftBadgeIcon = this.GetUIObject("Center/SpriteLeftBG/SpriteLeftHeadBG/SpriteBadge/SpriteLeftBadgeIcon") as IXUISprite;
        if (this.m_SpriteLeftBadgeIcon == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteLeftBG/SpriteLeftHeadBG/SpriteBadge/SpriteLeftBadgeIcon is null!", new object[0]);
            this.m_SpriteLeftBadgeIcon = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        this.m_SpriteRightHeadBG = this.GetUIObject("Center/SpriteRightBG/SpriteRightHeadBG") as IXUISprite;
        if (this.m_SpriteRightHeadBG == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteRightBG/SpriteRightHeadBG is null!", new object[0]);
            this.m_SpriteRightHeadBG = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The dialog rotates this sprite by a fixed angle on every FixedUpdate while it is
        // visible, which gives the waiting spinner.
        this.m_SpriteMatchLoading = this.GetUIObject("Center/SpriteRightBG/SpriteRightHeadBG/SpriteMatchLoading") as IXUISprite;
        if (this.m_SpriteMatchLoading == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteRightBG/SpriteRightHeadBG/SpriteMatchLoading is null!", new object[0]);
            this.m_SpriteMatchLoading = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        this.m_SpriteRightHeadIcon = this.GetUIObject("Center/SpriteRightBG/SpriteRightHeadBG/SpriteRightHeadIcon") as IXUISprite;
        if (this.m_SpriteRightHeadIcon == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteRightBG/SpriteRightHeadBG/SpriteRightHeadIcon is null!", new object[0]);
            this.m_SpriteRightHeadIcon = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        this.m_SpriteRightFlag = this.GetUIObject("Center/SpriteRightBG/SpriteRightHeadBG/SpriteRightFlag") as IXUISprite;
        if (this.m_SpriteRightFlag == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteRightBG/SpriteRightHeadBG/SpriteRightFlag is null!", new object[0]);
            this.m_SpriteRightFlag = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        this.m_SpriteRightFlagIcon = this.GetUIObject("Center/SpriteRightBG/SpriteRightHeadBG/SpriteRightFlag/SpriteRightFlagIcon") as IXUISprite;
        if (this.m_SpriteRightFlagIcon == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteRightBG/SpriteRightHeadBG/SpriteRightFlag/SpriteRightFlagIcon is null!", new object[0]);
            this.m_SpriteRightFlagIcon = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The right name label is set to "--" on show and replaced with the opponent's name once a
        // match is found.
        this.m_LabelRightName = this.GetUIObject("Center/SpriteRightBG/SpriteRightHeadBG/SpriteBadge/LabelRightName") as IXUILabel;
        if (this.m_LabelRightName == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteRightBG/SpriteRightHeadBG/SpriteBadge/LabelRightName is null!", new object[0]);
            this.m_LabelRightName = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        this.m_SpriteRightBadgeIcon = this.GetUIObject("Center/SpriteRightBG/SpriteRightHeadBG/SpriteBadge/SpriteRightBadgeIcon") as IXUISprite;
        if (this.m_SpriteRightBadgeIcon == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteRightBG/SpriteRightHeadBG/SpriteBadge/SpriteRightBadgeIcon is null!", new object[0]);
            this.m_SpriteRightBadgeIcon = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The dialog swaps this sprite's image on every show and looks up a named child effect
        // under its transform. A widget created by the fallback has no such child.
        this.m_SpriteVS = this.GetUIObject("Center/SpriteVS") as IXUISprite;
        if (this.m_SpriteVS == null)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteVS is null!", new object[0]);
            this.m_SpriteVS = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The timer label shows whole elapsed seconds, written only when the integer value
        // changes.
        this.m_LabelMatchTime = this.GetUIObject("Bottom/SpriteTime/LabelMatchTime") as IXUILabel;
        if (this.m_LabelMatchTime == null)
        {
            Debuger.Log(LOGID.Old, "Bottom/SpriteTime/LabelMatchTime is null!", new object[0]);
            this.m_LabelMatchTime = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The overlay is hidden in the dialog's Init and OnShow and made visible only after the
        // match-complete animation has started.
        this.m_FakeLoading = this.GetUIObject("FakeLoading") as IXUISprite;
        if (this.m_FakeLoading == null)
        {
            Debuger.Log(LOGID.Old, "FakeLoading is null!", new object[0]);
            this.m_FakeLoading = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The overlay's text is set once in the dialog's Init from the localization table, not on
        // each show.
        this.m_LoadText = this.GetUIObject("FakeLoading/LoadText") as IXUILabel;
        if (this.m_LoadText == null)
        {
            Debuger.Log(LOGID.Old, "FakeLoading/LoadText is null!", new object[0]);
            this.m_LoadText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
}
