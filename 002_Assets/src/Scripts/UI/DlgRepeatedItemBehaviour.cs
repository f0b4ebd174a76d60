using Client.UI.UICommon;
using UILib.Export;

public class DlgRepeatedItemBehaviour : DlgBehaviourBase
{
	public IXUISprite m_ItemIconImage;
	public IXUILabel m_ItemNameLabel;
	public IXUIButton m_BtnOK;

	public override void Init()
	{
		base.Init();

		m_ItemIconImage = GetUIObject("Body/ItemIconImage") as IXUISprite;
		if (null == m_ItemIconImage)
		{
		    Debuger.Log(LOGID.Old, "Body/ItemIconImage is null!");
			m_ItemIconImage = WidgetFactory.CreateWidget<IXUISprite>();
		}

		m_ItemNameLabel = GetUIObject("Body/ItemNameLabel") as IXUILabel;
		if (null == m_ItemNameLabel)
		{
		    Debuger.Log(LOGID.Old, "Body/ItemNameLabel is null!");
			m_ItemNameLabel = WidgetFactory.CreateWidget<IXUILabel>();
		}

		m_BtnOK = GetUIObject("Body/BtnOK") as IXUIButton;
		if (null == m_BtnOK)
		{
		    Debuger.Log(LOGID.Old, "Body/BtnOK is null!");
			m_BtnOK = WidgetFactory.CreateWidget<IXUIButton>();
		}
	}
}
