/*
 * Privacy-policy consent dialog on the top canvas layer. Each time it shows, the acknowledgement
 * checkbox is cleared and the Next button is disabled and greyed. Ticking the box sets m_knowIt,
 * and RefreshStatus then enables or greys the button to match. Clicking Next hides the dialog and
 * stores the KnowPrivacy preference as "true".
 */
using Client;
using Client.UI.UICommon;
using Common;
using SmartLocalization;
using UnityEngine;

namespace Client.UI
{
    public class DlgPrivatePolicy : UICommon.DlgBase<DlgPrivatePolicy, DlgPrivatePolicyBehaviour>
    {
        /// <summary>
        /// Mirrors the checkbox and is the only input to RefreshStatus.
        /// </summary>
        bool m_knowIt = false;
        /// <summary>
        /// 界面对应资源名称
        /// </summary>
        public override string fileName
        {
            get
            {
                return "DlgPrivatePolicy";
            }
        }

        /// <summary>
        /// 界面所属的层次
        /// </summary>
        public override ECanvasLayer CanvasLayer
        {
            get
            {
                return ECanvasLayer.eTop;
            }
        }

        public override void Init()
        {
            
        }
        protected override void OnShow()
        {
            base.OnShow();

            this.m_knowIt = false;
            uiBehaviour.m_ToggleKnowIt.bChecked = false;
            RefreshStatus();
        }

        public override void Reset()
        {
            
        }

        public override void RegisterEvent() {
            uiBehaviour.m_BtnNext.RegisterClickEventHandler( OnButtonOKClicked );
            uiBehaviour.m_ToggleKnowIt.RegisterOnCheckEventHandler(OnToggleKnowItCheck);
        }

        private bool OnButtonOKClicked( IXUIObject uiObject ) {
            this.SetVisible(false);
            // Saved in PlayerPrefs under KnowPrivacy, so the choice lasts beyond the session.
            PlayerPrefs.SetString("KnowPrivacy", "true");
            return true;
        }

        bool OnToggleKnowItCheck(IXUICheckBox uiObject)
        {
            m_knowIt = uiObject.bChecked;
            RefreshStatus();
            return true;
        }

        private void RefreshStatus()
        {
            // Clearing the material restores the normal look; grayMat on both the button and its
            // child image marks them as disabled.
            if(m_knowIt)
            {
                uiBehaviour.m_BtnNext.SetEnable(true);
                uiBehaviour.m_BtnNext.SpriteImage.material = null;
                uiBehaviour.m_image.SpriteImage.material = null;
            }
            else
            {
                uiBehaviour.m_BtnNext.SetEnable(false);
                uiBehaviour.m_BtnNext.SpriteImage.material = UnityGameEntry.Instance.grayMat;
                uiBehaviour.m_image.SpriteImage.material = UnityGameEntry.Instance.grayMat;
            }
        }
    }
}
