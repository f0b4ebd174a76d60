/*
 * Binds the redeem-code dialog's widgets by path under the dialog root so DlgRedeemCode can reach
 * them.
 */
using UILib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UILib.Export;
using Client.UI.UICommon;
using UILib.Layout;


public class DlgRedeemCodeBehaviour : Client.UI.UICommon.DlgBehaviourBase
{
    public IXUILabel m_LabelTitle;
    //标题
    public IXUILabel m_LabelDesc;
    //说明

    public IXUIButton m_BtnOK;
    //OK按钮

    public IXUIButton m_BtnClose;
    //关闭按钮

    public IXUIInput m_InputField;

    //Init
    public override void Init()
    {
        // Each lookup that fails is logged and replaced by a widget from WidgetFactory, so later
        // calls on these fields do not meet null even when the prefab lacks a node.
        base.Init();
        m_LabelTitle = GetUIObject("Body/SpriteTitle/LabelTitle") as IXUILabel;
        if (null == m_LabelTitle)
        {
            Debuger.Log(LOGID.Old, "Body/SpriteTitle/LabelTitle is null!");
            m_LabelTitle = WidgetFactory.CreateWidget<IXUILabel>();
        }
        // The description label is the input field's placeholder, so SetContent changes the hint
        // shown in the empty input.
        m_LabelDesc = GetUIObject("Body/Center/InputField/Placeholder") as IXUILabel;
        if (null == m_LabelDesc)
        {
            Debuger.Log(LOGID.Old, "Body/LabelDesc is null!");
            m_LabelDesc = WidgetFactory.CreateWidget<IXUILabel>();
        }
        m_BtnOK = GetUIObject("Body/BtnOK") as IXUIButton;
        if (null == m_BtnOK)
        {
            Debuger.Log(LOGID.Old, "Body/BtnOK is null!");
            m_BtnOK = WidgetFactory.CreateWidget<IXUIButton>();
        }
        m_BtnClose = GetUIObject("Body/BtnClose") as IXUIButton;
        if (null == m_BtnClose)
        {
            Debuger.Log(LOGID.Old, "Body/BtnClose is null!");
            m_BtnClose = WidgetFactory.CreateWidget<IXUIButton>();
        }
        // The same node serves as the text input. DlgRedeemCode also takes the Unity InputField
        // component from it to change the content type and limit.
        m_InputField = GetUIObject("Body/Center/InputField") as IXUIInput;
        if (null == m_InputField)
        {
            Debuger.Log(LOGID.Old, "Body/Center/InputField is null!");
            m_InputField = WidgetFactory.CreateWidget<IXUIInput>();
        }
    }
}
