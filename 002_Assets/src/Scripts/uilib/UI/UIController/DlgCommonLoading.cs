/*
 * Minimal controller for the loading overlay: it names its prefab and places itself on the eTop
 * canvas layer, while Init, Reset and RegisterEvent do nothing.
 */
using Client.UI.UICommon;
using Game;
using UnityEngine;

namespace Client.UI
{
    public class DlgCommonLoading : Client.UI.UICommon.DlgBase<DlgCommonLoading, DlgCommonLoadingBehaviour>
    {
        #region Interface
        public override string fileName
        {
            get { return "DlgCommonLoading"; }
        }

        public override ECanvasLayer CanvasLayer
        {
            get { return ECanvasLayer.eTop; }
        }

        public override void Init()
        {
        }
        #endregion
        #region Logic method

        public override void Reset()
        {
        }

        #endregion
        public override void RegisterEvent()
        {
        }
    }
}
