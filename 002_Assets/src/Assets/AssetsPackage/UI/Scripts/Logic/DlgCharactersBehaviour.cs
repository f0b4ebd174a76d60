/// <summary>
/// Resolves the widgets of a character screen by path and keeps them in public fields for other
/// code to drive. Init first runs the base setup. It then fetches each node with GetUIObject and
/// casts it with as to the interface its field expects. Whenever that yields null, because the node
/// is absent or is a different kind of widget, it logs the path and assigns a widget made by
/// WidgetFactory.CreateWidget instead. That way later callers get an object rather than null. Every
/// field is assigned this way, and nothing here reads or changes them after Init.
/// </summary>
public class DlgCharactersBehaviour : Client.UI.UICommon.DlgBehaviourBase
{
    /// <summary>
    /// Fields from here to m_BtnLeft resolve under Middle/SpriteCharacter. Each field's type must
    /// match the widget kind of its node, or the as-cast in Init fails and the field gets a
    /// factory-made widget.
    /// </summary>
    public Client.UI.UICommon.IXUISprite m_CurCharacter;
    public Client.UI.UICommon.IXUISprite m_SpriteQuality;
    public Client.UI.UICommon.IXUILabel m_LabelQuality;
    public Client.UI.UICommon.IXUIButton m_BtnRight;
    public Client.UI.UICommon.IXUIButton m_BtnLeft;
    /// <summary>
    /// The name label, the no-skill tip and the skill sprite with its icon, name and description
    /// resolve under Middle/DescLeft. The skill name label sits two levels deep, inside the skill
    /// icon node.
    /// </summary>
    public Client.UI.UICommon.IXUILabel m_LabelCharacterName;
    public Client.UI.UICommon.IXUILabel m_LabelNoSkillTip;
    public Client.UI.UICommon.IXUISprite m_SpriteSkill;
    public Client.UI.UICommon.IXUISprite m_SpriteSkillIcon;
    public Client.UI.UICommon.IXUILabel m_LabelSkillName;
    public Client.UI.UICommon.IXUILabel m_LabelSkillDesc;
    /// <summary>
    /// From m_LabelInfo through m_SpriteCustomizeNewTip the nodes lie under Middle/DescRight.
    /// </summary>
    public Client.UI.UICommon.IXUILabel m_LabelInfo;
    public Client.UI.UICommon.IXUILabel m_LabelCustomizeTip;
    public Client.UI.UICommon.IXUISprite m_SpriteItem;
    /// <summary>
    /// The head and hand slots mirror each other. Each has a none label and a light sprite, and
    /// inside the light sprite an icon, a skill icon and a quality label.
    /// </summary>
    public Client.UI.UICommon.IXUILabel m_LabelHeadNone;
    public Client.UI.UICommon.IXUISprite m_SpriteHeadLight;
    public Client.UI.UICommon.IXUISprite m_SpriteHatIcon;
    public Client.UI.UICommon.IXUISprite m_SpriteHatSkillIcon;
    public Client.UI.UICommon.IXUILabel m_LabelHatQuality;
    public Client.UI.UICommon.IXUILabel m_LabelHandNone;
    public Client.UI.UICommon.IXUISprite m_SpriteHandLight;
    public Client.UI.UICommon.IXUISprite m_SpriteHandIcon;
    public Client.UI.UICommon.IXUILabel m_LabelHandQuality;
    public Client.UI.UICommon.IXUISprite m_SpriteHandSkillIcon;
    /// <summary>
    /// The button sprite m_Image and the new-tip sprite are children of this button's node.
    /// </summary>
    public Client.UI.UICommon.IXUIButton m_BtnCustomize;
    public Client.UI.UICommon.IXUISprite m_Image;
    public Client.UI.UICommon.IXUISprite m_SpriteCustomizeNewTip;
    /// <summary>
    /// The only field under TopLeft, reached through the SpriteBG node, which has no field of its
    /// own.
    /// </summary>
    public Client.UI.UICommon.IXUILabel m_LabelLeague;
    /// <summary>
    /// From here to m_BottomRightArrow every node sits under the root segment Bottm, spelled that
    /// way in each path. Renaming that node in the layout would send all of these lookups down the
    /// fallback branch.
    /// </summary>
    public Client.UI.UICommon.IXUISprite m_SpriteSelectedBottom;
    /// <summary>
    /// Typed as a list widget rather than a sprite, so its fallback in Init creates an IXUIList.
    /// </summary>
    public Client.UI.UICommon.IXUIList m_BoxList;
    public Client.UI.UICommon.IXUISprite m_SpriteUsingTip;
    public Client.UI.UICommon.IXUIButton m_BtnCheck;
    /// <summary>
    /// The unlock panels for achievement, cash, chest and activity each pair a sprite with a button
    /// nested inside that sprite's node.
    /// </summary>
    public Client.UI.UICommon.IXUISprite m_SpriteUnlockAchievement;
    public Client.UI.UICommon.IXUIButton m_BtnUnlockByAchievement;
    public Client.UI.UICommon.IXUISprite m_SpriteUnlockCash;
    public Client.UI.UICommon.IXUIButton m_BtnUnlockByCash;
    /// <summary>
    /// The three price labels and the tip are children of SpriteUnlockCash. The tip is nested one
    /// level further, inside LabelPriceMoney.
    /// </summary>
    public Client.UI.UICommon.IXUILabel m_LabelPriceCoin;
    public Client.UI.UICommon.IXUILabel m_LabelPriceGem;
    public Client.UI.UICommon.IXUILabel m_LabelPriceMoney;
    public Client.UI.UICommon.IXUILabel m_LabelPriceMoneyTip;
    public Client.UI.UICommon.IXUISprite m_SpriteUnlockChest;
    public Client.UI.UICommon.IXUISprite m_SpriteUnlockActivity;
    public Client.UI.UICommon.IXUIButton m_BtnUnlockByChest;
    public Client.UI.UICommon.IXUISprite m_SpriteActivity;
    /// <summary>
    /// Lives inside the BtnUnlockByCash node, under a child named ImageRecorve.
    /// </summary>
    public Client.UI.UICommon.IXUISprite m_SpriteRecorve;
    public Client.UI.UICommon.IXUIButton m_BtnUnlockByActivity;
    public Client.UI.UICommon.IXUISprite m_NewCharacterTip;
    public Client.UI.UICommon.IXUISprite m_BottomLeftArrow;
    public Client.UI.UICommon.IXUISprite m_BottomRightArrow;
    /// <summary>
    /// The only field under BottomLeft.
    /// </summary>
    public Client.UI.UICommon.IXUIButton m_BtnBack;

