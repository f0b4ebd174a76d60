/*
 * Binds the widgets of the skin customization screen to public fields, so the dialog logic can
 * reach them through its behaviour. Init runs the base setup, then looks up each widget by its
 * hierarchy path with GetUIObject and casts it to the expected widget interface. A lookup that
 * yields null, because the path is missing or the object has the wrong type, is logged under
 * LOGID.Old and replaced with a WidgetFactory widget instead of staying null. The paths split the
 * screen into a character preview, an equipment info area with skill and unlock panels, a tag bar
 * with an item list, and corner buttons.
 */
using Client.UI;
using Client.UI.UICommon;
using UILib.Export;

/// <summary>
/// 皮肤自定义界面视图
/// </summary>
public class DlgCustomizeBehaviour : DlgBehaviourBase
{
	// 角色贴图
    public IXUISprite m_CurCharacter;
	// 角色左旋转
    public IXUIButton m_BtnLeft;
	// 角色右旋转
    public IXUIButton m_BtnRight;
	// 头饰名
    public IXUILabel m_LabelEquipName;
	// 限时时间;
	public IXUILabel m_FreeTime;
	// 没有技能的描述
    public IXUILabel m_LabelNoSkillTip;
	// 有技能
    public IXUISprite m_SpriteSkill;
	// 技能锁
    public IXUISprite m_SpriteLock;
	// 技能图标
    public IXUISprite m_SpriteSkillIcon;
	// 技能名
    public IXUILabel m_LabelSkillName;
	// 技能描述
    public IXUILabel m_LabelSkillDesc;
	// 如果更换装备会变化的提醒描述
    public IXUILabel m_LabelSaveTip;
    /// <summary>
    /// Container for the achievement unlock option; the path of m_BtnUnlockByAchievement lies one
    /// level below it.
    /// </summary>
    public IXUISprite m_SpriteUnlockAchievement;
	// 通过成就解锁
    public IXUIButton m_BtnUnlockByAchievement;
    /// <summary>
    /// Container for the cash unlock option; the cash button and both price labels are looked up
    /// under its path.
    /// </summary>
    public IXUISprite m_SpriteUnlockCash;
	// 通过Cash解锁
    public IXUIButton m_BtnUnlockByCash;
	// 需要的金币数量
    public IXUILabel m_LabelPriceCoin;
	// 需要的宝石数量
    public IXUILabel m_LabelPriceGem;
    /// <summary>
    /// Container for the chest unlock option and parent of the path of m_BtnUnlockByChest.
    /// </summary>
    public IXUISprite m_SpriteUnlockChest;
    /// <summary>
    /// Sits directly under Middle/EquipInfo, and unlike the unlock containers it has no child
    /// widget bound beneath it here.
    /// </summary>
    public IXUISprite m_SpriteActivity;
    /// <summary>
    /// Container for the activity unlock option and parent of the path of m_BtnUnlockByActivity.
    /// </summary>
    public IXUISprite m_SpriteUnlockActivity;
    /// <summary>
    /// Each of the chest and activity buttons sits inside its matching container sprite above.
    /// </summary>
    public IXUIButton m_BtnUnlockByChest;
    public IXUIButton m_BtnUnlockByActivity;
	// 头饰按钮
    public IXUIButton m_HatTag;
	// 选中提示
    public IXUISprite m_SpriteHatTagSelected;
	// 新装备提示
    public IXUISprite m_HatTag_NewTip;
	// 手饰按钮
    public IXUIButton m_HandTag;
	// 手饰选中提示
    public IXUISprite m_SpriteHandTagSelected;
	// 手饰新装备提示
    public IXUISprite m_HandTag_NewTip;
	// 头饰滚动列表
    public IXUIList m_ItemsList;
    /// <summary>
    /// League label in the top-left area, the only widget bound under TopLeft.
    /// </summary>
    public IXUILabel m_LabelLeague;
	// 退出界面
    public IXUIButton m_BtnBack;
	// 重置装备
    public IXUIButton m_BtnReset;
	
