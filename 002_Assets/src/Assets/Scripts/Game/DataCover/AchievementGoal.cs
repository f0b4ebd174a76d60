/// <summary>
/// Achievement goals checked by the game, as the game conditions of the achievement table.
/// </summary>
public static class AchievementGoal
{
	public const int lg_game_num = (int)GameCondition.finishLeagueGame;
}
