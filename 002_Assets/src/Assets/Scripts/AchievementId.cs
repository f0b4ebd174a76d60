/// <summary>
/// The achievements that unlock a character, an accessory or a colour; the values are the ids of the achievement table.
/// </summary>
public enum AchievementId
{
	None = 0,
	ObtainCharacters5 = 19,
	ObtainEquipments5 = 21,
}
