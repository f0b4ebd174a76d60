// Achievement conditions checked outside a game (GameCondition values, as AchievementsDataManager.CheckAchievements takes them).
public enum eAchievementType
{
	REVIVE_X_TIMES_IN_PvP = 11,
	EARN_X_CHEST = 16,
}
