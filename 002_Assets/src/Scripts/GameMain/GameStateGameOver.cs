using Client.UI;

namespace Client.GameMain
{
    // The state after a game has ended, until the next scene; leaving it closes the result dialogs.
    class GameStateGameOver : GameStateBase
    {
        public GameStateGameOver()
        {

        }

        public override void OnLeave()
        {
            base.OnLeave();
            UIManager.singleton.CloseAllDlg(32u);
        }
    }
}
