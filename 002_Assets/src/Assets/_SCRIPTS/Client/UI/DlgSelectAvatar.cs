/*
 * Shows the avatar selection popup that DlgAccount opens. On show it registers CloseDlg with
 * UIInputController and calls RenvoZo.inst.checkPay with AdsIndexer.SelectAvatar. Closing blocks
 * input, plays "Close", and hides the popup after 0.5 s.
 */
using LuaInterface;
using global::UnityEngine;
using global::UnityEngine.UI;
using global::ALLETOR.GuiManager;
using global::UnityEngine.Events;
using global::Common;
using Client.UI.UICommon;
using Assets.Plugins.RenvoZoSDK;


namespace Client.UI
{
    public class DlgSelectAvatar : DlgBase<DlgSelectAvatar, DlgSelectAvatarBehaviour>
    {
        private Animator mAnimator;
        public override string fileName { get { return "DlgSelectAvatar"; } }

        public override void Init()
        {
            // transform.Find returns null for a missing Body child, so the prefab must contain it
            // or GetComponent throws.
            mAnimator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
        }

        protected override void OnShow()
        {
            UIInputController.Instance.AddInputListener(fileName, CloseDlg);
            Debuger.Log(LOGID.Old, "展示头像完成");
            RenvoZo.inst.checkPay(AdsIndexer.SelectAvatar);
        }

        public override void RegisterEvent()
        {
            this.uiBehaviour.m_CloseButton.RegisterClickEventHandler(
                (sender) =>
                {
                    CloseDlg();
                    return true;
                });
        }

        /// <summary>
        /// Unlike DlgAccount.CloseWin there is no focus guard; input comes back on only when the
        /// timer hides the popup.
        /// </summary>
        public void CloseDlg()
        {
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            mAnimator.Play("Close");
            TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
            {
                SetVisible(false);
                UIInputController.Instance.inputEnabled = true;
            });
        }
    }
}
