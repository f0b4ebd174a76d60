/*
 * Share dialog controller. Show stores the share kind and end callback, has the UIShare component
 * on the same object prepare and capture the card, and registers CloseWin for input. CloseWin
 * plays the Exit animation and, after 0.5 seconds, runs the callback, hides the dialog and
 * restores input.
 */
using System;
using Game;
using UnityEngine;

namespace Client.UI
{
    public class DlgShare : Client.UI.UICommon.DlgBase<DlgShare, DlgShareBehaviour>
    {
        #region Interface
        public override string fileName
        {
            get { return "DlgShare"; }
        }

        public override void Init()
        {
            mUIShare = uiBehaviour.GetComponent<UIShare>();
            mAnimator = uiBehaviour.transform.Find("Share").GetComponent<Animator>();
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_ReturnButton.RegisterClickEventHandler(sender =>
                {
                    CloseWin();
                    return true;
                });
        }
        #endregion

        #region Method
        /// <summary>
        /// endShare is reset first so a callback from an earlier Show never carries over. None
        /// shows and hides the dialog at once with no capture. AddShotPlus must come before
        /// BeginShare so the delayed capture sees the chosen panel.
        /// </summary>
        public void Show(SharedGameFunction gameFunction, Action onShareEnd = null, DataItem iData = null)
        {
            endShare = null;
            if (onShareEnd != null)
                endShare = onShareEnd;
            SetVisible(true);
            mGameFunction = gameFunction;
            if (mGameFunction == SharedGameFunction.None)
            {
                SetVisible(false);
                return;
            }
            mUIShare.AddShotPlus(mGameFunction,iData);
            mUIShare.BeginShare();
            
            UIInputController.Instance.AddInputListener(fileName, CloseWin);
        }

        private void CloseWin()
        {
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayNegative();
            mAnimator.Play("Exit");
            TimerManager.Instance.AddDelayTimer("UIExit", 0.5f, () =>
                {
                    if (endShare != null)
                        endShare();
                    SetVisible(false);
                    UIInputController.Instance.inputEnabled = true;
                });
        }
        #endregion

        #region Properties
        private SharedGameFunction mGameFunction;
        private UIShare mUIShare;

        private Animator mAnimator;
        public Action endShare;
        #endregion
    }
}
