using UnityEngine;

/// <summary>
/// The level of a level pack that a game is started with (handed to the game scene as "stageData").
/// </summary>
public class StageData
{
	public string levelResource;
	public int levelPackNumber;
	public int levelNumber;

	public StageData(string levelResource, int levelPackNumber, int levelNumber)
	{
		this.levelResource = levelResource;
		this.levelPackNumber = levelPackNumber;
		this.levelNumber = levelNumber;
	}
}
