/// <summary>
/// Tutorial main steps of the PvP modes.
/// </summary>
public enum ETutorialId
{
	eTutorialId_LeagueMode = 7,
	eTutorialId_ArenaPlayMode = 11,
}
