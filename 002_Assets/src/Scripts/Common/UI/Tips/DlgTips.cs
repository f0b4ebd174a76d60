/*
 * Shows a short top-layer message that fades out by itself. SetContent sets the text, and OnShow
 * makes the label and background fully opaque and schedules FadeOut two seconds later. FadeOut
 * tweens the dialog's alpha from 1 to 0 and then hides it. Update keeps the background sized
 * around the label, and Reset cancels the pending delay and any running fade.
 */
using UnityEngine;
using Client.UI.UICommon;
using UILib;
using UINode = UILib.UINode;

using DG.Tweening;

namespace Client.UI
{
    public class DlgTips : DlgBase<DlgTips, DlgTipsBehaviour>
    {
        Tweener m_delayTweener = null;
        GameObject m_delayGo = null;

        public override string fileName
        {
            get
            {
                return "DlgTips";
            }
        }

        public override void Init()
        {

        }

        public override ECanvasLayer CanvasLayer
        {
            get
            {
                return ECanvasLayer.eTop;
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            uiBehaviour.m_LabelTips.Alpha = 1.0f;
            uiBehaviour.m_SpriteBG.Alpha = 1.0f;
            // AnimDelayCall returns a GameObject and also hands back the tweener; both are kept so
            // Reset can disarm the callback and destroy the object.
            m_delayGo = Singleton<Client.GameMain.GameManager>.singleton.AnimDelayCall(out this.m_delayTweener, FadeOut, 2.0f);
        }

        void FadeOut()
        {
            UILib.XUITool.Instance.BeginTweenAlpha(uiBehaviour.CachedGameObject, 1, 0, FadeOutFinished);
        }

        void FadeOutFinished()
        {
            SetVisible(false);
        }

        public override void Update()
        {
            base.Update();
            // When the sizes do not match, the background becomes the label size plus 200 wide and
            // 30 tall; for example, a 300×40 label gives a 500×70 background.
            if((uiBehaviour.m_LabelTips.CachedTransform as RectTransform).sizeDelta != (uiBehaviour.m_SpriteBG.CachedTransform as RectTransform).sizeDelta + Vector2.one * 10)
            {
                (uiBehaviour.m_SpriteBG.CachedTransform as RectTransform).sizeDelta = (uiBehaviour.m_LabelTips.CachedTransform as RectTransform).sizeDelta + Vector2.right * 200 + Vector2.up * 30;
            }
        }

        public override void Reset()
        {
            if(this.m_delayTweener != null)
            {
                // Replacing onComplete with an empty delegate keeps a still-pending delay from
                // calling FadeOut after the dialog has been reset.
                this.m_delayTweener.onComplete = delegate
                {
                };
            }
            if(null != m_delayGo)
            {
                GameObject.Destroy(m_delayGo);
            }
            UILib.XUITool.Instance.EndTweenAlpha(uiBehaviour.CachedGameObject);
        }

        public override void RegisterEvent()
        {
        }

        public void SetContent(string content)
        {
            uiBehaviour.m_LabelTips.SetText(content);
        }
    }
}
