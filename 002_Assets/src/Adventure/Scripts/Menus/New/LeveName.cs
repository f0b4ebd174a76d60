/// <summary>
/// The scenes the main menu starts a game in, by build index.
/// </summary>
public enum LeveName
{
    PelviVelAdventure = 2,
}
