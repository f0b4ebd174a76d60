/// <summary>
/// Tutorial main steps of the league (relay) main screen.
/// </summary>
public static class TutorialGuide
{
	public const int LG_MAIN = 20;
	public const int LG_MAIN2 = 21;
}
