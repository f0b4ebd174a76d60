/*
 * Binds the widgets of a secret gift dialog built from three groups. Body holds a show-ad button
 * and a close button, and GiftBody holds the rewards list. GetGift holds a message label, one
 * rewarded item with icon and count, and an OK button. Each path lookup is cast to its widget
 * interface, and a missing or mistyped object is logged and replaced by a blank factory widget, so
 * no field is null after Init.
 */
using UnityEngine;
using Client.UI.UICommon;

public class DlgSecretGiftBehaviour : DlgBehaviourBase
{
    public IXUISprite m_Body;
    public IXUIButton m_BtnShowAD;
    public IXUIButton m_BtnClose;
    public IXUISprite m_GiftBody;
    /// <summary>
    /// List widget under GiftBody that holds the reward entries.
    /// </summary>
    public IXUIList m_ListRewards;
    public IXUISprite m_GetGift;
    public IXUILabel m_LabelContent;
    /// <summary>
    /// Container of the single rewarded item; RewardedItemIcon and LabelItemCount are its children.
    /// </summary>
    public IXUISprite m_rewardedItem;
    public IXUISprite m_RewardedItemIcon;
    public IXUILabel m_LabelItemCount;
    public IXUIButton m_BtnOK;
    public override void Init()
    {
        base.Init();
        m_Body = GetUIObject("Body") as IXUISprite;
        if(m_Body==null)
        {
            Debuger.Log(LOGID.Old, "Body is null!");
            m_Body = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
            }
        m_BtnShowAD = GetUIObject("Body/BtnShowAD") as IXUIButton;
        if(m_BtnShowAD==null)
        {
            Debuger.Log(LOGID.Old, "Body/BtnShowAD is null!");
            m_BtnShowAD = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
            }
        m_BtnClose = GetUIObject("Body/BtnClose") as IXUIButton;
        if(m_BtnClose==null)
        {
            Debuger.Log(LOGID.Old, "Body/BtnClose is null!");
            m_BtnClose = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
            }
        // GiftBody and GetGift are looked up as top-level paths, siblings of Body rather than
        // children of it.
        m_GiftBody = GetUIObject("GiftBody") as IXUISprite;
        if(m_GiftBody==null)
        {
            Debuger.Log(LOGID.Old, "GiftBody is null!");
            m_GiftBody = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
            }
        m_ListRewards = GetUIObject("GiftBody/ListRewards") as IXUIList;
        if(m_ListRewards==null)
        {
            Debuger.Log(LOGID.Old, "GiftBody/ListRewards is null!");
            m_ListRewards = UILib.Export.WidgetFactory.CreateWidget<IXUIList>();
            }
        m_GetGift = GetUIObject("GetGift") as IXUISprite;
        if(m_GetGift==null)
        {
            Debuger.Log(LOGID.Old, "GetGift is null!");
            m_GetGift = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
            }
        m_LabelContent = GetUIObject("GetGift/LabelContent") as IXUILabel;
        if(m_LabelContent==null)
        {
            Debuger.Log(LOGID.Old, "GetGift/LabelContent is null!");
            m_LabelContent = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
            }
        m_rewardedItem = GetUIObject("GetGift/rewardedItem") as IXUISprite;
        if(m_rewardedItem==null)
        {
            Debuger.Log(LOGID.Old, "GetGift/rewardedItem is null!");
            m_rewardedItem = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
            }
        m_RewardedItemIcon = GetUIObject("GetGift/rewardedItem/RewardedItemIcon") as IXUISprite;
        if(m_RewardedItemIcon==null)
        {
            Debuger.Log(LOGID.Old, "GetGift/rewardedItem/RewardedItemIcon is null!");
            m_RewardedItemIcon = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
            }
        m_LabelItemCount = GetUIObject("GetGift/rewardedItem/LabelItemCount") as IXUILabel;
        if(m_LabelItemCount==null)
        {
            Debuger.Log(LOGID.Old, "GetGift/rewardedItem/LabelItemCount is null!");
            m_LabelItemCount = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
            }
        m_BtnOK = GetUIObject("GetGift/BtnOK") as IXUIButton;
        if(m_BtnOK==null)
        {
            Debuger.Log(LOGID.Old, "GetGift/BtnOK is null!");
            m_BtnOK = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
            }
    }
}
