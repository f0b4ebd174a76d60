/*
 * Finds the widgets of one dialog in its UI hierarchy and stores them in public fields. Init is
 * the only method. It runs the base initialisation first. Then, for each of the 72 fields, it asks
 * GetUIObject for the node at a fixed slash-separated path and casts the result with as to the
 * interface that field declares. If the cast gives null, the path is logged through Debuger and
 * the field gets a widget from WidgetFactory.CreateWidget instead. The fields form a header label,
 * four parallel blocks of 15 widgets under Center/ToggleGroup, play, price and timer widgets
 * elsewhere under Center, and buttons plus one sprite in the BottomLeft, BottomTest and Character
 * areas.
 */
using UnityEngine;

/// <summary>
/// The class holds no state other than widget references, and its own code only fills them in.
/// Nothing in this class reads the fields after Init assigns them.
/// </summary>
public class DlgArenaMainBehaviour : Client.UI.UICommon.DlgBehaviourBase
{
	/// <summary>
	/// Like every field below, this stays null until Init runs, because reference fields default to
	/// null, so code that reads it before Init gets null.
	/// </summary>
	public Client.UI.UICommon.IXUILabel m_LabelArena;
	/// <summary>
	/// This is the first of 15 fields for the Easy block. The Normal, Hard and Elite blocks repeat
	/// the same 15 roles with the same types in the same order. A role added to one block therefore
	/// has to be added to each of the others, in both the field list and Init, for the four blocks
	/// to stay parallel.
	/// </summary>
	public Client.UI.UICommon.IXUICheckBox m_ToggleEasy;
	public Client.UI.UICommon.IXUISprite m_EasyUnseletable;
	public Client.UI.UICommon.IXUILabel m_LabelEasy;
	/// <summary>
	/// This sprite's path is the parent of both progress label paths that follow, so those two
	/// label paths begin with this one.
	/// </summary>
	public Client.UI.UICommon.IXUISprite m_EasyProgress;
	public Client.UI.UICommon.IXUILabel m_LabelEasyProgress;
	/// <summary>
	/// This label and the one above are siblings in the hierarchy, each under its own intermediate
	/// sprite node, and neither intermediate node has a field.
	/// </summary>
	public Client.UI.UICommon.IXUILabel m_LabelEasyOppoProgress;
	public Client.UI.UICommon.IXUISprite m_RewardEasyIcon;
	public Client.UI.UICommon.IXUILabel m_LabelEasyRewardTitle;
	public Client.UI.UICommon.IXUILabel m_LabelEasyReward;
	/// <summary>
	/// This sprite's path is the parent node of the pay icon, pay title and pay label. The lock
	/// sprite below is likewise the parent of the description label.
	/// </summary>
	public Client.UI.UICommon.IXUISprite m_EasyPay;
	public Client.UI.UICommon.IXUISprite m_EasyPayIcon;
	public Client.UI.UICommon.IXUILabel m_LabelEasyPayTitle;
	public Client.UI.UICommon.IXUILabel m_LabelEasyPay;
	public Client.UI.UICommon.IXUISprite m_EasyLock;
	public Client.UI.UICommon.IXUILabel m_LabelEasyDesc;
	/// <summary>
	/// The Normal block has the same 15 roles as Easy. Its two progress labels sit under nodes
	/// named SpritePro and SpriteOppoPro, which do not carry the tier name the way the Easy, Hard
	/// and Elite intermediate nodes do.
	/// </summary>
	public Client.UI.UICommon.IXUICheckBox m_ToggleNormal;
	public Client.UI.UICommon.IXUISprite m_NormalUnseletable;
	public Client.UI.UICommon.IXUILabel m_LabelNormal;
	public Client.UI.UICommon.IXUISprite m_NormalProgress;
	public Client.UI.UICommon.IXUILabel m_LabelNormalProgress;
	public Client.UI.UICommon.IXUILabel m_LabelNormalOppoProgress;
	public Client.UI.UICommon.IXUISprite m_RewardNormalIcon;
	public Client.UI.UICommon.IXUILabel m_LabelNormalRewardTitle;
	public Client.UI.UICommon.IXUILabel m_LabelNormalReward;
	public Client.UI.UICommon.IXUISprite m_NormalPay;
	public Client.UI.UICommon.IXUISprite m_NormalPayIcon;
	public Client.UI.UICommon.IXUILabel m_LabelNormalPayTitle;
	public Client.UI.UICommon.IXUILabel m_LabelNormalPay;
	public Client.UI.UICommon.IXUISprite m_NormalLock;
	public Client.UI.UICommon.IXUILabel m_LabelNormalDesc;
	public Client.UI.UICommon.IXUICheckBox m_ToggleHard;
	public Client.UI.UICommon.IXUISprite m_HardUnseletable;
	public Client.UI.UICommon.IXUILabel m_LabelHard;
	public Client.UI.UICommon.IXUISprite m_HardProgress;
	public Client.UI.UICommon.IXUILabel m_LabelHardProgress;
	public Client.UI.UICommon.IXUILabel m_LabelHardOppoProgress;
	public Client.UI.UICommon.IXUISprite m_RewardHardIcon;
	public Client.UI.UICommon.IXUILabel m_LabelHardRewardTitle;
	public Client.UI.UICommon.IXUILabel m_LabelHardReward;
	public Client.UI.UICommon.IXUISprite m_HardPay;
	public Client.UI.UICommon.IXUISprite m_HardPayIcon;
	public Client.UI.UICommon.IXUILabel m_LabelHardPayTitle;
	public Client.UI.UICommon.IXUILabel m_LabelHardPay;
	public Client.UI.UICommon.IXUISprite m_HardLock;
	public Client.UI.UICommon.IXUILabel m_LabelHardDesc;
	public Client.UI.UICommon.IXUICheckBox m_ToggleElite;
	public Client.UI.UICommon.IXUISprite m_EliteUnseletable;
	public Client.UI.UICommon.IXUILabel m_LabelElite;
	public Client.UI.UICommon.IXUISprite m_EliteProgress;
	public Client.UI.UICommon.IXUILabel m_LabelEliteProgress;
	public Client.UI.UICommon.IXUILabel m_LabelEliteOppoProgress;
	public Client.UI.UICommon.IXUISprite m_RewardEliteIcon;
	public Client.UI.UICommon.IXUILabel m_LabelEliteRewardTitle;
	public Client.UI.UICommon.IXUILabel m_LabelEliteReward;
	public Client.UI.UICommon.IXUISprite m_ElitePay;
	public Client.UI.UICommon.IXUISprite m_ElitePayIcon;
	public Client.UI.UICommon.IXUILabel m_LabelElitePayTitle;
	public Client.UI.UICommon.IXUILabel m_LabelElitePay;
	public Client.UI.UICommon.IXUISprite m_EliteLock;
	public Client.UI.UICommon.IXUILabel m_LabelEliteDesc;
	/// <summary>
	/// The test button is declared right after the play button, but Init binds it near the end,
	/// after the back button. Declaration order and lookup order need not match, because no lookup
	/// reads another field.
	/// </summary>
	public Client.UI.UICommon.IXUIButton m_BtnPlay;
	public Client.UI.UICommon.IXUIButton m_BtnGameTest;
	/// <summary>
	/// The start and retry sprites are both children of the play button's path. Init binds both and
	/// does nothing else with them.
	/// </summary>
	public Client.UI.UICommon.IXUISprite m_SpriteStart;
	public Client.UI.UICommon.IXUISprite m_SpriteRetry;
	/// <summary>
	/// The price label is the parent node of the price icon sprite, so the icon's path is nested
	/// under a label rather than a sprite.
	/// </summary>
	public Client.UI.UICommon.IXUILabel m_LabelPrice;
	public Client.UI.UICommon.IXUISprite m_SpritePriceIcon;
	/// <summary>
	/// The remaining-time sprite is the parent node of the time label below.
	/// </summary>
	public Client.UI.UICommon.IXUISprite m_RemainTime;
	public Client.UI.UICommon.IXUILabel m_LabelTime;
	public Client.UI.UICommon.IXUIButton m_BtnBack;
	public Client.UI.UICommon.IXUIButton m_BtnSelect;
	/// <summary>
	/// This sprite and the select button are siblings under a Character node that has no field of
	/// its own.
	/// </summary>
	public Client.UI.UICommon.IXUISprite m_CurCharacter;

