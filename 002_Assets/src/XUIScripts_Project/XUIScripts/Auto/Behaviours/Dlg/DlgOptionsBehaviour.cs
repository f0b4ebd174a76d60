/*
 * Binds the options dialog's widgets by path during Init and stores them in public fields that
 * DlgOptions reads and drives. Each of five option rows (quality, language, sound, tap indicator,
 * replay) has a state label, a clickable button and a ban-icon sprite. DlgOptions writes
 * "on"/"off" text and colour into the label and shows the ban icon when the option is off. Every
 * lookup that finds nothing, or finds an object of the wrong widget type, is logged and replaced
 * by a newly created widget, so no field is null after Init.
 */
using Client.UI.UICommon;
using UILib.Export;
using UnityEngine;

public class DlgOptionsBehaviour : DlgBehaviourBase
{
	/// <summary>
	/// Fields are grouped per option row in label, button, ban-icon order; DlgOptions registers
	/// click handlers only on the IXUIButton fields.
	/// </summary>
	public IXUILabel m_StateButtonQuality;
	public IXUIButton m_ButtonQuality;
	public IXUISprite m_BanIconButtonQuality;
	public IXUILabel m_StateButtonLanguage;
	public IXUIButton m_ButtonLanguage;
	public IXUISprite m_BanIconButtonLanguage;
	public IXUILabel m_StateButtonSound;
	public IXUIButton m_ButtonSound;
	public IXUISprite m_BanIconButtonSound;
	public IXUILabel m_StateButtonTap;
	public IXUIButton m_ButtonTap;
	public IXUISprite m_BanIconButtonTap;
	/// <summary>
	/// Container sprite for the replay row; DlgOptions hides it in its own Init, so the replay
	/// label, button and ban icon are not visible in this dialog.
	/// </summary>
	public IXUISprite m_ReplayKit;
	public IXUILabel m_StateButtonReplay;
	public IXUIButton m_ButtonReplay;
	public IXUISprite m_BanIconButtonReplay;
	/// <summary>
	/// Container sprite for the redeem row; only ButtonRedeem gets a handler, which opens the
	/// redeem-code dialog.
	/// </summary>
	public IXUISprite m_RedeemCode;
	public IXUILabel m_RedeemLabel;
	public IXUIButton m_ButtonRedeem;
	/// <summary>
	/// DlgOptions disables this button when the dialog is opened from CP and enables it otherwise.
	/// </summary>
	public IXUIButton m_ReturnButton;

