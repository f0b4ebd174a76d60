// Which games a mission or achievement counts in: any game, any single-player game, any multiplayer game;
// other values are an EGameMode.
public enum GameMode
{
	All = 100,
	All_Single = 101,
	All_Multi = 102,
}
