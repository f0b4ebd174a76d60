/*
 * Shows a two-choice confirmation popup. OK and Cancel both play the Close animation on the Center
 * child. After a 0.5 second timer, the dialog hides and runs the matching action stored by
 * SetOnBtnOKClick or SetOnBtnCancelClick. Cancel goes through CloseWin, which is also registered
 * with UIInputController under this dialog's file name, so that input path closes the popup the
 * same way as the Cancel button.
 */
using UILib.Export;
using UnityEngine;

namespace Client.UI
{
    public class DlgOKCancel : UICommon.DlgBase<DlgOKCancel, DlgOKCancelBehaviour>
    {
        public override string fileName
        {
            get
            {
                return "DlgOKCancel";
            }
        }

        public override void Init()
        {
            animator = uiBehaviour.transform.Find("Center").GetComponent<Animator>();
        }

        /// <summary>
        /// Overrides Reset with no action, so whatever the base class does on reset is skipped for
        /// this dialog.
        /// </summary>
        public override void Reset()
        {

        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_BtnOK.RegisterClickEventHandler(OnButtonOKClick);
            uiBehaviour.m_BtnCancel.RegisterClickEventHandler(OnButtonCancelClick);
            UIInputController.Instance.AddInputListener(fileName, CloseWin);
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

        public void SetOnBtnCancelClick(System.Action action)
        {
            onCancelClick = action;
        }

        #region 回调函数
        bool OnButtonOKClick(UICommon.IXUIObject uiObject)
        {
            AudioManager.singleton.PlayNetural();

            animator.Play("Close");
            // The OK action runs only after the timer fires, so it sees the dialog already hidden.
            TimerManager.Instance.AddDelayTimer("PopupClose",0.5f,()=>{
                SetVisible(false);
                if (onOKClick != null)
                {
                    onOKClick();
                }
            });
            return true;
        }

        bool OnButtonCancelClick(UICommon.IXUIObject uiObject)
        {
            CloseWin();

            return true;
        }

        void CloseWin()
        {
            // UIInputController input is switched off for the whole close delay. It is switched
            // back on only after the cancel action has returned.
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            animator.Play("Close");
            TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
            {
                SetVisible(false);
                if (onCancelClick != null)
                {
                    onCancelClick();
                }
                UIInputController.Instance.inputEnabled = true;
            });
        }
        #endregion

        #region 数据
        private System.Action onOKClick;
        private System.Action onCancelClick;
        private Animator animator;
        #endregion
    }
}
