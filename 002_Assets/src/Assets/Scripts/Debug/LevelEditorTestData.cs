/*
 * Holds the settings of one test run: level, optional start position, theme, endless and game-data
 * flags.
 */
using UnityEngine;

public class LevelEditorTestData
{
    public string levelName;
    public bool overrideStartPosition;
    public Position startPosition;
    public ThemeId themeId;
    public bool endless;

	public bool isGameData;
}
