/*
 * Binds the gift-bag dialog's widgets by path during Init. Any lookup that fails is logged and
 * replaced by a widget from WidgetFactory, so DlgGiftBag can call these members without null
 * checks. Button, label and sprite types must match what is at each path; a mismatch fails the
 * cast and falls back in the same way.
 */
using UnityEngine;
using Client.UI.UICommon;
using UnityEngine.UI;
using ALLETOR.GuiManager;
using UILib.Export;

public class DlgGiftBagBehaviour : DlgBehaviourBase
{
	public IXUIButton m_CloseButton;
	public IXUIButton m_PayButton;
	public IXUILabel m_TitleLabel;
    public IXUISprite m_newPlayer;
    public IXUISprite m_first;
    public IXUISprite m_firstCharge;
    public IXUILabel m_contentLabel;

	public override void Init()
	{
		base.Init();
		m_CloseButton = GetUIObject("Body/UIFrame/CloseButton") as IXUIButton;
		if(null == m_CloseButton)
		{
			Debuger.Log(LOGID.Old,"Body/UIFrame/CloseButton is null!");
			m_CloseButton = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_PayButton = GetUIObject("Body/PurchaseButton") as IXUIButton;
		if(null == m_PayButton)
		{
			Debuger.Log(LOGID.Old,"Body/PayButton is null!");
			m_PayButton = WidgetFactory.CreateWidget<IXUIButton>();
		}

		m_TitleLabel = GetUIObject("Body/UIFrame/Title/TitleText") as IXUILabel;
		if(null == m_TitleLabel)
		{
			Debuger.Log(LOGID.Old,"Body/UIFrame/Title/TitleText is null!");
			m_TitleLabel = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_newPlayer = GetUIObject("Body/UIFrame/newPlayerContent") as IXUISprite;
		if(null == m_newPlayer)
		{
			Debuger.Log(LOGID.Old,"Body/UIFrame/newPlayerContent is null!");
			m_newPlayer = WidgetFactory.CreateWidget<IXUISprite>();
		}

        m_firstCharge = GetUIObject("Body/UIFrame/firstChargeContent") as IXUISprite;
        if(null == m_firstCharge)
        {
            Debuger.Log(LOGID.Old,"Body/UIFrame/firstChargeContent is null!");
            m_firstCharge = WidgetFactory.CreateWidget<IXUISprite>();
        }

		// The image inside the purchase button. DlgGiftBag.OnShow swaps its sprite according to
		// the gift type and the first-charge state.
		m_first = GetUIObject("Body/PurchaseButton/Image") as IXUISprite;
		if(null == m_first)
		{
			Debuger.Log(LOGID.Old,"Body/PurchaseButton/Image!");
			m_first = WidgetFactory.CreateWidget<IXUISprite>();
		}

        m_contentLabel = GetUIObject("Body/UIFrame/BGLowHarf/Text") as IXUILabel;
        if(null == m_contentLabel)
        {
            Debuger.Log(LOGID.Old,"Body/UIFrame/BGLowHarf/Text is null!");
            m_contentLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
	}

}
