/*
 * Pops up a notice saying which daily challenge difficulty has just been unlocked. Show hides the
 * Easy, Medium and Hard sprites and then shows the one that matches the difficulty. For Medium and
 * Hard it also fills the content label from the game's string table. The confirm button plays a
 * sound and the Close animation, then hides the dialog after a half-second timer. Init must run
 * before the button is clicked, because the click handler uses the animator that Init finds.
 */
using UnityEngine;
using Client.UI.UICommon;
using Common;
using Client.GameMain;
namespace Client.UI
{
    public class DlgUnlockChallenge : DlgBase<DlgUnlockChallenge, DlgUnlockChallengeBehaviour>
    {
        private Animator m_Animator;
        private UnityEngine.UI.Outline m_DifficultyOutline;

        public override string fileName
        {
            get
            {
                return "DlgUnlockChallenge";
            }
        }

        public override void Init()
        {
            // The layout must have a child named "Body" with an Animator; if Body is missing, Find
            // returns null and this line throws.
            m_Animator = uiBehaviour.transform.Find("Body").GetComponent<Animator>();
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_ConfirmButton.RegisterClickEventHandler(
                (IXUIObject sender) =>
                {
                    AudioManager.singleton.PlayNetural();
                    m_Animator.Play("Close");
                    // The 0.5-second delay gives the Close animation time to play before
                    // SetVisible(false) hides the whole dialog.
                    TimerManager.Instance.AddDelayTimer("PopupClose", 0.5f, () =>
                    {
                        this.SetVisible(false);
                    });
                    return true;
                });
        }

        public void Show(DailyChallengeDifficulty difficulty)
        {
            // Unselected returns before anything is hidden, so the dialog keeps whatever it showed
            // last.
            if (difficulty == DailyChallengeDifficulty.Unselected)
            {
                return;
            }
            uiBehaviour.m_Hard.SetVisible(false);
            uiBehaviour.m_Medium.SetVisible(false);
            uiBehaviour.m_Easy.SetVisible(false);
            switch (difficulty)
            {
                // Easy sets no text, so the content label keeps whatever text it had before.
                case DailyChallengeDifficulty.Easy:
                    uiBehaviour.m_Easy.SetVisible(true);
                    break;
                case DailyChallengeDifficulty.Medium:
                    Debuger.Log(LOGID.Old, "Unlock Medium Daily Challenge");
                    uiBehaviour.m_Medium.SetVisible(true);
                    uiBehaviour.m_ContentText.SetText(Singleton<GameManager>.singleton.GetUniformString("text_dailyChnlg_nrmlUnlk"));
                    break;
                case DailyChallengeDifficulty.Hard:
                    Debuger.Log(LOGID.Old, "Unlock Hard Daily Challenge");
                    uiBehaviour.m_Hard.SetVisible(true);
                    uiBehaviour.m_ContentText.SetText(Singleton<GameManager>.singleton.GetUniformString("text_dailyChnlg_hardUnlk"));
                    break;
                // Any other value leaves all three difficulty sprites hidden and only writes a log
                // line.
                default:
                    Debuger.Log(LOGID.Old, "不支持unselected难度每日挑战解锁");
                    break;
            }
        }
    }
}
