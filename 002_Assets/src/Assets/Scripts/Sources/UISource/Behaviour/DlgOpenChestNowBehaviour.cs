/*
 * Binds the open-chest-now dialog's widgets during Init by looking each one up by its path in the
 * UI hierarchy and storing it in a public field that dialog code reads. When a lookup fails, the
 * miss is logged and a freshly created widget of the same interface type is assigned instead.
 * After Init every field therefore holds an object, and callers can use the fields without null
 * checks.
 */
using Client.UI.UICommon;
using UILib.Export;
using UnityEngine;

/// <summary>
/// Each field pairs with one hierarchy path in Init; renaming or moving an object in the prefab
/// means changing its path string here too.
/// </summary>
public class DlgOpenChestNowBehaviour : DlgBehaviourBase
{
	public IXUISprite m_ChestIconImage;
	public IXUILabel m_TimeText;
	public IXUISprite m_ADButton;
	public IXUIButton m_BtnOpenByAD;
	public IXUISprite m_OpenNowButton;
	public IXUIButton m_BtnOpenByCash;
	public IXUILabel m_MoneyCountText;
	public IXUISprite m_MoneyIconImage;

	public override void Init()
	{
		base.Init();

		// The `as` cast yields null both when nothing exists at the path and when the object there
		// is not an IXUISprite, so either case takes the fallback below.
		m_ChestIconImage = GetUIObject("ChestIconImage") as IXUISprite;
		if (null == m_ChestIconImage)
		{
		    Debuger.Log(LOGID.Old, "ChestIconImage is null!");
			// Assigning a created widget keeps the field non-null, so later calls on it do not
			// throw even though the prefab lacked the object.
			m_ChestIconImage = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_TimeText = GetUIObject("TimeText") as IXUILabel;
		if (null == m_TimeText)
		{
		    Debuger.Log(LOGID.Old, "TimeText is null!");
			m_TimeText = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_ADButton = GetUIObject("ButtonsLayout/ADButton") as IXUISprite;
		if (null == m_ADButton)
		{
		    Debuger.Log(LOGID.Old, "ButtonsLayout/ADButton is null!");
			m_ADButton = WidgetFactory.CreateWidget<IXUISprite>();
		}

		// The paths are nested: BtnOpenByAD sits beneath ADButton, and the cash button's money
		// label and icon sit beneath BtnOpenByCash, so each full string must match the whole chain
		// of parents.
		m_BtnOpenByAD = GetUIObject("ButtonsLayout/ADButton/BtnOpenByAD") as IXUIButton;
		if (null == m_BtnOpenByAD)
		{
		    Debuger.Log(LOGID.Old, "ButtonsLayout/ADButton/BtnOpenByAD is null!");
			m_BtnOpenByAD = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_OpenNowButton = GetUIObject("ButtonsLayout/OpenNowButton") as IXUISprite;
		if (null == m_OpenNowButton)
		{
		    Debuger.Log(LOGID.Old, "ButtonsLayout/OpenNowButton is null!");
			m_OpenNowButton = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_BtnOpenByCash = GetUIObject("ButtonsLayout/OpenNowButton/BtnOpenByCash") as IXUIButton;
		if (null == m_BtnOpenByCash)
		{
		    Debuger.Log(LOGID.Old, "ButtonsLayout/OpenNowButton/BtnOpenByCash is null!");
			m_BtnOpenByCash = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_MoneyCountText = GetUIObject("ButtonsLayout/OpenNowButton/BtnOpenByCash/MoneyCountText") as IXUILabel;
		if (null == m_MoneyCountText)
		{
		    Debuger.Log(LOGID.Old, "ButtonsLayout/OpenNowButton/BtnOpenByCash/MoneyCountText is null!");
			m_MoneyCountText = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_MoneyIconImage = GetUIObject("ButtonsLayout/OpenNowButton/BtnOpenByCash/MoneyIconImage") as IXUISprite;
		if (null == m_MoneyIconImage)
		{
		    Debuger.Log(LOGID.Old, "ButtonsLayout/OpenNowButton/BtnOpenByCash/MoneyIconImage is null!");
			m_MoneyIconImage = WidgetFactory.CreateWidget<IXUISprite>();
		}
	}
}
