/*
 * Init binds the relay end dialog's widgets by walking fixed hierarchy paths under the dialog
 * root: a center rank list, two top title sprites, three podium slots (each with a name label, a
 * character sprite and a head sprite), and a Next and a Share button at the bottom. Each lookup is
 * cast to the expected widget interface. When the lookup fails or the cast does not match, the
 * missing path is logged and a stand-alone widget from WidgetFactory takes its place. DlgRelayEnds
 * can therefore call methods on every field without null checks.
 */
using Client.UI.UICommon;
using UILib.Export;

/// <summary>
/// WholeUI的ui逻辑脚本.
/// </summary>
public class DlgRelayEndBehaviours : DlgBehaviourBase
{
    /// <summary>
    /// Public widget handles read by DlgRelayEnds through uiBehaviour; the 01, 02 and 03 suffixes
    /// are the first, second and third podium slots, which DlgRelayEnds fills from sorted list
    /// indices 0, 1 and 2.
    /// </summary>
    public IXUIList m_ListRank;
    public IXUISprite m_RankTitle;
    public IXUISprite m_RankTitleChinese;
    public IXUILabel m_LabelName01;
    public IXUISprite m_RankCharacter01;
    public IXUISprite m_RankHead01;
    public IXUILabel m_LabelName02;
    public IXUISprite m_RankCharacter02;
    public IXUISprite m_RankHead02;
    public IXUILabel m_LabelName03;
    public IXUISprite m_RankCharacter03;
    public IXUISprite m_RankHead03;
    public IXUIButton m_BtnNext;
    public IXUIButton m_BtnShare;

    /// <summary>
    /// The lookups run in declaration order, and each one is independent, so a missing path only
    /// replaces that one field and does not stop the rest.
    /// </summary>
    public override void Init()
    {
        // The base class runs first, presumably so that GetUIObject can resolve paths against an
        // initialised root.
        base.Init();
        // The as cast yields null both when the path is absent and when the object found is not an
        // IXUIList, so both cases fall into the fallback below.
        m_ListRank = GetUIObject("Center/ListRank") as IXUIList;
        if (null == m_ListRank)
        {
            Debuger.Log(LOGID.Old, "Center/ListRank is null!");
            // The fallback widget is not attached to the dialog's hierarchy, so calls on it do not
            // affect anything on screen. The only trace of the missing path is the log line above.
            m_ListRank = WidgetFactory.CreateWidget<IXUIList>();
        }
        m_RankTitle = GetUIObject("Top/RankTitle") as IXUISprite;
        if (null == m_RankTitle)
        {
            Debuger.Log(LOGID.Old, "Top/RankTitle is null!");
            m_RankTitle = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_RankTitleChinese = GetUIObject("Top/RankTitleChinese") as IXUISprite;
        if (null == m_RankTitleChinese)
        {
            Debuger.Log(LOGID.Old, "Top/RankTitleChinese is null!");
            m_RankTitleChinese = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // Each podium slot lives under its own Top/RankNN node. The character sprite's transform
        // is later searched for a 3DCamera child that hosts the instantiated model.
        m_LabelName01 = GetUIObject("Top/Rank01/LabelName01") as IXUILabel;
        if (null == m_LabelName01)
        {
            Debuger.Log(LOGID.Old, "Top/Rank01/LabelName01 is null!");
            m_LabelName01 = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_RankCharacter01 = GetUIObject("Top/Rank01/RankCharacter01") as IXUISprite;
        if (null == m_RankCharacter01)
        {
            Debuger.Log(LOGID.Old, "Top/Rank01/RankCharacter01 is null!");
            m_RankCharacter01 = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_RankHead01 = GetUIObject("Top/Rank01/RankHead01") as IXUISprite;
        if (null == m_RankHead01)
        {
            Debuger.Log(LOGID.Old, "Top/Rank01/RankHead01 is null!");
            m_RankHead01 = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_LabelName02 = GetUIObject("Top/Rank02/LabelName02") as IXUILabel;
        if (null == m_LabelName02)
        {
            Debuger.Log(LOGID.Old, "Top/Rank02/LabelName02 is null!");
            m_LabelName02 = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_RankCharacter02 = GetUIObject("Top/Rank02/RankCharacter02") as IXUISprite;
        if (null == m_RankCharacter02)
        {
            Debuger.Log(LOGID.Old, "Top/Rank02/RankCharacter02 is null!");
            m_RankCharacter02 = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_RankHead02 = GetUIObject("Top/Rank02/RankHead02") as IXUISprite;
        if (null == m_RankHead02)
        {
            Debuger.Log(LOGID.Old, "Top/Rank02/RankHead02 is null!");
            m_RankHead02 = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_LabelName03 = GetUIObject("Top/Rank03/LabelName03") as IXUILabel;
        if (null == m_LabelName03)
        {
            Debuger.Log(LOGID.Old, "Top/Rank03/LabelName03 is null!");
            m_LabelName03 = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_RankCharacter03 = GetUIObject("Top/Rank03/RankCharacter03") as IXUISprite;
        if (null == m_RankCharacter03)
        {
            Debuger.Log(LOGID.Old, "Top/Rank03/RankCharacter03 is null!");
            m_RankCharacter03 = WidgetFactory.CreateWidget<IXUISprite>();
        }
        m_RankHead03 = GetUIObject("Top/Rank03/RankHead03") as IXUISprite;
        if (null == m_RankHead03)
        {
            Debuger.Log(LOGID.Old, "Top/Rank03/RankHead03 is null!");
            m_RankHead03 = WidgetFactory.CreateWidget<IXUISprite>();
        }
        // The bottom buttons get click handlers in DlgRelayEnds.RegisterEvent, and their
        // visibility is toggled there during sharing.
        m_BtnNext = GetUIObject("Bottom/BtnNext") as IXUIButton;
        if (null == m_BtnNext)
        {
            Debuger.Log(LOGID.Old, "Bottom/BtnNext is null!");
            m_BtnNext = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_BtnShare = GetUIObject("Bottom/BtnShare") as IXUIButton;
        if (null == m_BtnShare)
        {
            Debuger.Log(LOGID.Old, "Bottom/BtnShare is null!");
            m_BtnShare = WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
