/// <summary>
/// Tutorial main steps named by what they show.
/// </summary>
public enum EXTutorialStep
{
	eTutorialStep_ShowPreScore = 12,
}
