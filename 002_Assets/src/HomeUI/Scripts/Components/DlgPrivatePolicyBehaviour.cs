/*
 * Binds the privacy-policy dialog's widgets in Init by looking each one up under its hierarchy
 * path. When a path gives nothing of the expected widget type, the miss is logged and a widget
 * from WidgetFactory.CreateWidget is assigned instead. DlgPrivatePolicy reads m_ToggleKnowIt,
 * m_BtnNext and m_image through these fields.
 */
using Client.UI.UICommon;

public class DlgPrivatePolicyBehaviour : DlgBehaviourBase
{
    public IXUILabel m_LabelTitle;
    public IXUIList m_ListRank;
    public IXUICheckBox m_ToggleKnowIt;
    public IXUIButton m_BtnNext;
    public IXUISprite m_image;

    public override void Init()
    {
        base.Init();

        this.m_LabelTitle = GetUIObject("Top/LabelTitle") as IXUILabel;
        if (null == this.m_LabelTitle)
        {
            Debuger.Log(LOGID.Old, "Top/LabelTitle is null!");
            this.m_LabelTitle = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }

        this.m_ListRank = GetUIObject("Center/ListRank") as IXUIList;
        if (null == this.m_ListRank)
        {
            Debuger.Log(LOGID.Old, "Center/ListRank is null!");
            this.m_ListRank = UILib.Export.WidgetFactory.CreateWidget<IXUIList>();
        }

        this.m_ToggleKnowIt = GetUIObject("Center/ToggleKnowIt") as IXUICheckBox;
        if (null == this.m_ToggleKnowIt)
        {
            Debuger.Log(LOGID.Old, "Center/ToggleKnowIt is null!");
            this.m_ToggleKnowIt = UILib.Export.WidgetFactory.CreateWidget<IXUICheckBox>();
        }
        this.m_BtnNext = GetUIObject("Bottom/BtnNext") as IXUIButton;
        if (null == this.m_BtnNext)
        {
            Debuger.Log(LOGID.Old, "Bottom/BtnNext is null!");
            this.m_BtnNext = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The image is a child of the Next button; DlgPrivatePolicy greys it together with the
        // button.
        this.m_image = GetUIObject("Bottom/BtnNext/image") as IXUISprite;
        if (null == this.m_image)
        {
            Debuger.Log(LOGID.Old, "Bottom/BtnNext/image is null!");
            this.m_image = UILib.Export.WidgetFactory.CreateWidget<IXUISprite>();
        }

    }
}
