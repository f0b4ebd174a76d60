/*
 * Binds the emergency purchase popup's widgets by hierarchy path in Init. Each GetUIObject result
 * is cast to the expected interface, so a missing object and one of the wrong type both come out
 * null. In that case the path is logged and a blank widget from WidgetFactory takes its place.
 * DlgMoneyEmergency can therefore call SetText, SetVisible or RegisterClickEventHandler on every
 * field without null checks.
 */
using UnityEngine;
using Client.UI.UICommon;

public class DlgMoneyEmergencyBehaviour : DlgBehaviourBase
{
    public IXUISprite m_Body;
    public IXUILabel m_TitleText;
    public IXUIButton m_CloseButton;
    public IXUILabel m_LackTipText;
    public IXUILabel m_TipText;
    public IXUIButton m_PurchaseButton;
    /// <summary>
    /// Price line inside the purchase button: a gem cost for coin offers, a store price for gem
    /// offers.
    /// </summary>
    public IXUILabel m_SecondMoneyCountText;
    public IXUIPrefab m_SecondMoney;
    /// <summary>
    /// Icon and amount of the currency being offered.
    /// </summary>
    public IXUISprite m_MoneyIconImage;
    public IXUILabel m_MoneyCountText;
    /// <summary>
    /// Gem icon that DlgMoneyEmergency shows only for coin offers.
    /// </summary>
    public IXUISprite m_SecondaryMoneyIconImage;
    /// <summary>
    /// DlgMoneyEmergency hides this in both coin and gem modes.
    /// </summary>
    public IXUIPrefab m_SecondaryMoneySymbol;
    public override void Init()
    {
        base.Init();
        m_Body = GetUIObject("Body") as IXUISprite;
        if(m_Body==null)
        {
            Debuger.Log(LOGID.Old, "Body is null!");
            m_Body = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
            }
        m_TitleText = GetUIObject("Body/TitleText") as IXUILabel;
        if(m_TitleText==null)
        {
            Debuger.Log(LOGID.Old, "Body/TitleText is null!");
            m_TitleText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
            }
        m_CloseButton = GetUIObject("Body/CloseButton") as IXUIButton;
        if(m_CloseButton==null)
        {
            Debuger.Log(LOGID.Old, "Body/CloseButton is null!");
            m_CloseButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
            }
        m_LackTipText = GetUIObject("Body/LackTipText") as IXUILabel;
        if(m_LackTipText==null)
        {
            Debuger.Log(LOGID.Old, "Body/LackTipText is null!");
            m_LackTipText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
            }
        m_TipText = GetUIObject("Body/TipText") as IXUILabel;
        if(m_TipText==null)
        {
            Debuger.Log(LOGID.Old, "Body/TipText is null!");
            m_TipText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
            }
        m_PurchaseButton = GetUIObject("Body/PurchaseButton") as IXUIButton;
        if(m_PurchaseButton==null)
        {
            Debuger.Log(LOGID.Old, "Body/PurchaseButton is null!");
            m_PurchaseButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
            }
        // Paths follow the prefab nesting, so this label is found three levels under Body.
        m_SecondMoneyCountText = GetUIObject("Body/PurchaseButton/SecondMoney/SecondMoneyCountText") as IXUILabel;
        if(m_SecondMoneyCountText==null)
        {
            Debuger.Log(LOGID.Old, "Body/PurchaseButton/SecondMoney/SecondMoneyCountText is null!");
            m_SecondMoneyCountText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
            }
        m_SecondMoney = GetUIObject("Body/PurchaseButton/SecondMoney") as IXUIPrefab;
        if(m_SecondMoney==null)
        {
            Debuger.Log(LOGID.Old, "Body/PurchaseButton/SecondMoney is null!");
            m_SecondMoney = UILib.Export.WidgetFactory.CreateWidget<IXUIPrefab>();
            }
        m_MoneyIconImage = GetUIObject("Body/MoneyIconImage") as IXUISprite;
        if(m_MoneyIconImage==null)
        {
            Debuger.Log(LOGID.Old, "Body/MoneyIconImage is null!");
            m_MoneyIconImage = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
            }
        m_MoneyCountText = GetUIObject("Body/MoneyIconImage/MoneyCountText") as IXUILabel;
        if(m_MoneyCountText==null)
        {
            Debuger.Log(LOGID.Old, "Body/MoneyIconImage/MoneyCountText is null!");
            m_MoneyCountText = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
            }
        m_SecondaryMoneyIconImage = GetUIObject("Body/SecondaryMoneyIconImage") as IXUISprite;
        if(m_SecondaryMoneyIconImage==null)
        {
            Debuger.Log(LOGID.Old, "Body/SecondaryMoneyIconImage is null!");
            m_SecondaryMoneyIconImage = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
            }
        m_SecondaryMoneySymbol = GetUIObject("Body/SecondaryMoneyIconImage/SecondaryMoneySymbol") as IXUIPrefab;
        if(m_SecondaryMoneySymbol==null)
        {
            Debuger.Log(LOGID.Old, "Body/SecondaryMoneyIconImage/SecondaryMoneySymbol is null!");
            m_SecondaryMoneySymbol = UILib.Export.WidgetFactory.CreateWidget<IXUIPrefab>();
            }
    }
}
