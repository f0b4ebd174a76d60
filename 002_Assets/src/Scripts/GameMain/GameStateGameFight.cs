using Client.UI;

namespace Client.GameMain
{
    // The state while a level is played (the Ingame scene): entering it shows the PvP in-game dialog, leaving it closes
    // the in-game dialogs.
    class GameStateGameFight : GameStateBase
    {
        public GameStateGameFight()
        {

        }

        public override void OnEnter()
        {
            base.OnEnter();
            GameManager.singleton.OnBallIngame();
        }

        public override void OnLeave()
        {
            base.OnLeave();
            UIManager.singleton.CloseAllDlg(16u);
        }
    }
}
