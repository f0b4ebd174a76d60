/*
 * Shows a one-button message popup on the top canvas layer. Before showing it, callers set the
 * title, the content, an optional animator state and an OK action. Pressing OK plays the Close
 * animation on the Body child. After a 0.5 second timer, the dialog hides and then runs the
 * action.
 */
using UILib.Export;
using UnityEngine;

namespace Client.UI
{
    public class DlgOK : UICommon.DlgBase<DlgOK, DlgOKBehaviour>
    {
        public override string fileName
        {
            get
            {
                return "DlgOK";
            }
        }
        public override UICommon.ECanvasLayer CanvasLayer
        {
            get
            {
                return UICommon.ECanvasLayer.eTop;
            }
        }

        public override void Init()
        {
            // The dialog uses two animators. The one on the Body child plays the close animation,
            // and the one on the root plays the state chosen by SetState.
            animator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
            stateAnimator = uiBehaviour.transform.GetComponent<Animator>();
        }

        protected override void OnShow()
        {
            base.OnShow();
            // The state is read on every show, so SetState must be called before the dialog
            // becomes visible to take effect. It then stays set for later shows.
            stateAnimator.Play(state);
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnOK.RegisterClickEventHandler(OnButtonOKClick);
        }

        public void SetState(string state)
        {
            this.state = state;
        }

        public void SetTitle(string title)
        {
            uiBehaviour.m_LabelTitle.SetText(title);
        }

        public void SetContent(string content)
        {
            uiBehaviour.m_LabelContent.SetText(content);
        }

        public void SetOnBtnOKClick(System.Action action)
        {
            onOKClick = action;
        }

        #region 回调函数
        bool OnButtonOKClick(UICommon.IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();

            animator.Play("Close");
            TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
            {
                SetVisible(false);
                if (onOKClick != null)
                {
                    onOKClick();
                }
            });
            return true;
        }
        #endregion

        #region 数据
        private System.Action onOKClick;
        private Animator animator;
        private Animator stateAnimator;
        private string state = "Normal";
        #endregion
    }
}
