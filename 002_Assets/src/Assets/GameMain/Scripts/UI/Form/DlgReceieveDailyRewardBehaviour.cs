/*
 * Binds the reward icon sprite and the confirm button of the reward popup by path after base.Init.
 * A lookup that is missing or is not the expected interface is logged and replaced with a
 * WidgetFactory widget instead of being left null.
 */
using Client.UI;
using Client.UI.UICommon;
using UILib.Export;

public class DlgReceieveDailyRewardBehaviour : DlgBehaviourBase
{
	public IXUISprite m_RewardIconImage;
	public IXUIButton m_ConfirmButton;
	
    public override void Init()
    {
        base.Init();
        
        { 
            m_RewardIconImage = GetUIObject("Reward/RewardIconImage") as IXUISprite;
            if (null == m_RewardIconImage)
            {
                Debuger.Log(LOGID.Old, "Reward/RewardIconImage is null!");
                m_RewardIconImage = WidgetFactory.CreateWidget<IXUISprite>();
            }
        }
        
        { 
            m_ConfirmButton = GetUIObject("ConfirmButton") as IXUIButton;
            if (null == m_ConfirmButton)
            {
                Debuger.Log(LOGID.Old, "ConfirmButton is null!");
                m_ConfirmButton = WidgetFactory.CreateWidget<IXUIButton>();
            }
        }
    }
}