	/// <summary>
	/// Init must run before anything reads the fields. If it is called again, every lookup runs
	/// again and each field is overwritten with GetUIObject's current result, or with another
	/// CreateWidget result when that lookup fails.
	/// </summary>
	public override void Init()
	{
		// The base initialisation runs before any lookup, so every GetUIObject call below happens
		// after the base class has finished its own setup.
		base.Init();
		// Each of the 72 lookups follows the same six-line pattern: fetch by path, cast with as,
		// and on null log the path and substitute a factory widget. The as cast gives null both
		// when the lookup returns nothing and when it returns an object that does not implement
		// the requested interface. So a node that exists but carries the wrong widget type also
		// takes the fallback branch and logs the same "is null!" message.
		m_LabelArena = GetUIObject("TopLeft/SpriteBG/LabelArena") as Client.UI.UICommon.IXUILabel;
		// A null result does not end Init: the branch only logs and substitutes, so all later
		// lookups still run. A broken path shows up only as a log line, not as a stop at this
		// point.
		if (m_LabelArena == null)
		{
			// The logged text repeats the path string passed to GetUIObject. A rename in the
			// hierarchy needs both literals changed together, or the log will report the old path.
			Debuger.Log(LOGID.Old, "TopLeft/SpriteBG/LabelArena is null!");
			// The generic type argument matches the field's declared interface, so the substitute
			// satisfies the field's type. When adding a field, keep the field declaration, the as
			// cast and this type argument on the same interface.
			m_LabelArena = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		// This path is the prefix of the next 14 paths. Renaming the ToggleEasy node therefore
		// means updating 15 lookup strings plus their 15 log strings, 30 literals in all.
		m_ToggleEasy = GetUIObject("Center/ToggleGroup/ToggleEasy") as Client.UI.UICommon.IXUICheckBox;
		if (m_ToggleEasy == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy is null!");
			m_ToggleEasy = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUICheckBox>();
		}
		// Child paths are full literals, not built from the parent field. This one is simply
		// "Center/ToggleGroup/ToggleEasy" with "/EasyUnseletable" written out after it.
		m_EasyUnseletable = GetUIObject("Center/ToggleGroup/ToggleEasy/EasyUnseletable") as Client.UI.UICommon.IXUISprite;
		if (m_EasyUnseletable == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/EasyUnseletable is null!");
			m_EasyUnseletable = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		// This label sits two levels below the toggle, under a SpriteEasy node that has no field.
		// That intermediate node appears only as a segment of this path.
		m_LabelEasy = GetUIObject("Center/ToggleGroup/ToggleEasy/SpriteEasy/LabelEasy") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEasy == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/SpriteEasy/LabelEasy is null!");
			m_LabelEasy = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_EasyProgress = GetUIObject("Center/ToggleGroup/ToggleEasy/EasyProgress") as Client.UI.UICommon.IXUISprite;
		if (m_EasyProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/EasyProgress is null!");
			m_EasyProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		// This is one of the two deepest paths in the block, with six segments. Its SpriteEasyPro
		// segment, like SpriteEasyOppoPro on the next lookup, names a node with no field.
		m_LabelEasyProgress = GetUIObject("Center/ToggleGroup/ToggleEasy/EasyProgress/SpriteEasyPro/LabelEasyProgress") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEasyProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/EasyProgress/SpriteEasyPro/LabelEasyProgress is null!");
			m_LabelEasyProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelEasyOppoProgress = GetUIObject("Center/ToggleGroup/ToggleEasy/EasyProgress/SpriteEasyOppoPro/LabelEasyOppoProgress") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEasyOppoProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/EasyProgress/SpriteEasyOppoPro/LabelEasyOppoProgress is null!");
			m_LabelEasyOppoProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		// The three reward widgets sit under a Reward node that has no field. So, unlike the pay
		// and lock groups, the block has no reference to the reward group's container.
		m_RewardEasyIcon = GetUIObject("Center/ToggleGroup/ToggleEasy/Reward/RewardEasyIcon") as Client.UI.UICommon.IXUISprite;
		if (m_RewardEasyIcon == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/Reward/RewardEasyIcon is null!");
			m_RewardEasyIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelEasyRewardTitle = GetUIObject("Center/ToggleGroup/ToggleEasy/Reward/LabelEasyRewardTitle") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEasyRewardTitle == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/Reward/LabelEasyRewardTitle is null!");
			m_LabelEasyRewardTitle = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelEasyReward = GetUIObject("Center/ToggleGroup/ToggleEasy/Reward/LabelEasyReward") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEasyReward == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/Reward/LabelEasyReward is null!");
			m_LabelEasyReward = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		// The three pay children are looked up by their own full paths and never read this field.
		// A failed lookup of this parent node does not skip them: each child is still tried and
		// logged on its own.
		m_EasyPay = GetUIObject("Center/ToggleGroup/ToggleEasy/EasyPay") as Client.UI.UICommon.IXUISprite;
		if (m_EasyPay == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/EasyPay is null!");
			m_EasyPay = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_EasyPayIcon = GetUIObject("Center/ToggleGroup/ToggleEasy/EasyPay/EasyPayIcon") as Client.UI.UICommon.IXUISprite;
		if (m_EasyPayIcon == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/EasyPay/EasyPayIcon is null!");
			m_EasyPayIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelEasyPayTitle = GetUIObject("Center/ToggleGroup/ToggleEasy/EasyPay/LabelEasyPayTitle") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEasyPayTitle == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/EasyPay/LabelEasyPayTitle is null!");
			m_LabelEasyPayTitle = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelEasyPay = GetUIObject("Center/ToggleGroup/ToggleEasy/EasyPay/LabelEasyPay") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEasyPay == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/EasyPay/LabelEasyPay is null!");
			m_LabelEasyPay = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		// The lock sprite is bound before its description label. As with the pay group, the
		// child's lookup does not depend on this one succeeding.
		m_EasyLock = GetUIObject("Center/ToggleGroup/ToggleEasy/EasyLock") as Client.UI.UICommon.IXUISprite;
		if (m_EasyLock == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/EasyLock is null!");
			m_EasyLock = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelEasyDesc = GetUIObject("Center/ToggleGroup/ToggleEasy/EasyLock/LabelEasyDesc") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEasyDesc == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleEasy/EasyLock/LabelEasyDesc is null!");
			m_LabelEasyDesc = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		// The 15 Normal lookups mirror the Easy block with the tier name swapped in each segment,
		// except for the two progress intermediate nodes.
		m_ToggleNormal = GetUIObject("Center/ToggleGroup/ToggleNormal") as Client.UI.UICommon.IXUICheckBox;
		if (m_ToggleNormal == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal is null!");
			m_ToggleNormal = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUICheckBox>();
		}
		m_NormalUnseletable = GetUIObject("Center/ToggleGroup/ToggleNormal/NormalUnseletable") as Client.UI.UICommon.IXUISprite;
		if (m_NormalUnseletable == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/NormalUnseletable is null!");
			m_NormalUnseletable = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelNormal = GetUIObject("Center/ToggleGroup/ToggleNormal/SpriteNormal/LabelNormal") as Client.UI.UICommon.IXUILabel;
		if (m_LabelNormal == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/SpriteNormal/LabelNormal is null!");
			m_LabelNormal = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_NormalProgress = GetUIObject("Center/ToggleGroup/ToggleNormal/NormalProgress") as Client.UI.UICommon.IXUISprite;
		if (m_NormalProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/NormalProgress is null!");
			m_NormalProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		// This path uses SpritePro, not SpriteNormalPro. Copying the Easy pattern and only
		// swapping the tier name would give a different path from this one.
		m_LabelNormalProgress = GetUIObject("Center/ToggleGroup/ToggleNormal/NormalProgress/SpritePro/LabelNormalProgress") as Client.UI.UICommon.IXUILabel;
		if (m_LabelNormalProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/NormalProgress/SpritePro/LabelNormalProgress is null!");
			m_LabelNormalProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		// This path uses SpriteOppoPro without the tier name, matching the progress label path
		// above.
		m_LabelNormalOppoProgress = GetUIObject("Center/ToggleGroup/ToggleNormal/NormalProgress/SpriteOppoPro/LabelNormalOppoProgress") as Client.UI.UICommon.IXUILabel;
		if (m_LabelNormalOppoProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/NormalProgress/SpriteOppoPro/LabelNormalOppoProgress is null!");
			m_LabelNormalOppoProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_RewardNormalIcon = GetUIObject("Center/ToggleGroup/ToggleNormal/Reward/RewardNormalIcon") as Client.UI.UICommon.IXUISprite;
		if (m_RewardNormalIcon == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/Reward/RewardNormalIcon is null!");
			m_RewardNormalIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelNormalRewardTitle = GetUIObject("Center/ToggleGroup/ToggleNormal/Reward/LabelNormalRewardTitle") as Client.UI.UICommon.IXUILabel;
		if (m_LabelNormalRewardTitle == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/Reward/LabelNormalRewardTitle is null!");
			m_LabelNormalRewardTitle = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelNormalReward = GetUIObject("Center/ToggleGroup/ToggleNormal/Reward/LabelNormalReward") as Client.UI.UICommon.IXUILabel;
		if (m_LabelNormalReward == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/Reward/LabelNormalReward is null!");
			m_LabelNormalReward = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_NormalPay = GetUIObject("Center/ToggleGroup/ToggleNormal/NormalPay") as Client.UI.UICommon.IXUISprite;
		if (m_NormalPay == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/NormalPay is null!");
			m_NormalPay = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_NormalPayIcon = GetUIObject("Center/ToggleGroup/ToggleNormal/NormalPay/NormalPayIcon") as Client.UI.UICommon.IXUISprite;
		if (m_NormalPayIcon == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/NormalPay/NormalPayIcon is null!");
			m_NormalPayIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelNormalPayTitle = GetUIObject("Center/ToggleGroup/ToggleNormal/NormalPay/LabelNormalPayTitle") as Client.UI.UICommon.IXUILabel;
		if (m_LabelNormalPayTitle == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/NormalPay/LabelNormalPayTitle is null!");
			m_LabelNormalPayTitle = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelNormalPay = GetUIObject("Center/ToggleGroup/ToggleNormal/NormalPay/LabelNormalPay") as Client.UI.UICommon.IXUILabel;
		if (m_LabelNormalPay == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/NormalPay/LabelNormalPay is null!");
			m_LabelNormalPay = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_NormalLock = GetUIObject("Center/ToggleGroup/ToggleNormal/NormalLock") as Client.UI.UICommon.IXUISprite;
		if (m_NormalLock == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/NormalLock is null!");
			m_NormalLock = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelNormalDesc = GetUIObject("Center/ToggleGroup/ToggleNormal/NormalLock/LabelNormalDesc") as Client.UI.UICommon.IXUILabel;
		if (m_LabelNormalDesc == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleNormal/NormalLock/LabelNormalDesc is null!");
			m_LabelNormalDesc = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		// The Hard lookups follow the Easy pattern with the tier name swapped in every segment,
		// including SpriteHardPro and SpriteHardOppoPro.
		m_ToggleHard = GetUIObject("Center/ToggleGroup/ToggleHard") as Client.UI.UICommon.IXUICheckBox;
		if (m_ToggleHard == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard is null!");
			m_ToggleHard = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUICheckBox>();
		}
		m_HardUnseletable = GetUIObject("Center/ToggleGroup/ToggleHard/HardUnseletable") as Client.UI.UICommon.IXUISprite;
		if (m_HardUnseletable == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/HardUnseletable is null!");
			m_HardUnseletable = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelHard = GetUIObject("Center/ToggleGroup/ToggleHard/SpriteHard/LabelHard") as Client.UI.UICommon.IXUILabel;
		if (m_LabelHard == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/SpriteHard/LabelHard is null!");
			m_LabelHard = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_HardProgress = GetUIObject("Center/ToggleGroup/ToggleHard/HardProgress") as Client.UI.UICommon.IXUISprite;
		if (m_HardProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/HardProgress is null!");
			m_HardProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		// In the Hard block, as in Easy and Elite, the tier name is repeated in the intermediate
		// sprite segment of both progress label paths.
		m_LabelHardProgress = GetUIObject("Center/ToggleGroup/ToggleHard/HardProgress/SpriteHardPro/LabelHardProgress") as Client.UI.UICommon.IXUILabel;
		if (m_LabelHardProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/HardProgress/SpriteHardPro/LabelHardProgress is null!");
			m_LabelHardProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelHardOppoProgress = GetUIObject("Center/ToggleGroup/ToggleHard/HardProgress/SpriteHardOppoPro/LabelHardOppoProgress") as Client.UI.UICommon.IXUILabel;
		if (m_LabelHardOppoProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/HardProgress/SpriteHardOppoPro/LabelHardOppoProgress is null!");
			m_LabelHardOppoProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_RewardHardIcon = GetUIObject("Center/ToggleGroup/ToggleHard/Reward/RewardHardIcon") as Client.UI.UICommon.IXUISprite;
		if (m_RewardHardIcon == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/Reward/RewardHardIcon is null!");
			m_RewardHardIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelHardRewardTitle = GetUIObject("Center/ToggleGroup/ToggleHard/Reward/LabelHardRewardTitle") as Client.UI.UICommon.IXUILabel;
		if (m_LabelHardRewardTitle == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/Reward/LabelHardRewardTitle is null!");
			m_LabelHardRewardTitle = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelHardReward = GetUIObject("Center/ToggleGroup/ToggleHard/Reward/LabelHardReward") as Client.UI.UICommon.IXUILabel;
		if (m_LabelHardReward == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/Reward/LabelHardReward is null!");
			m_LabelHardReward = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_HardPay = GetUIObject("Center/ToggleGroup/ToggleHard/HardPay") as Client.UI.UICommon.IXUISprite;
		if (m_HardPay == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/HardPay is null!");
			m_HardPay = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_HardPayIcon = GetUIObject("Center/ToggleGroup/ToggleHard/HardPay/HardPayIcon") as Client.UI.UICommon.IXUISprite;
		if (m_HardPayIcon == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/HardPay/HardPayIcon is null!");
			m_HardPayIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelHardPayTitle = GetUIObject("Center/ToggleGroup/ToggleHard/HardPay/LabelHardPayTitle") as Client.UI.UICommon.IXUILabel;
		if (m_LabelHardPayTitle == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/HardPay/LabelHardPayTitle is null!");
			m_LabelHardPayTitle = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelHardPay = GetUIObject("Center/ToggleGroup/ToggleHard/HardPay/LabelHardPay") as Client.UI.UICommon.IXUILabel;
		if (m_LabelHardPay == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/HardPay/LabelHardPay is null!");
			m_LabelHardPay = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_HardLock = GetUIObject("Center/ToggleGroup/ToggleHard/HardLock") as Client.UI.UICommon.IXUISprite;
		if (m_HardLock == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/HardLock is null!");
			m_HardLock = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelHardDesc = GetUIObject("Center/ToggleGroup/ToggleHard/HardLock/LabelHardDesc") as Client.UI.UICommon.IXUILabel;
		if (m_LabelHardDesc == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleHard/HardLock/LabelHardDesc is null!");
			m_LabelHardDesc = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		// The Elite block is the fourth and last set of 15 lookups. After it, all 60 tier-block
		// fields have been assigned in this call.
		m_ToggleElite = GetUIObject("Center/ToggleGroup/ToggleElite") as Client.UI.UICommon.IXUICheckBox;
		if (m_ToggleElite == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite is null!");
			m_ToggleElite = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUICheckBox>();
		}
		m_EliteUnseletable = GetUIObject("Center/ToggleGroup/ToggleElite/EliteUnseletable") as Client.UI.UICommon.IXUISprite;
		if (m_EliteUnseletable == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/EliteUnseletable is null!");
			m_EliteUnseletable = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelElite = GetUIObject("Center/ToggleGroup/ToggleElite/SpriteElite/LabelElite") as Client.UI.UICommon.IXUILabel;
		if (m_LabelElite == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/SpriteElite/LabelElite is null!");
			m_LabelElite = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_EliteProgress = GetUIObject("Center/ToggleGroup/ToggleElite/EliteProgress") as Client.UI.UICommon.IXUISprite;
		if (m_EliteProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/EliteProgress is null!");
			m_EliteProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelEliteProgress = GetUIObject("Center/ToggleGroup/ToggleElite/EliteProgress/SpriteElitePro/LabelEliteProgress") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEliteProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/EliteProgress/SpriteElitePro/LabelEliteProgress is null!");
			m_LabelEliteProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelEliteOppoProgress = GetUIObject("Center/ToggleGroup/ToggleElite/EliteProgress/SpriteEliteOppoPro/LabelEliteOppoProgress") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEliteOppoProgress == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/EliteProgress/SpriteEliteOppoPro/LabelEliteOppoProgress is null!");
			m_LabelEliteOppoProgress = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_RewardEliteIcon = GetUIObject("Center/ToggleGroup/ToggleElite/Reward/RewardEliteIcon") as Client.UI.UICommon.IXUISprite;
		if (m_RewardEliteIcon == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/Reward/RewardEliteIcon is null!");
			m_RewardEliteIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelEliteRewardTitle = GetUIObject("Center/ToggleGroup/ToggleElite/Reward/LabelEliteRewardTitle") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEliteRewardTitle == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/Reward/LabelEliteRewardTitle is null!");
			m_LabelEliteRewardTitle = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelEliteReward = GetUIObject("Center/ToggleGroup/ToggleElite/Reward/LabelEliteReward") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEliteReward == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/Reward/LabelEliteReward is null!");
			m_LabelEliteReward = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_ElitePay = GetUIObject("Center/ToggleGroup/ToggleElite/ElitePay") as Client.UI.UICommon.IXUISprite;
		if (m_ElitePay == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/ElitePay is null!");
			m_ElitePay = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_ElitePayIcon = GetUIObject("Center/ToggleGroup/ToggleElite/ElitePay/ElitePayIcon") as Client.UI.UICommon.IXUISprite;
		if (m_ElitePayIcon == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/ElitePay/ElitePayIcon is null!");
			m_ElitePayIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelElitePayTitle = GetUIObject("Center/ToggleGroup/ToggleElite/ElitePay/LabelElitePayTitle") as Client.UI.UICommon.IXUILabel;
		if (m_LabelElitePayTitle == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/ElitePay/LabelElitePayTitle is null!");
			m_LabelElitePayTitle = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_LabelElitePay = GetUIObject("Center/ToggleGroup/ToggleElite/ElitePay/LabelElitePay") as Client.UI.UICommon.IXUILabel;
		if (m_LabelElitePay == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/ElitePay/LabelElitePay is null!");
			m_LabelElitePay = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_EliteLock = GetUIObject("Center/ToggleGroup/ToggleElite/EliteLock") as Client.UI.UICommon.IXUISprite;
		if (m_EliteLock == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/EliteLock is null!");
			m_EliteLock = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelEliteDesc = GetUIObject("Center/ToggleGroup/ToggleElite/EliteLock/LabelEliteDesc") as Client.UI.UICommon.IXUILabel;
		if (m_LabelEliteDesc == null)
		{
			Debuger.Log(LOGID.Old, "Center/ToggleGroup/ToggleElite/EliteLock/LabelEliteDesc is null!");
			m_LabelEliteDesc = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		// From here the Center widgets lie outside ToggleGroup. Each exists once for the dialog
		// rather than once per tier, so none of them has a per-block counterpart.
		m_BtnPlay = GetUIObject("Center/BtnPlay") as Client.UI.UICommon.IXUIButton;
		if (m_BtnPlay == null)
		{
			Debuger.Log(LOGID.Old, "Center/BtnPlay is null!");
			m_BtnPlay = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
		}
		// The start sprite and the retry sprite below are both looked up under the play button's
		// path. Renaming BtnPlay changes three lookup strings and three log strings.
		m_SpriteStart = GetUIObject("Center/BtnPlay/SpriteStart") as Client.UI.UICommon.IXUISprite;
		if (m_SpriteStart == null)
		{
			Debuger.Log(LOGID.Old, "Center/BtnPlay/SpriteStart is null!");
			m_SpriteStart = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_SpriteRetry = GetUIObject("Center/BtnPlay/SpriteRetry") as Client.UI.UICommon.IXUISprite;
		if (m_SpriteRetry == null)
		{
			Debuger.Log(LOGID.Old, "Center/BtnPlay/SpriteRetry is null!");
			m_SpriteRetry = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		// The price icon's path below is nested under this label's path, so renaming LabelPrice
		// changes both lookups.
		m_LabelPrice = GetUIObject("Center/LabelPrice") as Client.UI.UICommon.IXUILabel;
		if (m_LabelPrice == null)
		{
			Debuger.Log(LOGID.Old, "Center/LabelPrice is null!");
			m_LabelPrice = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		m_SpritePriceIcon = GetUIObject("Center/LabelPrice/SpritePriceIcon") as Client.UI.UICommon.IXUISprite;
		if (m_SpritePriceIcon == null)
		{
			Debuger.Log(LOGID.Old, "Center/LabelPrice/SpritePriceIcon is null!");
			m_SpritePriceIcon = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		// The remaining-time sprite is looked up before its child time label. Each lookup uses a
		// full path and does not depend on the other succeeding.
		m_RemainTime = GetUIObject("Center/RemainTime") as Client.UI.UICommon.IXUISprite;
		if (m_RemainTime == null)
		{
			Debuger.Log(LOGID.Old, "Center/RemainTime is null!");
			m_RemainTime = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
		m_LabelTime = GetUIObject("Center/RemainTime/LabelTime") as Client.UI.UICommon.IXUILabel;
		if (m_LabelTime == null)
		{
			Debuger.Log(LOGID.Old, "Center/RemainTime/LabelTime is null!");
			m_LabelTime = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
		}
		// The last three lookups are outside Center, in the BottomLeft, BottomTest and Character
		// areas, each under a top-level node that has no field.
		m_BtnBack = GetUIObject("BottomLeft/BtnBack") as Client.UI.UICommon.IXUIButton;
		if (m_BtnBack == null)
		{
			Debuger.Log(LOGID.Old, "BottomLeft/BtnBack is null!");
			m_BtnBack = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
		}
		// The test button is bound here, after the back button, although its field is declared
		// next to the play button.
		m_BtnGameTest = GetUIObject("BottomTest/BtnGameTest") as Client.UI.UICommon.IXUIButton;
		if (m_BtnGameTest == null)
		{
			Debuger.Log(LOGID.Old, "BottomTest/BtnGameTest is null!");
			m_BtnGameTest = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
		}
		// The select button and the current-character sprite share the Character parent, so
		// renaming that node changes both paths and both log strings.
		m_BtnSelect = GetUIObject("Character/BtnSelect") as Client.UI.UICommon.IXUIButton;
		if (m_BtnSelect == null)
		{
			Debuger.Log(LOGID.Old, "Character/BtnSelect is null!");
			m_BtnSelect = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
		}
		// This is the last lookup. After it, all 72 fields have been assigned in this call, each
		// either from the hierarchy or from the factory.
		m_CurCharacter = GetUIObject("Character/CurCharacter") as Client.UI.UICommon.IXUISprite;
		if (m_CurCharacter == null)
		{
			Debuger.Log(LOGID.Old, "Character/CurCharacter is null!");
			m_CurCharacter = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
		}
	}
}
