/*
 * Binds the revive dialog's widgets by their paths in the prefab hierarchy, so DlgRevive can use
 * them through these public fields. Init runs base.Init first and then looks up each path with
 * GetUIObject. When a lookup fails or the object is not of the expected interface type, the `as`
 * cast gives null; the path is logged and a widget from WidgetFactory.CreateWidget is stored
 * instead. The coin icon, gem icon and money tip sit under the revive button, whose caption
 * DlgRevive sets to the price.
 */
using UnityEngine;
using UnityEngine.UI;
using UILib.Export;
using Client.UI.UICommon;

public class DlgReviveBehaviour : DlgBehaviourBase
{
  /// <summary>
  /// Background image bound as a button; DlgRevive registers a tap handler on it that shortens the
  /// countdown.
  /// </summary>
  public IXUIButton m_SpriteBG;
  public IXUILabel m_LabelTip;
  public IXUILabel m_LabelContinueTip;
  public IXUIButton m_BtnRevive;
  public IXUISprite m_CoinIcon;
  public IXUISprite m_GemIcon;
  public IXUILabel m_moneyTip;
  public IXUILabel m_LabelChanceTitle;
  public IXUILabel m_LabelChance;
  public IXUILabel m_LabelCountDown;
  public override void Init()
  {
    base.Init();
    this.m_SpriteBG = this.GetUIObject("SpriteBG") as IXUIButton;
    if (null == this.m_SpriteBG)
    {
      Debuger.Log(LOGID.Old, "SpriteBG is null!");
      this.m_SpriteBG = WidgetFactory.CreateWidget<IXUIButton>();
    }
    this.m_LabelTip = this.GetUIObject("Center/SpriteTip/LabelTip") as IXUILabel;
    if (null == this.m_LabelTip)
    {
      Debuger.Log(LOGID.Old, "Center/SpriteTip/LabelTip is null!");
      this.m_LabelTip = WidgetFactory.CreateWidget<IXUILabel>();
    }
    this.m_LabelContinueTip = this.GetUIObject("Center/LabelContinueTip") as IXUILabel;
    if (null == this.m_LabelContinueTip)
    {
      Debuger.Log(LOGID.Old, "Center/LabelContinueTip is null!");
      this.m_LabelContinueTip = WidgetFactory.CreateWidget<IXUILabel>();
    }
    this.m_BtnRevive = this.GetUIObject("Center/BtnRevive") as IXUIButton;
    if (null == this.m_BtnRevive)
    {
      Debuger.Log(LOGID.Old, "Center/BtnRevive is null!");
      this.m_BtnRevive = WidgetFactory.CreateWidget<IXUIButton>();
    }
    this.m_CoinIcon = this.GetUIObject("Center/BtnRevive/CoinIcon") as IXUISprite;
    if (null == this.m_CoinIcon)
    {
      Debuger.Log(LOGID.Old, "Center/BtnRevive/CoinIcon is null!");
      this.m_CoinIcon = WidgetFactory.CreateWidget<IXUISprite>();
    }
    this.m_GemIcon = this.GetUIObject("Center/BtnRevive/GemIcon") as IXUISprite;
    if (null == this.m_GemIcon)
    {
      Debuger.Log(LOGID.Old, "Center/BtnRevive/GemIcon is null!");
      this.m_GemIcon = WidgetFactory.CreateWidget<IXUISprite>();
    }
    this.m_moneyTip = this.GetUIObject("Center/BtnRevive/moneyTip") as IXUILabel;
    if (null == this.m_moneyTip)
    {
      Debuger.Log(LOGID.Old, "Center/BtnRevive/moneyTip is null!");
      this.m_moneyTip = WidgetFactory.CreateWidget<IXUILabel>();
    }
    this.m_LabelChanceTitle = this.GetUIObject("Center/LabelChanceTitle") as IXUILabel;
    if (null == this.m_LabelChanceTitle)
    {
      Debuger.Log(LOGID.Old, "Center/LabelChanceTitle is null!");
      this.m_LabelChanceTitle = WidgetFactory.CreateWidget<IXUILabel>();
    }
    this.m_LabelChance = this.GetUIObject("Center/LabelChance") as IXUILabel;
    if (null == this.m_LabelChance)
    {
      Debuger.Log(LOGID.Old, "Center/LabelChance is null!");
      this.m_LabelChance = WidgetFactory.CreateWidget<IXUILabel>();
    }
    // Label that GameManager.RefreshCount writes the remaining time into on each of DlgRevive's
    // FixedUpdate calls.
    this.m_LabelCountDown = this.GetUIObject("Center/CountDown/LabelCountDown") as IXUILabel;
    if (null == this.m_LabelCountDown)
    {
      Debuger.Log(LOGID.Old, "Center/CountDown/LabelCountDown is null!");
      this.m_LabelCountDown = WidgetFactory.CreateWidget<IXUILabel>();
    }
  }
}
