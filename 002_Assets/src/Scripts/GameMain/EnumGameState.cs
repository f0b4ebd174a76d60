namespace Client.Common
{
    // The states of GameStateManager (GameManager.cs). The other names are the ones the scene loader and the game
    // code use for the same states.
    public enum EnumGameState
    {
        eGameSate_NULL = 0,
        eGameState_Update = 1,
        eGameState_Init = 2,
        eGameState_Loading = 3,
        eGameState_GameMain = 4,
        eGameState_GameFight = 5,
        eGameState_GameOver = 6,

        eState_Loading = eGameState_Loading,
        eState_GameMain = eGameState_GameMain,
        eGameState_Menu = eGameState_GameMain,
        GS_InRelayMain = eGameState_GameMain,
        eState_Game = eGameState_GameFight,
        GS_InGame = eGameState_GameFight,
        Playing = eGameState_GameFight,
        Photographing = eGameState_GameFight,
    }
}
