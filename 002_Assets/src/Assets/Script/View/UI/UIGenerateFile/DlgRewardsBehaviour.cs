/*
 * Binds the reward popup's widgets by path for DlgRewards. Init calls base.Init, then looks up
 * each path with GetUIObject; any lookup that fails or has the wrong type is logged and replaced
 * with a widget from WidgetFactory.CreateWidget.
 */
using UnityEngine;
using UnityEngine.UI;
using UILib.Export;
using Client.UI.UICommon;

//RewardUI 购买奖励UI
public class DlgRewardsBehaviour : DlgBehaviourBase
{
  public IXUILabel m_LabelTitle;
  public IXUILabel m_LabelItem;
  public IXUILabel m_LabelDes;
  public IXUIButton m_BtnOK;
  /// <summary>
  /// DlgRewards fills this scroll view's existing items in order and calls AddListItem when rewards
  /// outnumber them.
  /// </summary>
  public IXUIScrollView m_ListRewards;
  public override void Init()
  {
    base.Init();
    this.m_LabelTitle = this.GetUIObject("Title/SpriteText/LabelTitle") as IXUILabel;
    if (null == this.m_LabelTitle)
    {
      Debuger.Log(LOGID.Old, "Title/SpriteText/LabelTitle is null!");
      this.m_LabelTitle = WidgetFactory.CreateWidget<IXUILabel>();
    }
    this.m_LabelItem = this.GetUIObject("Jingpin/ItemName") as IXUILabel;
    if (null == this.m_LabelItem)
    {
      Debuger.Log(LOGID.Old, "Jingpin/ItemName is null!");
      this.m_LabelItem = WidgetFactory.CreateWidget<IXUILabel>();
    }
    this.m_LabelDes = this.GetUIObject("Jingpin/ItemDes") as IXUILabel;
    if (null == this.m_LabelDes)
    {
      Debuger.Log(LOGID.Old, "Jingpin/ItemDes is null!");
      this.m_LabelDes = WidgetFactory.CreateWidget<IXUILabel>();
    }
    this.m_BtnOK = this.GetUIObject("Bottom/Button") as IXUIButton;
    if (null == this.m_BtnOK)
    {
      Debuger.Log(LOGID.Old, "Bottom/Button is null!");
      this.m_BtnOK = WidgetFactory.CreateWidget<IXUIButton>();
    }
    this.m_ListRewards = this.GetUIObject("Content/Scroll View") as IXUIScrollView;
    if (null == this.m_ListRewards)
    {
      Debuger.Log(LOGID.Old, "Content/Scroll View is null!");
      this.m_ListRewards = WidgetFactory.CreateWidget<IXUIScrollView>();
    }
  }
}
