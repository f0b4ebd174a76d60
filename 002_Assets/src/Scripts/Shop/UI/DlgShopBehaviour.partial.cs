/*
 * Looks up the shop dialog's widgets by path once, in Init. These are the return and recovery
 * buttons under UIFrame, three tab buttons under Tags, one item list per tab, and an alert sprite.
 * Each failed lookup logs its path and is replaced by a fresh widget from WidgetFactory. This way
 * every field holds an object after Init, and the dialog code can call it without null checks.
 */
using UnityEngine;

using Client.UI.UICommon;

// auto generated, do not modify it

public class DlgShopBehaviour : DlgBehaviourBase
{
    public IXUIButton m_ReturnButton;
    public IXUIButton m_RecoveryButton;
    public IXUIButton m_CoinsTag;
    public IXUIButton m_GemsTag;
    public IXUIButton m_ChestsTag;
    public IXUIList m_CoinItemsList;
    public IXUIList m_GemItemsList;
    public IXUIList m_ChestItemsList;
    /// <summary>
    /// Alert marker whose path lies inside the coins tab button.
    /// </summary>
    public IXUISprite m_ShopTagAlert;




	public override void Init()
	{
		base.Init ();

		m_ReturnButton = GetUIObject("UIFrame/ReturnButton") as IXUIButton;
        if(null == m_ReturnButton)
        {
            Debuger.Log(LOGID.Old, "UIFrame/ReturnButton is null!");
            m_ReturnButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }

		m_RecoveryButton = GetUIObject("UIFrame/RecoveryButton") as IXUIButton;
        if(null == m_RecoveryButton)
        {
            // Unlike the other failed lookups, this one is logged through Unity's Debug.Log
            // instead of Debuger.
            Debug.Log("UIFrame/RecoveryButton is null!");
            m_RecoveryButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }

		m_CoinsTag = GetUIObject("Tags/CoinsTag") as IXUIButton;
        if(null == m_CoinsTag)
        {
            Debuger.Log(LOGID.Old, "Tags/CoinsTag is null!");
            m_CoinsTag = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }

		m_GemsTag = GetUIObject("Tags/GemsTag") as IXUIButton;
        if(null == m_GemsTag)
        {
            Debuger.Log(LOGID.Old, "Tags/GemsTag is null!");
            m_GemsTag = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }

		m_ChestsTag = GetUIObject("Tags/ChestsTag") as IXUIButton;
        if(null == m_ChestsTag)
        {
            Debuger.Log(LOGID.Old, "Tags/ChestsTag is null!");
            m_ChestsTag = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }

		// The item list paths have no parent segment, unlike the buttons under UIFrame and Tags.
		m_CoinItemsList = GetUIObject("CoinItemsList") as IXUIList;
        if(null == m_CoinItemsList)
        {
            Debuger.Log(LOGID.Old, "CoinItemsList is null!");
            m_CoinItemsList = UILib.Export.WidgetFactory.CreateWidget<IXUIList>();
        }

		m_GemItemsList = GetUIObject("GemItemsList") as IXUIList;
        if(null == m_GemItemsList)
        {
            Debuger.Log(LOGID.Old, "GemItemsList is null!");
            m_GemItemsList = UILib.Export.WidgetFactory.CreateWidget<IXUIList>();
        }

		m_ChestItemsList = GetUIObject("ChestItemsList") as IXUIList;
        if(null == m_ChestItemsList)
        {
            Debuger.Log(LOGID.Old, "ChestItemsList is null!");
            m_ChestItemsList = UILib.Export.WidgetFactory.CreateWidget<IXUIList>();
        }

		// The alert is nested inside Tags/CoinsTag, so moving or renaming that tab in the prefab
		// also breaks this lookup.
		m_ShopTagAlert = GetUIObject("Tags/CoinsTag/Alert") as IXUISprite;
        if(null == m_ShopTagAlert)
        {
            Debuger.Log(LOGID.Old, "Tags/CoinsTag/Alert is null!");
            m_ShopTagAlert = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }

	}
}
