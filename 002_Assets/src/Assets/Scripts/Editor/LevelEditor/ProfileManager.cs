using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

/// <summary>
/// The level editor's profile: which keys and inputs start which editor action. The user's profile is kept in a file
/// under the data folder; until one is saved (and after a reset) the default profile shipped in Resources is used.
/// </summary>
public class ProfileManager
{
    private const string DEFAULT_PROFILE = "LevelEditor/Default Profile";
    private const string PROFILE_FILE = "LevelEditorProfile.json";
    private const string DONT_CHANGE = "dontchange";

    private static ProfileManager instance;

    public static ProfileManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ProfileManager();
            }
            return instance;
        }
    }

    /// <summary>Raised with the bindings whenever the profile is loaded or changed.</summary>
    public System.Action<List<LevelEditorInputManager.UserActionWithKey>, List<LevelEditorInputManager.UserActionWithUnityInput>> OnProfileChanged = (a, b) => { };

    public Profile profile;

    public bool Loaded { get; private set; }

    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { Converters = { new StringEnumConverter() }, Formatting = Formatting.Indented, EqualityComparer = ReferenceEqualityComparer.Instance };

    private static string ProfilePath
    {
        get { return Path.Combine(Application.persistentDataPath, PROFILE_FILE); }
    }

    public void LoadProfile()
    {
        profile = File.Exists(ProfilePath) ? Parse(File.ReadAllText(ProfilePath)) : DefaultProfile();
        Loaded = true;
        Changed();
    }

    public void SetKeyForAction(LevelEditorActionType action, LevelEditorInputManager.KeyCodeCombination keys, string otherData)
    {
        var entry = new LevelEditorInputManager.UserActionWithKey { actionType = action, keyCodeCombination = new LevelEditorInputManager.KeyCodeCombination(new List<KeyCode>(keys.keyCodes)) };
        int index = profile.userActionsWithKeys.FindIndex(a => a.actionType == action);
        entry.otherData = otherData == DONT_CHANGE ? (index < 0 ? null : profile.userActionsWithKeys[index].otherData) : otherData;
        if (index < 0) profile.userActionsWithKeys.Add(entry);
        else profile.userActionsWithKeys[index] = entry;
        SaveProfile();
    }

    public void SetUnityInputForAction(LevelEditorActionType action, LevelEditorInputManager.InputCombination inputs, string otherData)
    {
        var entry = new LevelEditorInputManager.UserActionWithUnityInput { actionType = action, inputCombination = new LevelEditorInputManager.InputCombination(new List<EditorInputType>(inputs.inputTypes)) };
        int index = profile.userActionsWithUnityInputs.FindIndex(a => a.actionType == action);
        entry.otherData = otherData == DONT_CHANGE ? (index < 0 ? null : profile.userActionsWithUnityInputs[index].otherData) : otherData;
        if (index < 0) profile.userActionsWithUnityInputs.Add(entry);
        else profile.userActionsWithUnityInputs[index] = entry;
        SaveProfile();
    }

    public void ResetProfile()
    {
        if (File.Exists(ProfilePath))
        {
            File.Delete(ProfilePath);
        }
        LoadProfile();
    }

    private void SaveProfile()
    {
        File.WriteAllText(ProfilePath, JsonConvert.SerializeObject(profile, settings));
        Changed();
    }

    private void Changed()
    {
        OnProfileChanged(profile.userActionsWithKeys, profile.userActionsWithUnityInputs);
    }

    private static Profile DefaultProfile()
    {
        TextAsset asset = Resources.Load<TextAsset>(DEFAULT_PROFILE);
        return asset != null ? Parse(asset.text) : Parse("{}");
    }

    private static Profile Parse(string json)
    {
        Profile result = JsonConvert.DeserializeObject<Profile>(json, settings);
        if (result.userActionsWithKeys == null) result.userActionsWithKeys = new List<LevelEditorInputManager.UserActionWithKey>();
        if (result.userActionsWithUnityInputs == null) result.userActionsWithUnityInputs = new List<LevelEditorInputManager.UserActionWithUnityInput>();
        return result;
    }
}
