/*
 * Binds the avatar popup's close button at Body/CloseButton, logging the path and assigning a
 * WidgetFactory button when the lookup fails or returns another type.
 */
using Game;
using LuaInterface;
using SA.Foundation.Threading;
using SmartLocalization;
using UILib.Export;
using UnityEngine;
using UnityEngine.UI;
using Client.UI.UICommon;

public class DlgSelectAvatarBehaviour : DlgBehaviourBase
{
    public IXUIButton m_CloseButton;


    public override void Init()
    {
        base.Init();
        this.m_CloseButton = this.GetUIObject("Body/CloseButton") as IXUIButton;
        if (this.m_CloseButton == null)
        {
            Debuger.Log(LOGID.Old, "Body/CloseButton is null!");
            this.m_CloseButton = WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
