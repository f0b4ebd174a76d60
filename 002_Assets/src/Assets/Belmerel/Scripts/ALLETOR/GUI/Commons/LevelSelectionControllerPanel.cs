/*
 * Maps the one-based pack and level numbers picked in the menu to zero-based indices, looks up
 * that level's resource name and loads the in-game scene with it. LevelPack must be called before
 * LoadLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;

public class LevelSelectionControllerPanel : ElvizoPanel {
	private int levelPackNumber;
	
	
	
	public void LevelPack(int levelPack = 0) {
		levelPackNumber = levelPack-1;
	}
	
	public void LoadLevel(int level) {
		int levelNumber = level -1;
		string rND = PrefabDatabase.Instance.levelPacks[levelPackNumber].levelResources[levelNumber];
		StageData data = new StageData(rND, levelPackNumber, levelNumber);
		
		Hashtable customSetting = new Hashtable();
		customSetting.Add("stageData", data);
		SceneLoader.LoadLevel((int)Scenes.Ingame, customSetting); 	
	}
	
	
}
