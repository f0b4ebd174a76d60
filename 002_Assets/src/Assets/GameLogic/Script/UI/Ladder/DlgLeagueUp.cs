/*
 * Binds the league-up dialog's widgets to fields, each looked up under a fixed hierarchy path in
 * Init. A lookup can return nothing, or return an object of another widget type, since the result
 * is cast with as. In either case the path is logged and the field gets a widget created through
 * WidgetFactory instead of staying null. Code that reads these fields after Init therefore does
 * not need its own null checks.
 */
using UILib;
using UILib.Export;
using UnityEngine;

/// <summary>
/// Widget holder for the league-up dialog; the dialog class reaches these fields through
/// uiBehaviour once Init has filled them.
/// </summary>
public class DlgLeagueUpBehaviour : Client.UI.UICommon.DlgBehaviourBase
{
	public 	Client.UI.UICommon.IXUILabel 		m_LabelBadgeTitle;
	/// <summary>
	/// Container whose transform carries the Animator that the dialog drives through its ShowInfo
	/// flag.
	/// </summary>
	public 	Client.UI.UICommon.IXUISprite 		m_Center;
	public 	Client.UI.UICommon.IXUIButton 		m_BtnStop;
	public 	Client.UI.UICommon.IXUIButton 		m_BtnShare;
	/// <summary>
	/// Badge image whose transform is rotated about Y to flip between the previous and the current
	/// rank badge.
	/// </summary>
	public 	Client.UI.UICommon.IXUISprite 		m_SpriteBadge;
	/// <summary>
	/// Panel with the badge name and score labels; the dialog hides it at the start of each show.
	/// </summary>
	public 	Client.UI.UICommon.IXUISprite 		m_SpriteInfo;
	public 	Client.UI.UICommon.IXUILabel 		m_LabelBadgeName;
	public 	Client.UI.UICommon.IXUILabel   		m_LabelCurPoint;
	public 	Client.UI.UICommon.IXUISprite 		m_NextPoint;
	public 	Client.UI.UICommon.IXUILabel 		m_LabelNextPoint;
	public 	Client.UI.UICommon.IXUIButton 		m_BtnBack;

    /// <summary>
    /// Calls base.Init first and then binds the fields; the lookups may run in any order because
    /// none of them reads another field.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Paths are relative to the dialog root and must match the prefab hierarchy; a renamed
        // node falls back to a factory widget, and the log line is the only sign of it.
        m_LabelBadgeTitle = GetUIObject("Top/SpriteTitle/LabelBadgeTitle") as Client.UI.UICommon.IXUILabel;
        if (null == m_LabelBadgeTitle)
        {
            Debuger.Log(LOGID.Old, "Top/SpriteTitle/LabelBadgeTitle is null!");
            m_LabelBadgeTitle = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_Center = GetUIObject("Center") as Client.UI.UICommon.IXUISprite;
        if (null == m_Center)
        {
            Debuger.Log(LOGID.Old, "Center is null!");
            m_Center = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        m_BtnStop = GetUIObject("Center/BtnStop") as Client.UI.UICommon.IXUIButton;
        if (null == m_BtnStop)
        {
            Debuger.Log(LOGID.Old, "Center/BtnStop is null!");
            m_BtnStop = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_BtnShare = GetUIObject("Center/BtnShare") as Client.UI.UICommon.IXUIButton;
        if (null == m_BtnShare)
        {
            Debuger.Log(LOGID.Old, "Center/BtnShare is null!");
            m_BtnShare = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_SpriteBadge = GetUIObject("Center/Badge/SpriteBadge") as Client.UI.UICommon.IXUISprite;
        if (null == m_SpriteBadge)
        {
            Debuger.Log(LOGID.Old, "Center/Badge/SpriteBadge is null!");
            m_SpriteBadge = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        m_SpriteInfo = GetUIObject("Center/SpriteInfo") as Client.UI.UICommon.IXUISprite;
        if (null == m_SpriteInfo)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteInfo is null!");
            m_SpriteInfo = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        m_LabelBadgeName = GetUIObject("Center/SpriteInfo/LabelBadgeName") as Client.UI.UICommon.IXUILabel;
        if (null == m_LabelBadgeName)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteInfo/LabelBadgeName is null!");
            m_LabelBadgeName = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_LabelCurPoint = GetUIObject("Center/SpriteInfo/CurrentPoint/LabelCurPoint") as Client.UI.UICommon.IXUILabel;
        if (null == m_LabelCurPoint)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteInfo/CurrentPoint/LabelCurPoint is null!");
            m_LabelCurPoint = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_NextPoint = GetUIObject("Center/SpriteInfo/NextPoint") as Client.UI.UICommon.IXUISprite;
        if (null == m_NextPoint)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteInfo/NextPoint is null!");
            m_NextPoint = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        m_LabelNextPoint = GetUIObject("Center/SpriteInfo/NextPoint/LabelNextPoint") as Client.UI.UICommon.IXUILabel;
        if (null == m_LabelNextPoint)
        {
            Debuger.Log(LOGID.Old, "Center/SpriteInfo/NextPoint/LabelNextPoint is null!");
            m_LabelNextPoint = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_BtnBack = GetUIObject("Center/BtnBack") as Client.UI.UICommon.IXUIButton;
        if (null == m_BtnBack)
        {
            Debuger.Log(LOGID.Old, "Center/BtnBack is null!");
            m_BtnBack = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
    }

}