    /// <summary>
    /// Binds all fields. Call it before anything reads them, since until then they hold null.
    /// Calling it again repeats every lookup and overwrites each field with the new result.
    /// </summary>
    public override void Init()
    {
        // The base setup runs before any GetUIObject call in this method.
        base.Init();
        // The pattern used by every block below works as follows. If
        // Middle/SpriteCharacter/CurCharacter exists and is a sprite, the cast keeps it. If it
        // exists but is, say, a label, as gives null just as for a missing node, and both cases
        // take the branch below.
        m_CurCharacter = (GetUIObject("Middle/SpriteCharacter/CurCharacter")) as Client.UI.UICommon.IXUISprite;
        if (m_CurCharacter == null)
        {
            Debuger.Log(LOGID.Old, "Middle/SpriteCharacter/CurCharacter is null!");
            // A renamed or retyped node is reported in the log by its path, and the field still
            // receives an object, so callers need no null check on it.
            m_CurCharacter = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // Each block reads and writes only its own field, so the blocks do not depend on each
        // other and can be reordered.
        m_SpriteQuality = (GetUIObject("Middle/SpriteCharacter/SpriteQuality")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteQuality == null)
        {
            Debuger.Log(LOGID.Old, "Middle/SpriteCharacter/SpriteQuality is null!");
            m_SpriteQuality = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // The child is found by its own full path, not through m_SpriteQuality, so a fallback
        // assigned to the parent field plays no part in this lookup.
        m_LabelQuality = (GetUIObject("Middle/SpriteCharacter/SpriteQuality/LabelQuality")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelQuality == null)
        {
            Debuger.Log(LOGID.Old, "Middle/SpriteCharacter/SpriteQuality/LabelQuality is null!");
            m_LabelQuality = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_BtnRight = (GetUIObject("Middle/SpriteCharacter/BtnRight")) as Client.UI.UICommon.IXUIButton;
        if (m_BtnRight == null)
        {
            Debuger.Log(LOGID.Old, "Middle/SpriteCharacter/BtnRight is null!");
            m_BtnRight = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }

        m_BtnLeft = (GetUIObject("Middle/SpriteCharacter/BtnLeft")) as Client.UI.UICommon.IXUIButton;
        if (m_BtnLeft == null)
        {
            Debuger.Log(LOGID.Old, "Middle/SpriteCharacter/BtnLeft is null!");
            m_BtnLeft = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }

        m_LabelCharacterName = (GetUIObject("Middle/DescLeft/LabelCharacterName")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelCharacterName == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescLeft/LabelCharacterName is null!");
            m_LabelCharacterName = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_LabelNoSkillTip = (GetUIObject("Middle/DescLeft/LabelNoSkillTip")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelNoSkillTip == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescLeft/LabelNoSkillTip is null!");
            m_LabelNoSkillTip = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_SpriteSkill = (GetUIObject("Middle/DescLeft/SpriteSkill")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteSkill == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescLeft/SpriteSkill is null!");
            m_SpriteSkill = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        m_SpriteSkillIcon = (GetUIObject("Middle/DescLeft/SpriteSkill/SpriteSkillIcon")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteSkillIcon == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescLeft/SpriteSkill/SpriteSkillIcon is null!");
            m_SpriteSkillIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // The deepest path in the left column: SpriteSkill, then SpriteSkillIcon, then the label.
        m_LabelSkillName = (GetUIObject("Middle/DescLeft/SpriteSkill/SpriteSkillIcon/LabelSkillName")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelSkillName == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescLeft/SpriteSkill/SpriteSkillIcon/LabelSkillName is null!");
            m_LabelSkillName = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_LabelSkillDesc = (GetUIObject("Middle/DescLeft/SpriteSkill/LabelSkillDesc")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelSkillDesc == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescLeft/SpriteSkill/LabelSkillDesc is null!");
            m_LabelSkillDesc = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        // The info label is the first lookup under Middle/DescRight.
        m_LabelInfo = (GetUIObject("Middle/DescRight/LabelInfo")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelInfo == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/LabelInfo is null!");
            m_LabelInfo = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_LabelCustomizeTip = (GetUIObject("Middle/DescRight/LabelCustomizeTip")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelCustomizeTip == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/LabelCustomizeTip is null!");
            m_LabelCustomizeTip = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_SpriteItem = (GetUIObject("Middle/DescRight/SpriteItem")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteItem == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem is null!");
            m_SpriteItem = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // SpriteHeadItem is only a path segment here; no field holds that node.
        m_LabelHeadNone = (GetUIObject("Middle/DescRight/SpriteItem/SpriteHeadItem/LabelHeadNone")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelHeadNone == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem/SpriteHeadItem/LabelHeadNone is null!");
            m_LabelHeadNone = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_SpriteHeadLight = (GetUIObject("Middle/DescRight/SpriteItem/SpriteHeadItem/SpriteHeadLight")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteHeadLight == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem/SpriteHeadItem/SpriteHeadLight is null!");
            m_SpriteHeadLight = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // The hat icon, hat skill icon and hat quality label are all found under SpriteHeadLight,
        // one level below the head none label.
        m_SpriteHatIcon = (GetUIObject("Middle/DescRight/SpriteItem/SpriteHeadItem/SpriteHeadLight/SpriteHatIcon")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteHatIcon == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem/SpriteHeadItem/SpriteHeadLight/SpriteHatIcon is null!");
            m_SpriteHatIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        m_SpriteHatSkillIcon = (GetUIObject("Middle/DescRight/SpriteItem/SpriteHeadItem/SpriteHeadLight/SpriteHatSkillIcon")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteHatSkillIcon == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem/SpriteHeadItem/SpriteHeadLight/SpriteHatSkillIcon is null!");
            m_SpriteHatSkillIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        m_LabelHatQuality = (GetUIObject("Middle/DescRight/SpriteItem/SpriteHeadItem/SpriteHeadLight/LabelHatQuality")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelHatQuality == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem/SpriteHeadItem/SpriteHeadLight/LabelHatQuality is null!");
            m_LabelHatQuality = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        // Same structure as the head slot, with SpriteHandItem in place of SpriteHeadItem.
        m_LabelHandNone = (GetUIObject("Middle/DescRight/SpriteItem/SpriteHandItem/LabelHandNone")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelHandNone == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem/SpriteHandItem/LabelHandNone is null!");
            m_LabelHandNone = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_SpriteHandLight = (GetUIObject("Middle/DescRight/SpriteItem/SpriteHandItem/SpriteHandLight")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteHandLight == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem/SpriteHandItem/SpriteHandLight is null!");
            m_SpriteHandLight = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        m_SpriteHandIcon = (GetUIObject("Middle/DescRight/SpriteItem/SpriteHandItem/SpriteHandLight/SpriteHandIcon")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteHandIcon == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem/SpriteHandItem/SpriteHandLight/SpriteHandIcon is null!");
            m_SpriteHandIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        m_LabelHandQuality = (GetUIObject("Middle/DescRight/SpriteItem/SpriteHandItem/SpriteHandLight/LabelHandQuality")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelHandQuality == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem/SpriteHandItem/SpriteHandLight/LabelHandQuality is null!");
            m_LabelHandQuality = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_SpriteHandSkillIcon = (GetUIObject("Middle/DescRight/SpriteItem/SpriteHandItem/SpriteHandLight/SpriteHandSkillIcon")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteHandSkillIcon == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/SpriteItem/SpriteHandItem/SpriteHandLight/SpriteHandSkillIcon is null!");
            m_SpriteHandSkillIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // The customize button and its two children follow; each child path repeats the button's
        // path as its prefix.
        m_BtnCustomize = (GetUIObject("Middle/DescRight/BtnCustomize")) as Client.UI.UICommon.IXUIButton;
        if (m_BtnCustomize == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/BtnCustomize is null!");
            m_BtnCustomize = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }

        // A child of the customize button's node. Only its own path decides whether it binds.
        m_Image = (GetUIObject("Middle/DescRight/BtnCustomize/Image")) as Client.UI.UICommon.IXUISprite;
        if (m_Image == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/BtnCustomize/Image is null!");
            m_Image = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        m_SpriteCustomizeNewTip = (GetUIObject("Middle/DescRight/BtnCustomize/SpriteCustomizeNewTip")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteCustomizeNewTip == null)
        {
            Debuger.Log(LOGID.Old, "Middle/DescRight/BtnCustomize/SpriteCustomizeNewTip is null!");
            m_SpriteCustomizeNewTip = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // The only lookup that starts with TopLeft; it passes through SpriteBG.
        m_LabelLeague = (GetUIObject("TopLeft/SpriteBG/LabelLeague")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelLeague == null)
        {
            Debuger.Log(LOGID.Old, "TopLeft/SpriteBG/LabelLeague is null!");
            m_LabelLeague = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        // The first of the lookups rooted at Bottm.
        m_SpriteSelectedBottom = (GetUIObject("Bottm/SpriteSelectedBottom")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteSelectedBottom == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteSelectedBottom is null!");
            m_SpriteSelectedBottom = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // If the list node is missing or is not a list, the fallback is an IXUIList from the
        // factory.
        m_BoxList = (GetUIObject("Bottm/BoxList")) as Client.UI.UICommon.IXUIList;
        if (m_BoxList == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/BoxList is null!");
            m_BoxList = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIList>();
        }

        m_SpriteUsingTip = (GetUIObject("Bottm/SpriteUsingTip")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteUsingTip == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUsingTip is null!");
            m_SpriteUsingTip = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        m_BtnCheck = (GetUIObject("Bottm/BtnCheck")) as Client.UI.UICommon.IXUIButton;
        if (m_BtnCheck == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/BtnCheck is null!");
            m_BtnCheck = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }

        // The achievement sprite is bound before its child button. Because each path is
        // independent, that order is not required.
        m_SpriteUnlockAchievement = (GetUIObject("Bottm/SpriteUnlockAchievement")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteUnlockAchievement == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockAchievement is null!");
            m_SpriteUnlockAchievement = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // A child of SpriteUnlockAchievement, so its path starts with that segment.
        m_BtnUnlockByAchievement = (GetUIObject("Bottm/SpriteUnlockAchievement/BtnUnlockByAchievement")) as Client.UI.UICommon.IXUIButton;
        if (m_BtnUnlockByAchievement == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockAchievement/BtnUnlockByAchievement is null!");
            m_BtnUnlockByAchievement = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }

        m_SpriteUnlockCash = (GetUIObject("Bottm/SpriteUnlockCash")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteUnlockCash == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockCash is null!");
            m_SpriteUnlockCash = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // Cash unlock button. The sprite m_SpriteRecorve is looked up further down under this
        // button's path.
        m_BtnUnlockByCash = (GetUIObject("Bottm/SpriteUnlockCash/BtnUnlockByCash")) as Client.UI.UICommon.IXUIButton;
        if (m_BtnUnlockByCash == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockCash/BtnUnlockByCash is null!");
            m_BtnUnlockByCash = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }

        // The coin, gem and money price labels share the SpriteUnlockCash prefix.
        m_LabelPriceCoin = (GetUIObject("Bottm/SpriteUnlockCash/LabelPriceCoin")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelPriceCoin == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockCash/LabelPriceCoin is null!");
            m_LabelPriceCoin = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_LabelPriceGem = (GetUIObject("Bottm/SpriteUnlockCash/LabelPriceGem")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelPriceGem == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockCash/LabelPriceGem is null!");
            m_LabelPriceGem = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_LabelPriceMoney = (GetUIObject("Bottm/SpriteUnlockCash/LabelPriceMoney")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelPriceMoney == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockCash/LabelPriceMoney is null!");
            m_LabelPriceMoney = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        // The path to the tip goes through the money label node.
        m_LabelPriceMoneyTip = (GetUIObject("Bottm/SpriteUnlockCash/LabelPriceMoney/LabelPriceMoneyTip")) as Client.UI.UICommon.IXUILabel;
        if (m_LabelPriceMoneyTip == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockCash/LabelPriceMoney/LabelPriceMoneyTip is null!");
            m_LabelPriceMoneyTip = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }

        m_SpriteUnlockChest = (GetUIObject("Bottm/SpriteUnlockChest")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteUnlockChest == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockChest is null!");
            m_SpriteUnlockChest = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        // Bound between the chest sprite and the activity sprite, even though the fields are
        // declared in another order. Position in Init has no effect.
        m_SpriteActivity = (GetUIObject("Bottm/SpriteActivity")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteActivity == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteActivity is null!");
            m_SpriteActivity = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        
        m_SpriteUnlockActivity = (GetUIObject("Bottm/SpriteUnlockActivity")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteUnlockActivity == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockActivity is null!");
            m_SpriteUnlockActivity = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // The lookup path ends in BtnUnlockByCash/ImageRecorve.
        m_SpriteRecorve = (GetUIObject("Bottm/SpriteUnlockCash/BtnUnlockByCash/ImageRecorve")) as Client.UI.UICommon.IXUISprite;
        if (m_SpriteRecorve == null)
        {
            // Unlike the other blocks, this one logs through UnityEngine.Debug.Log rather than
            // Debuger with LOGID.Old, so its message goes to Unity's log without that id.
            UnityEngine.Debug.Log("Bottm/SpriteUnlockCash/BtnUnlockByCash/Image/ImageRecorve is null!");
            m_SpriteRecorve = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        // The chest button is bound after m_SpriteRecorve even though it is declared before it.
        // Order between blocks has no effect.
        m_BtnUnlockByChest = (GetUIObject("Bottm/SpriteUnlockChest/BtnUnlockByChest")) as Client.UI.UICommon.IXUIButton;
        if (m_BtnUnlockByChest == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockChest/BtnUnlockByChest is null!");
            m_BtnUnlockByChest = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }

        // The activity button is nested inside SpriteUnlockActivity.
        m_BtnUnlockByActivity = (GetUIObject("Bottm/SpriteUnlockActivity/BtnUnlockByActivity")) as Client.UI.UICommon.IXUIButton;
        if (m_BtnUnlockByActivity == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/SpriteUnlockActivity/BtnUnlockByActivity is null!");
            m_BtnUnlockByActivity = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }

        // The new-character tip sprite sits directly under Bottm, not inside any unlock panel.
        m_NewCharacterTip = (GetUIObject("Bottm/NewCharacterTip")) as Client.UI.UICommon.IXUISprite;
        if (m_NewCharacterTip == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/NewCharacterTip is null!");
            m_NewCharacterTip = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // The two bottom arrows are separate sprites from the middle BtnLeft and BtnRight buttons.
        m_BottomLeftArrow = (GetUIObject("Bottm/BottomLeftArrow")) as Client.UI.UICommon.IXUISprite;
        if (m_BottomLeftArrow == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/BottomLeftArrow is null!");
            m_BottomLeftArrow = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        m_BottomRightArrow = (GetUIObject("Bottm/BottomRightArrow")) as Client.UI.UICommon.IXUISprite;
        if (m_BottomRightArrow == null)
        {
            Debuger.Log(LOGID.Old, "Bottm/BottomRightArrow is null!");
            m_BottomRightArrow = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }

        // This is the last binding; once this block finishes, every field declared above has been
        // assigned.
        m_BtnBack = (GetUIObject("BottomLeft/BtnBack")) as Client.UI.UICommon.IXUIButton;
        if (m_BtnBack == null)
        {
            Debuger.Log(LOGID.Old, "BottomLeft/BtnBack is null!");
            m_BtnBack = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }

    }
}