    /// <summary>
    /// base.Init runs before any GetUIObject call. The fields are then filled in the order they are
    /// declared. Each braced block touches only its own field, so a failed lookup affects nothing
    /// but that field.
    /// </summary>
    public override void Init()
    {
        base.Init();
        
        { 
            // The as cast gives null both when GetUIObject returns null and when the object it
            // finds is not an IXUISprite, so both cases fall into the fallback below.
            m_CurCharacter = GetUIObject("Middle/SpriteCharacter/CurCharacter") as IXUISprite;
            if (null == m_CurCharacter)
            {
                Debuger.Log(LOGID.Old, "Middle/SpriteCharacter/CurCharacter is null!");
                // The fallback means later code gets an object instead of null; the logged path
                // shows which layout node to check.
                m_CurCharacter = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            // The left and right rotate buttons share the SpriteCharacter parent with the
            // character sprite.
            m_BtnLeft = GetUIObject("Middle/SpriteCharacter/BtnLeft") as IXUIButton;
            if (null == m_BtnLeft)
            {
                Debuger.Log(LOGID.Old, "Middle/SpriteCharacter/BtnLeft is null!");
                m_BtnLeft = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
        
        { 
            // Uses the same parent path as the left button, so moving SpriteCharacter in the
            // layout means changing all three paths.
            m_BtnRight = GetUIObject("Middle/SpriteCharacter/BtnRight") as IXUIButton;
            if (null == m_BtnRight)
            {
                Debuger.Log(LOGID.Old, "Middle/SpriteCharacter/BtnRight is null!");
                m_BtnRight = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
        
        { 
            // The equipment info widgets start here; every one of them is looked up under
            // Middle/EquipInfo.
            m_LabelEquipName = GetUIObject("Middle/EquipInfo/LabelEquipName") as IXUILabel;
            if (null == m_LabelEquipName)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/LabelEquipName is null!");
                m_LabelEquipName = WidgetFactory.CreateWidget<IXUILabel>();
            }
        }

        {
            m_FreeTime = GetUIObject("Middle/EquipInfo/TimeFree") as IXUILabel;
            if (null == m_FreeTime)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/m_FreeTime is null!");
                m_FreeTime = WidgetFactory.CreateWidget<IXUILabel>();
            }
        }
        
        { 
            // The no-skill tip and the skill sprite are siblings under EquipInfo, while the lock,
            // icon, name and description are bound beneath SpriteSkill.
            m_LabelNoSkillTip = GetUIObject("Middle/EquipInfo/LabelNoSkillTip") as IXUILabel;
            if (null == m_LabelNoSkillTip)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/LabelNoSkillTip is null!");
                m_LabelNoSkillTip = WidgetFactory.CreateWidget<IXUILabel>();
            }
        }
        
        { 
            // This is the parent node for the next four lookups, so renaming it in the layout
            // means changing each of their paths too.
            m_SpriteSkill = GetUIObject("Middle/EquipInfo/SpriteSkill") as IXUISprite;
            if (null == m_SpriteSkill)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteSkill is null!");
                m_SpriteSkill = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            // The lock overlay is a direct child of SpriteSkill, at the same depth as the skill
            // icon.
            m_SpriteLock = GetUIObject("Middle/EquipInfo/SpriteSkill/SpriteLock") as IXUISprite;
            if (null == m_SpriteLock)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteSkill/SpriteLock is null!");
                m_SpriteLock = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            m_SpriteSkillIcon = GetUIObject("Middle/EquipInfo/SpriteSkill/SpriteSkillIcon") as IXUISprite;
            if (null == m_SpriteSkillIcon)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteSkill/SpriteSkillIcon is null!");
                m_SpriteSkillIcon = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            // The name and description labels are nested one level deeper, under SpriteSkillIcon
            // rather than directly under SpriteSkill.
            m_LabelSkillName = GetUIObject("Middle/EquipInfo/SpriteSkill/SpriteSkillIcon/LabelSkillName") as IXUILabel;
            if (null == m_LabelSkillName)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteSkill/SpriteSkillIcon/LabelSkillName is null!");
                m_LabelSkillName = WidgetFactory.CreateWidget<IXUILabel>();
            }
        }
        
        { 
            m_LabelSkillDesc = GetUIObject("Middle/EquipInfo/SpriteSkill/SpriteSkillIcon/LabelSkillDesc") as IXUILabel;
            if (null == m_LabelSkillDesc)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteSkill/SpriteSkillIcon/LabelSkillDesc is null!");
                m_LabelSkillDesc = WidgetFactory.CreateWidget<IXUILabel>();
            }
        }
        
        { 
            // The save tip sits directly under EquipInfo, outside the skill subtree.
            m_LabelSaveTip = GetUIObject("Middle/EquipInfo/LabelSaveTip") as IXUILabel;
            if (null == m_LabelSaveTip)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/LabelSaveTip is null!");
                m_LabelSaveTip = WidgetFactory.CreateWidget<IXUILabel>();
            }
        }
        
