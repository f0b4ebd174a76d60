/// <summary>
/// The main menu's daily challenge panel. While ignoreSeed is set (a debug switch), each daily challenge is built
/// from a random seed instead of the day's.
/// </summary>
public class DailyChallengeControllerPanel : ElvizoPanel
{
	public static bool ignoreSeed;
}
