// Achievement conditions (GameCondition values) that the achievements panel shows apart:
// a single win (goal 1, no running count) and the best score in one game.
public enum EnumAchievementCondition
{
	ARWIN = 18,
	PLAYGAME = 13,
}
