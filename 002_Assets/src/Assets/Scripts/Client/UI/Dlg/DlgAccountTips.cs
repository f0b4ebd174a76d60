/*
 * A top-layer dialog with two choices. One button plays a sound and sends a reset request and two
 * upload requests with empty strings, and leaves the dialog open. The other button applies server
 * data through DataCoverManager, then plays the "Close" animation and hides the dialog half a
 * second later. Init must run before CloseUI, because Init is where the animator is found. Opening
 * the dialog also hides the tutorial mask if it is showing.
 */
using Client.UI.UICommon;
using UnityEngine;
using UnityEngine.UI;
using Client;
using Client.UI;

namespace Client.UI
{
    public class DlgAccountTips : DlgBase<DlgAccountTips, DlgAccountTipsBehaviour>
    {
        private Animator m_Animator;

        public override string fileName
        {
            get { return "DlgAccountTips"; }
        }

        public override ECanvasLayer CanvasLayer
        {
            get { return ECanvasLayer.eTop; }
        }

        public override void Init()
        {
            // The Animator on the "Body" child is what CloseUI plays, so a close before Init has
            // no animator to use.
            m_Animator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
        }

        protected override void OnShow()
        {
            base.OnShow();

            if (DlgTutorialMask.singleton.IsVisible())
            {
                DlgTutorialMask.singleton.SetVisible(false);
            }
        }

        public override void RegisterEvent()
        {
            // Unlike the server-data handler, this one never calls CloseUI, so the dialog stays
            // visible after the requests are sent.
            uiBehaviour.m_ApplyEmptyDataButton.RegisterClickEventHandler(delegate (IXUIObject sender)
            {
                AudioManager.singleton.PlayNetural();
                //同步RedDots上传本地
                GameNetManager.singleton.SendResetData();
                //成就上传本地
                GameNetManager.singleton.SendUploadSaveRequest(string.Empty);
                //WeekChallenge上传本地
                GameNetManager.singleton.SendUploadSaveRequestOther(string.Empty);
                return true;
            });
            uiBehaviour.m_ApplyServerDataButton.RegisterClickEventHandler(delegate (IXUIObject sender)
            {
                AudioManager.singleton.PlayNetural();
                DataCoverManager.singleton.ApplyServerData();
                CloseUI();
                return true;
            });
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        public void CloseUI()
        {
            m_Animator.Play("Close");

            // The 0.5 s delay lets the Close clip play before the dialog is hidden. The timer is
            // keyed "PopupClose".
            TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, delegate ()
            {
                SetVisible(false);
            });
        }
    }
}
