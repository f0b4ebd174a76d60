/*
 * Binds the widgets of a dialog about a shortage of coins or diamonds: Init looks up ten labels,
 * buttons and sprites by their path under the dialog and stores them in public fields for other
 * code to fill and wire up. Each lookup follows one pattern. The found object is cast to the
 * expected widget interface, and when that gives null, the missing path is logged and the field
 * gets a widget made by the factory instead of staying null.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.UI.UICommon;
public class DlgMoneyEmergencyBehaviour : DlgBehaviourBase
{
    /// <summary>
    /// Numbered from 1, so a value of 0 matches neither named case.
    /// </summary>
    public enum eShowDlgType { COIN_NOT_ENOUGH = 1, DIAMOND_NOT_ENOUGH = 2 }
    /// <summary>
    /// The fields are public and start null; they hold looked-up widgets only after Init has run.
    /// </summary>
    public IXUILabel m_TitleText = null;
    public IXUIButton m_CloseButton = null;
    public IXUILabel m_LackTipText = null;
    public IXUISprite m_MoneyIconImage = null;
    public IXUILabel m_MoneyCountText = null;
    public IXUILabel m_TipText = null;
    /// <summary>
    /// The purchase button also parents the three secondary-money widgets below, whose paths all
    /// begin with its path.
    /// </summary>
    public IXUIButton m_PurchaseButton = null;
    public IXUILabel m_SecondaryMoneySymbol = null;
    public IXUISprite m_SecondaryMoneyIconImage = null;
    public IXUILabel m_SecondMoneyCountText = null;

    public override void Init()
    {
        // The base setup runs before any GetUIObject lookup in this method.
        base.Init();

        // "as" yields null both when nothing exists at the path and when the object there is not
        // an IXUILabel, and either case takes the fallback branch.
        m_TitleText = GetUIObject("Body/UIFrame/Title/TitleText") as IXUILabel;
        if (null == m_TitleText)
        {
            Debuger.Log(LOGID.Old, "Body/UIFrame/Title/TitleText is null!");
            // After this, m_TitleText is no longer null even when the layout lacks the title; the
            // same holds for each field below.
            m_TitleText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_CloseButton = GetUIObject("Body/UIFrame/CloseButton") as IXUIButton;
        if (null == m_CloseButton)
        {
            Debuger.Log(LOGID.Old, "Body/UIFrame/CloseButton is null!");
            m_CloseButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }

        m_LackTipText = GetUIObject("Body/LackTipText") as IXUILabel;
        if (null == m_LackTipText)
        {
            Debuger.Log(LOGID.Old, "Body/LackTipText is null!");
            m_LackTipText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_MoneyIconImage = GetUIObject("Body/MoneyIconImage") as IXUISprite;
        if (null == m_MoneyIconImage)
        {
            Debuger.Log(LOGID.Old, "Body/MoneyIconImage is null!");
            m_MoneyIconImage = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_MoneyCountText = GetUIObject("Body/MoneyCountText") as IXUILabel;
        if (null == m_MoneyCountText)
        {
            Debuger.Log(LOGID.Old, "Body/MoneyCountText is null!");
            m_MoneyCountText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_TipText = GetUIObject("Body/TipText") as IXUILabel;
        if (null == m_TipText)
        {
            Debuger.Log(LOGID.Old, "Body/TipText is null!");
            m_TipText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_PurchaseButton = GetUIObject("Body/PurchaseButton") as IXUIButton;
        if (null == m_PurchaseButton)
        {
            Debuger.Log(LOGID.Old, "Body/PurchaseButton is null!");
            m_PurchaseButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }

        // Resolved from inside the purchase button, so moving the button in the layout also
        // changes where these three are found.
        m_SecondaryMoneySymbol = GetUIObject("Body/PurchaseButton/SecondaryMoneySymbol") as IXUILabel;
        if (null == m_SecondaryMoneySymbol)
        {
            Debuger.Log(LOGID.Old, "Body/PurchaseButton/SecondaryMoneySymbol is null!");
            m_SecondaryMoneySymbol = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_SecondaryMoneyIconImage = GetUIObject("Body/PurchaseButton/SecondaryMoneyIconImage") as IXUISprite;
        if (null == m_SecondaryMoneyIconImage)
        {
            Debuger.Log(LOGID.Old, "Body/PurchaseButton/SecondaryMoneyIconImage is null!");
            m_SecondaryMoneyIconImage = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }

        m_SecondMoneyCountText = GetUIObject("Body/PurchaseButton/SecondMoneyCountText") as IXUILabel;
        if (null == m_SecondMoneyCountText)
        {
            Debuger.Log(LOGID.Old, "Body/PurchaseButton/SecondMoneyCountText is null!");
            m_SecondMoneyCountText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }
    }
}