        { 
            // Each unlock option follows the same pattern: the container sprite is bound first,
            // then its button at a path one level below it.
            m_SpriteUnlockAchievement = GetUIObject("Middle/EquipInfo/SpriteUnlockAchievement") as IXUISprite;
            if (null == m_SpriteUnlockAchievement)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteUnlockAchievement is null!");
                m_SpriteUnlockAchievement = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            // The achievement button path repeats its container path, so both must change together
            // if the container moves.
            m_BtnUnlockByAchievement = GetUIObject("Middle/EquipInfo/SpriteUnlockAchievement/BtnUnlockByAchievement") as IXUIButton;
            if (null == m_BtnUnlockByAchievement)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteUnlockAchievement/BtnUnlockByAchievement is null!");
                m_BtnUnlockByAchievement = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
        
        { 
            // The cash container groups three widgets: the cash button and the coin and gem price
            // labels.
            m_SpriteUnlockCash = GetUIObject("Middle/EquipInfo/SpriteUnlockCash") as IXUISprite;
            if (null == m_SpriteUnlockCash)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteUnlockCash is null!");
                m_SpriteUnlockCash = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            m_BtnUnlockByCash = GetUIObject("Middle/EquipInfo/SpriteUnlockCash/BtnUnlockByCash") as IXUIButton;
            if (null == m_BtnUnlockByCash)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteUnlockCash/BtnUnlockByCash is null!");
                m_BtnUnlockByCash = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
        
        { 
            // Both price labels sit inside the cash container next to the cash button, not under
            // the button itself.
            m_LabelPriceCoin = GetUIObject("Middle/EquipInfo/SpriteUnlockCash/LabelPriceCoin") as IXUILabel;
            if (null == m_LabelPriceCoin)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteUnlockCash/LabelPriceCoin is null!");
                m_LabelPriceCoin = WidgetFactory.CreateWidget<IXUILabel>();
            }
        }
        
        { 
            m_LabelPriceGem = GetUIObject("Middle/EquipInfo/SpriteUnlockCash/LabelPriceGem") as IXUILabel;
            if (null == m_LabelPriceGem)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteUnlockCash/LabelPriceGem is null!");
                m_LabelPriceGem = WidgetFactory.CreateWidget<IXUILabel>();
            }
        }
        
