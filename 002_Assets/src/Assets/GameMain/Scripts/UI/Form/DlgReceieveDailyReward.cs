/*
 * Shows the reward popup with an optional icon. The confirm button and the registered input
 * listener both close it: it plays the positive sound, calls SendReceieveMissionReward(0), hides,
 * then runs the confirm callback given to Show. UI input is disabled during the close.
 */
using UnityEngine;
using Common;
using Client.UI.UICommon;

namespace Client.UI
{
    public class DlgReceieveDailyReward : DlgBase<DlgReceieveDailyReward, DlgReceieveDailyRewardBehaviour>
    {
        private System.Action m_Confirm;

        public override string fileName
        {
            get
            {
                return "DlgReceieveDailyReward";
            }
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_ConfirmButton.RegisterClickEventHandler((click) =>
            {
                CloseWin();
                return true;
            });
        }

        public void Show(Sprite sp, System.Action confirm = null)
        {
            UIInputController.Instance.AddInputListener(fileName, new UIInputController.InputListener(CloseWin));
            // Each Show replaces the stored callback, so calling Show with no callback clears the
            // previous one.
            m_Confirm = confirm;
            SetVisible(true);
            // A null sprite still shows the popup but leaves the icon as it was.
            if(sp == null)
            {
                return;
            }
            uiBehaviour.m_RewardIconImage.SetSprite(sp);
        }

        private void CloseWin()
        {
            UIInputController.Instance.inputEnabled = false;
            AudioManager.singleton.PlayPositive();
            Singleton<GameNetManager>.singleton.SendReceieveMissionReward(0);
            SetVisible(false);
            
            if (m_Confirm != null)
            {
                m_Confirm();
            }
            UIInputController.Instance.inputEnabled = true;
        }
    }
}
