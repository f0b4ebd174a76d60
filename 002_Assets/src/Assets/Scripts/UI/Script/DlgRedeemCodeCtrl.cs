/*
 * Runs a text-entry dialog in one of two modes, chosen by whether a callback has been set through
 * SetOnBtnOKClick. With no callback, Commit sends the typed text to the server as a redeem code,
 * and SetVisible shows the banner ad while the dialog is open and closes it when hidden. With a
 * callback set, the dialog takes a room number: the text must parse as an int, and it is then
 * handed to the callback with no banner shown. SetState only changes the input field's content
 * type and length limit, so callers pair it with the callback to match the mode.
 */
using System;
using UILib;
using Client.GameMain;
using Client.UI.UICommon;
using Client.UI;
using MH;
using Game;
using Assets.Plugins.JSDataSDK;

namespace Client.UI
{
    /// <summary>
    /// 兑换兑换码(自己生成的兑换码)
    /// </summary>
    public class DlgRedeemCode : DlgBase<DlgRedeemCode, DlgRedeemCodeBehaviour>
    {
        /// <summary>
        /// Room-number callback. While it is non-null it switches both Commit and SetVisible into
        /// room-number mode; passing null to SetOnBtnOKClick returns the dialog to redeem mode.
        /// </summary>
        private Action<string> onOKClick;
        public DlgRedeemCode():base() { }

        public override string fileName { get { return "DlgRedeemCode"; } }

        public override void Init()
        {

        }

        public override void Reset()
        {

        }

        public override void SetVisible(bool bIsVisible)
        {
            base.SetVisible(bIsVisible);
            // In room-number mode the banner is neither opened nor closed, so the base visibility
            // change is the only effect.
            if(onOKClick != null)
            {
                return;
            }
            if (bIsVisible)
            {
                Debuger.Log(LOGID.GG, "Banner广告---open---- 输入兑换码的时候，下方展示Banner");
                JSData.inst.onSetupShowBannerAd();
            }
            else
            {
                Debuger.Log(LOGID.GG, "Banner广告---close---- 输入兑换码的时候，下方展示Banner");
                JSData.inst.onSetupCloseBannerAd();
            }
        }

        public override void RegisterEvent()
        {
            // Closing hides the dialog and clears the text, so a half-typed code does not show up
            // the next time the dialog opens.
            uiBehaviour.m_BtnOK.RegisterClickEventHandler(Commit);
            uiBehaviour.m_BtnClose.RegisterClickEventHandler
                ((sender) =>
                {
                    DlgRedeemCode.singleton.SetVisible(false);
                    uiBehaviour.m_InputField.SetText(string.Empty);
                    return true;
                });
        }

        /// <summary>
        /// Sets only the input's content type and character limit: a room number allows up to 6
        /// digits and a redeem code up to 20 characters of any kind.
        /// </summary>
        public void SetState(bool isJoinRoom)
        {
            if (isJoinRoom)
            {
                uiBehaviour.m_InputField.CachedGameObject.GetComponent<UnityEngine.UI.InputField>().contentType = UnityEngine.UI.InputField.ContentType.IntegerNumber;
                uiBehaviour.m_InputField.CachedGameObject.GetComponent<UnityEngine.UI.InputField>().characterLimit = 6;
            }
            else
            {
                uiBehaviour.m_InputField.CachedGameObject.GetComponent<UnityEngine.UI.InputField>().contentType = UnityEngine.UI.InputField.ContentType.Standard;
                uiBehaviour.m_InputField.CachedGameObject.GetComponent<UnityEngine.UI.InputField>().characterLimit = 20;
            }
        }
        //消息窗口标题
        public void SetTitle(string title)
        {
            uiBehaviour.m_LabelTitle.SetText(title);
        }

        //ok窗口输入框的提示内容
        public void SetContent(string content)
        {
            uiBehaviour.m_LabelDesc.SetText(content);
        }
        
        public void SetOnBtnOKClick(Action<string> action)
        {
            onOKClick = action;
        }


        /// <summary>
        /// 提交兑换码
        /// </summary>
        bool Commit(IXUIObject iXUIButton)
        {

            Debuger.Log(LOGID.Old, "======input field======" + uiBehaviour.m_InputField.GetText());
            // Room-number mode. int.TryParse is only a check: the raw text goes to the callback,
            // and its parsed value is unused. Under default parsing "042" and "-12" pass, while ""
            // and "12a" fail.
            if (onOKClick != null)
            {
                int result = 0;
                if (int.TryParse(uiBehaviour.m_InputField.GetText(), out result))
                {
                    onOKClick(uiBehaviour.m_InputField.GetText());
                    DlgRedeemCode.singleton.SetVisible(false);
                }
                else
                {
                    NotifyController.Instance.NotifyOKDlg("加入失败", "请输入房间号", null, "Normal");
                }
                // The input is cleared whether or not parsing succeeded, so a rejected room number
                // has to be typed again.
                uiBehaviour.m_InputField.SetText(string.Empty);
                AudioManager.singleton.PlayNetural();
                return true;
            }
            else
            {
                // Redeem mode checks only for empty text and leaves any further validation to the
                // server request.
                if (uiBehaviour.m_InputField.GetText() != string.Empty)
                {
                    GameNetManager.singleton.SendGetRedeemList(uiBehaviour.m_InputField.GetText());
                    DlgRedeemCode.singleton.SetVisible(false);
                    uiBehaviour.m_InputField.SetText(string.Empty);
                    AudioManager.singleton.PlayNetural();
                }
                else
                {
                    // On empty input the dialog stays open, and a different sound plays than on a
                    // successful submit.
                    AudioManager.singleton.PlayPositive();
                    NotifyController.Instance.NotifyOKDlg("兑换失败", "请输入兑换码", null, "Normal");
                }
                return true;
            }
        }
    }
}