        { 
            // The chest container is bound here, but its button is looked up further down, after
            // the two activity sprites.
            m_SpriteUnlockChest = GetUIObject("Middle/EquipInfo/SpriteUnlockChest") as IXUISprite;
            if (null == m_SpriteUnlockChest)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteUnlockChest is null!");
                m_SpriteUnlockChest = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            // The activity sprite is bound between the chest and activity containers, and no
            // button of its own is looked up in this list.
            m_SpriteActivity = GetUIObject("Middle/EquipInfo/SpriteActivity") as IXUISprite;
            if (null == m_SpriteActivity)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteActivityt is null!");
                m_SpriteActivity = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            m_SpriteUnlockActivity = GetUIObject("Middle/EquipInfo/SpriteUnlockActivity") as IXUISprite;
            if (null == m_SpriteUnlockActivity)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteUnlockActivity is null!");
                m_SpriteUnlockActivity = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            // Although it is looked up after the activity sprites, this path still points inside
            // the chest container.
            m_BtnUnlockByChest = GetUIObject("Middle/EquipInfo/SpriteUnlockChest/BtnUnlockByChest") as IXUIButton;
            if (null == m_BtnUnlockByChest)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteUnlockChest/BtnUnlockByChest is null!");
                m_BtnUnlockByChest = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
        
        { 
            // This path lies under SpriteUnlockActivity, not under SpriteActivity.
            m_BtnUnlockByActivity = GetUIObject("Middle/EquipInfo/SpriteUnlockActivity/BtnUnlockByActivity") as IXUIButton;
            if (null == m_BtnUnlockByActivity)
            {
                Debuger.Log(LOGID.Old, "Middle/EquipInfo/SpriteUnlockActivity/BtnUnlockByActivity is null!");
                m_BtnUnlockByActivity = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
        
        { 
            // The tag bar lives under Middle/SpritePopupBG/Tags. Each tag is a button with a
            // selected sprite and a new-item tip sprite bound as its children.
            m_HatTag = GetUIObject("Middle/SpritePopupBG/Tags/HatTag") as IXUIButton;
            if (null == m_HatTag)
            {
                Debuger.Log(LOGID.Old, "Middle/SpritePopupBG/Tags/HatTag is null!");
                m_HatTag = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
        
        { 
            // The selected marker is a child of the HatTag button, so it follows that button in
            // the layout.
            m_SpriteHatTagSelected = GetUIObject("Middle/SpritePopupBG/Tags/HatTag/SpriteHatTagSelected") as IXUISprite;
            if (null == m_SpriteHatTagSelected)
            {
                Debuger.Log(LOGID.Old, "Middle/SpritePopupBG/Tags/HatTag/SpriteHatTagSelected is null!");
                m_SpriteHatTagSelected = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            // The new-item tip for the hat tag is also nested under HatTag, next to its selected
            // marker.
            m_HatTag_NewTip = GetUIObject("Middle/SpritePopupBG/Tags/HatTag/HatTag_NewTip") as IXUISprite;
            if (null == m_HatTag_NewTip)
            {
                Debuger.Log(LOGID.Old, "Middle/SpritePopupBG/Tags/HatTag/HatTag_NewTip is null!");
                m_HatTag_NewTip = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            // The hand tag repeats the hat tag layout, all under HandTag: the button, then its
            // selected sprite, then its new tip.
            m_HandTag = GetUIObject("Middle/SpritePopupBG/Tags/HandTag") as IXUIButton;
            if (null == m_HandTag)
            {
                Debuger.Log(LOGID.Old, "Middle/SpritePopupBG/Tags/HandTag is null!");
                m_HandTag = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
        
        { 
            m_SpriteHandTagSelected = GetUIObject("Middle/SpritePopupBG/Tags/HandTag/SpriteHandTagSelected") as IXUISprite;
            if (null == m_SpriteHandTagSelected)
            {
                Debuger.Log(LOGID.Old, "Middle/SpritePopupBG/Tags/HandTag/SpriteHandTagSelected is null!");
                m_SpriteHandTagSelected = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            m_HandTag_NewTip = GetUIObject("Middle/SpritePopupBG/Tags/HandTag/HandTag_NewTip") as IXUISprite;
            if (null == m_HandTag_NewTip)
            {
                Debuger.Log(LOGID.Old, "Middle/SpritePopupBG/Tags/HandTag/HandTag_NewTip is null!");
                m_HandTag_NewTip = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            // The scrolling item list is a sibling of Tags under SpritePopupBG, not inside either
            // tag, and is cast to IXUIList instead of a sprite or button.
            m_ItemsList = GetUIObject("Middle/SpritePopupBG/ItemsList") as IXUIList;
            if (null == m_ItemsList)
            {
                Debuger.Log(LOGID.Old, "Middle/SpritePopupBG/ItemsList is null!");
                m_ItemsList = WidgetFactory.CreateWidget<IXUIList>();
            }
        }
        
        { 
            // The lookups outside Middle start here: the league label under TopLeft, then the back
            // and reset buttons in the bottom corners.
            m_LabelLeague = GetUIObject("TopLeft/SpriteBG/LabelLeague") as IXUILabel;
            if (null == m_LabelLeague)
            {
                Debuger.Log(LOGID.Old, "TopLeft/SpriteBG/LabelLeague is null!");
                m_LabelLeague = WidgetFactory.CreateWidget<IXUILabel>();
            }
        }
        
        { 
            // The back button is the only widget bound under BottomLeft.
            m_BtnBack = GetUIObject("BottomLeft/BtnBack") as IXUIButton;
            if (null == m_BtnBack)
            {
                Debuger.Log(LOGID.Old, "BottomLeft/BtnBack is null!");
                m_BtnBack = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
        
        { 
            // This is the last lookup; Init ends after it without registering any events.
            m_BtnReset = GetUIObject("BottomRight/BtnReset") as IXUIButton;
            if (null == m_BtnReset)
            {
                Debuger.Log(LOGID.Old, "BottomRight/BtnReset is null!");
                m_BtnReset = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
        
    }
}
