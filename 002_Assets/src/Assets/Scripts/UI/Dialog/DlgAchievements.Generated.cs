/*
 * Binds the achievements dialog's return button by its path in the UI hierarchy during Init.
 */
using Client.GameMain;
using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//DlgAchievements
public class DlgAchievementsBehaviour : DlgBehaviourBase
{
    public IXUIButton m_ReturnButton;
    public override void Init()
    {
        base.Init();

        m_ReturnButton = GetUIObject("UIFrame/ReturnButton") as IXUIButton;
        // If the path is not found, it logs the path and substitutes a widget from WidgetFactory.
        if (null == m_ReturnButton)
        {
            Debuger.Log(LOGID.Old, "UIFrame/ReturnButton is null!");
            m_ReturnButton = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
