// Achievement conditions (GameCondition values) that an achievement item shows apart:
// a single win (goal 1, no running count) and the best score in one game.
public enum AchievementCondition
{
	SeqWinInVoidRace = 18,
	PlayerScore = 13,
}
