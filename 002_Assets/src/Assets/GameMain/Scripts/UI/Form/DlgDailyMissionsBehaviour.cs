/*
 * Binds the return button at Body/ReturnButton after base.Init; if the lookup is missing or is not
 * an IXUIButton, it logs this and uses a WidgetFactory button instead of null.
 */
using Client.UI;
using Client.UI.UICommon;
using UILib.Export;

public class DlgDailyMissionsBehaviour : DlgBehaviourBase
{
	public IXUIButton m_ReturnButton;
	
    public override void Init()
    {
        base.Init();
        
        { 
            m_ReturnButton = GetUIObject("Body/ReturnButton") as IXUIButton;
            if (null == m_ReturnButton)
            {
                Debuger.Log(LOGID.Old, "Body/ReturnButton is null!");
                m_ReturnButton = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
    }
}