	public override void Init()
	{
		// The base initialisation runs before any GetUIObject lookup below.
		base.Init();

		// Quality and language rows live under Options/TopButtomContainer, the other rows under
		// Options/BottomButtonContainer; the strings must match the prefab's node names exactly,
		// spelling included.
		m_StateButtonQuality = GetUIObject("Options/TopButtomContainer/Quality/StateButtonQuality") as IXUILabel;
		if (null == m_StateButtonQuality)
		{
		    Debuger.Log(LOGID.Old, "Options/TopButtomContainer/Quality/StateButtonQuality is null!");
			// The `as` cast returns null for a missing object and for a type mismatch alike, so
			// either case logs and assigns a created widget to keep the field usable.
			m_StateButtonQuality = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_ButtonQuality = GetUIObject("Options/TopButtomContainer/Quality/ButtonQuality") as IXUIButton;
		if (null == m_ButtonQuality)
		{
		    Debuger.Log(LOGID.Old, "Options/TopButtomContainer/Quality/ButtonQuality is null!");
			m_ButtonQuality = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_BanIconButtonQuality = GetUIObject("Options/TopButtomContainer/Quality/BanIconButtonQuality") as IXUISprite;
		if (null == m_BanIconButtonQuality)
		{
		    Debuger.Log(LOGID.Old, "Options/TopButtomContainer/Quality/BanIconButtonQuality is null!");
			m_BanIconButtonQuality = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_StateButtonLanguage = GetUIObject("Options/TopButtomContainer/Language/StateButtonLanguage") as IXUILabel;
		if (null == m_StateButtonLanguage)
		{
		    Debuger.Log(LOGID.Old, "Options/TopButtomContainer/Language/StateButtonLanguage is null!");
			m_StateButtonLanguage = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_ButtonLanguage = GetUIObject("Options/TopButtomContainer/Language/ButtonLanguage") as IXUIButton;
		if (null == m_ButtonLanguage)
		{
		    Debuger.Log(LOGID.Old, "Options/TopButtomContainer/Language/ButtonLanguage is null!");
			m_ButtonLanguage = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_BanIconButtonLanguage = GetUIObject("Options/TopButtomContainer/Language/BanIconButtonLanguage") as IXUISprite;
		if (null == m_BanIconButtonLanguage)
		{
		    Debuger.Log(LOGID.Old, "Options/TopButtomContainer/Language/BanIconButtonLanguage is null!");
			m_BanIconButtonLanguage = WidgetFactory.CreateWidget<IXUISprite>();
		}

		// The sound row's node is named MusicSound, so the field name and path segment differ.
		m_StateButtonSound = GetUIObject("Options/BottomButtonContainer/MusicSound/StateButtonSound") as IXUILabel;
		if (null == m_StateButtonSound)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/MusicSound/StateButtonSound is null!");
			m_StateButtonSound = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_ButtonSound = GetUIObject("Options/BottomButtonContainer/MusicSound/ButtonSound") as IXUIButton;
		if (null == m_ButtonSound)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/MusicSound/ButtonSound is null!");
			m_ButtonSound = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_BanIconButtonSound = GetUIObject("Options/BottomButtonContainer/MusicSound/BanIconButtonSound") as IXUISprite;
		if (null == m_BanIconButtonSound)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/MusicSound/BanIconButtonSound is null!");
			m_BanIconButtonSound = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_StateButtonTap = GetUIObject("Options/BottomButtonContainer/TapIndicator/StateButtonTap") as IXUILabel;
		if (null == m_StateButtonTap)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/TapIndicator/StateButtonTap is null!");
			m_StateButtonTap = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_ButtonTap = GetUIObject("Options/BottomButtonContainer/TapIndicator/ButtonTap") as IXUIButton;
		if (null == m_ButtonTap)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/TapIndicator/ButtonTap is null!");
			m_ButtonTap = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_BanIconButtonTap = GetUIObject("Options/BottomButtonContainer/TapIndicator/BanIconButtonTap") as IXUISprite;
		if (null == m_BanIconButtonTap)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/TapIndicator/BanIconButtonTap is null!");
			m_BanIconButtonTap = WidgetFactory.CreateWidget<IXUISprite>();
		}

		// Each replay child below is fetched by its own full path, not through this container
		// field, so a fallback widget assigned here does not affect those lookups.
		m_ReplayKit = GetUIObject("Options/BottomButtonContainer/ReplayKit") as IXUISprite;
		if (null == m_ReplayKit)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/ReplayKit is null!");
			m_ReplayKit = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_StateButtonReplay = GetUIObject("Options/BottomButtonContainer/ReplayKit/StateButtonReplay") as IXUILabel;
		if (null == m_StateButtonReplay)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/ReplayKit/StateButtonReplay is null!");
			m_StateButtonReplay = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_ButtonReplay = GetUIObject("Options/BottomButtonContainer/ReplayKit/ButtonReplay") as IXUIButton;
		if (null == m_ButtonReplay)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/ReplayKit/ButtonReplay is null!");
			m_ButtonReplay = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_BanIconButtonReplay = GetUIObject("Options/BottomButtonContainer/ReplayKit/BanIconButtonReplay") as IXUISprite;
		if (null == m_BanIconButtonReplay)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/ReplayKit/BanIconButtonReplay is null!");
			m_BanIconButtonReplay = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_RedeemCode = GetUIObject("Options/BottomButtonContainer/RedeemCode") as IXUISprite;
		if (null == m_RedeemCode)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/RedeemCode is null!");
			m_RedeemCode = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_RedeemLabel = GetUIObject("Options/BottomButtonContainer/RedeemCode/RedeemLabel") as IXUILabel;
		if (null == m_RedeemLabel)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/RedeemCode/RedeemLabel is null!");
			m_RedeemLabel = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_ButtonRedeem = GetUIObject("Options/BottomButtonContainer/RedeemCode/ButtonRedeem") as IXUIButton;
		if (null == m_ButtonRedeem)
		{
		    Debuger.Log(LOGID.Old, "Options/BottomButtonContainer/RedeemCode/ButtonRedeem is null!");
			m_ButtonRedeem = WidgetFactory.CreateWidget<IXUIButton>();
		}

		// The return button sits under BottomLeft, outside the Options root used by every other
		// path.
		m_ReturnButton = GetUIObject("BottomLeft/ReturnButton") as IXUIButton;
		if (null == m_ReturnButton)
		{
		    Debuger.Log(LOGID.Old, "BottomLeft/ReturnButton is null!");
			m_ReturnButton = WidgetFactory.CreateWidget<IXUIButton>();
		}
	}
}
