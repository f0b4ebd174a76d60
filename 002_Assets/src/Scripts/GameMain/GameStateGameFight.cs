using Client.UI;

namespace Client.GameMain
{
    // The state while a level is played (the Ingame scene); leaving it closes the in-game dialogs.
    class GameStateGameFight : GameStateBase
    {
        public GameStateGameFight()
        {

        }

        public override void OnLeave()
        {
            base.OnLeave();
            UIManager.singleton.CloseAllDlg(16u);
        }
    }
}
