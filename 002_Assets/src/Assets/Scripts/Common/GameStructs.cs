/*
 * Declares [Serializable] data structs for an error reply, a level pack, an editor input profile
 * and difficulty weights.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal struct CheckErr
{
	public int errno;
	public string errmsg;
	public ErrData data;
}

[Serializable]
internal struct ErrData
{
	public int is_ser;
	public string cdkey_code;
}

[Serializable]
public struct LevelPackData
{
	public ThemeId theme;
	[AssetPath("*.bytes", "Assets/SaveFiles/Resources/LevelSaveFiles", false, false, true)]
	public string[] levelResources;
}

/// <summary>
/// Profile is a struct holding two List references, so copying a Profile shares the lists rather
/// than duplicating them.
/// </summary>
[Serializable]
public struct Profile
{
	public List<LevelEditorInputManager.UserActionWithKey> userActionsWithKeys;
	public List<LevelEditorInputManager.UserActionWithUnityInput> userActionsWithUnityInputs;
}

[Serializable]
public struct WeightForDifficulty
{
	public Difficulty difficulty;
	public float weight;
}
