/*
 * Holds the five loaded save sections in memory and converts each between its object form and
 * compressed JSON with one shared FullSerializer serializer. A SaveDataType value selects the
 * section in the indexer and in the static Serialize and Deserialize, which dispatch to the
 * matching concrete type. The static serializer is assigned in the constructor, so an instance
 * must exist before the static conversions run, and GetFilePath needs SetupStoragePaths to have
 * set internalStoragePath first.
 */
using System;
using System.IO;
using FullSerializer;
using UnityEngine;

[Serializable]
public class GameSaveDatabase
{
    public static string internalStoragePath;
    public static string externalStoragePath;
    public static string persistentDataPath;

    private MainMenuSaveData mainMenuSaveData;
    private OptionsSaveData optionsSaveData;
    private InGameSaveData inGameSaveData;
    private WorldMapSaveData worldMapSaveData;
    private ClientSaveData clientSaveData;

    /// <summary>
    /// Shared by all static conversions; each new GameSaveDatabase replaces it.
    /// </summary>
    private static fsSerializer serializer;

    public GameSaveDatabase()
    {
        serializer = new fsSerializer();
    }

    /// <summary>
    /// Wipes all PlayerPrefs, then replaces every section with a fresh default object; nothing is
    /// written to disk here.
    /// </summary>
    public void CreateEmpty()
    {
        PlayerPrefs.DeleteAll();
        mainMenuSaveData = MainMenuSaveData.CreateEmpty();
        optionsSaveData = OptionsSaveData.CreateEmpty();
        inGameSaveData = InGameSaveData.CreateEmpty();
        worldMapSaveData = WorldMapSaveData.CreateEmpty();
        clientSaveData = ClientSaveData.CreateEmpty();
        Logger.LogError("here create save");
        Client.GameMain.GameManager.singleton.ToggleUMengOnceEvent("newIn_first_open", false);
    }

    /// <summary>
    /// Builds both paths under internalStoragePath from the enum name, e.g. InGameSaveData gives
    /// .../InGameSaveData and .../InGameSaveData_backup.
    /// </summary>
    public static void GetFilePath(SaveDataType saveDataType, out string saveFilePath, out string backupFilePath)
    {
        saveFilePath = Path.Combine(internalStoragePath, saveDataType.ToString());
        backupFilePath = Path.Combine(internalStoragePath, saveDataType.ToString() + GameSaveData.backupName);
    }

    /// <summary>
    /// Maps each SaveDataType to its field; an unlisted value reads as null and is ignored on
    /// write.
    /// </summary>
    public GameSaveData this[SaveDataType saveDataType]
    {
        get
        {
            switch (saveDataType)
            {
                case SaveDataType.MainMenuSaveData:
                    return mainMenuSaveData;
                case SaveDataType.OptionsSaveData:
                    return optionsSaveData;
                case SaveDataType.InGameSaveData:
                    return inGameSaveData;
                case SaveDataType.WorldMapSaveData:
                    return worldMapSaveData;
                case SaveDataType.ClientSaveData:
                    return clientSaveData;
            }
            return null;
        }
        set
        {
            switch (saveDataType)
            {
                case SaveDataType.MainMenuSaveData:
                    // The as-cast stores null if the value is not of the section's type, rather
                    // than throwing.
                    mainMenuSaveData = value as MainMenuSaveData;
                    break;
                case SaveDataType.OptionsSaveData:
                    optionsSaveData = value as OptionsSaveData;
                    break;
                case SaveDataType.InGameSaveData:
                    inGameSaveData = value as InGameSaveData;
                    break;
                case SaveDataType.WorldMapSaveData:
                    worldMapSaveData = value as WorldMapSaveData;
                    break;
                case SaveDataType.ClientSaveData:
                    clientSaveData = value as ClientSaveData;
                    break;
            }
        }
    }

    /// <summary>
    /// Picks the concrete type so FullSerializer builds the right subclass; an unlisted
    /// SaveDataType returns null.
    /// </summary>
    public static GameSaveData Deserialize(SaveDataType saveDataType, string content)
    {
        switch (saveDataType)
        {
            case SaveDataType.MainMenuSaveData:
                return Deserialize<MainMenuSaveData>(content);
            case SaveDataType.OptionsSaveData:
                return Deserialize<OptionsSaveData>(content);
            case SaveDataType.InGameSaveData:
                return Deserialize<InGameSaveData>(content);
            case SaveDataType.WorldMapSaveData:
                return Deserialize<WorldMapSaveData>(content);
            case SaveDataType.ClientSaveData:
                return Deserialize<ClientSaveData>(content);
        }
        return null;
    }

    public static string Serialize(SaveDataType saveDataType, GameSaveData saveData)
    {
        switch (saveDataType)
        {
            case SaveDataType.MainMenuSaveData:
                // These direct casts throw InvalidCastException if saveData is not of the
                // section's type.
                return Serialize((MainMenuSaveData)saveData);
            case SaveDataType.OptionsSaveData:
                return Serialize((OptionsSaveData)saveData);
            case SaveDataType.InGameSaveData:
                return Serialize((InGameSaveData)saveData);
            case SaveDataType.WorldMapSaveData:
                return Serialize((WorldMapSaveData)saveData);
            case SaveDataType.ClientSaveData:
                return Serialize((ClientSaveData)saveData);
        }
        return null;
    }

    /// <summary>
    /// Only internalStoragePath feeds the save file paths; the other two are recorded and logged.
    /// </summary>
    public static void SetupStoragePaths()
    {
        internalStoragePath = AndroidStorage.GetInternalStoragePath();
        Logger.Log("Internal path:" + internalStoragePath);

        externalStoragePath = AndroidStorage.GetExternalStoragePath();
        Logger.Log("External path:" + externalStoragePath);

        persistentDataPath = Application.persistentDataPath;
        Logger.Log("Unity path:" + persistentDataPath);
    }

    /// <summary>
    /// Parses the text into an fsData tree, then maps it onto a new Data object; in debug mode
    /// warnings count as failures too, and AssertSuccess throws on failure, so callers get an
    /// exception rather than a partial result.
    /// </summary>
    private static Data Deserialize<Data>(string content) where Data : GameSaveData
    {
        fsData data;
        fsResult r = fsJsonParser.Parse(content, out data);
        if (ALLETOR.DebugMode.IsDebug)
        {
            r.AssertSuccessWithoutWarnings();
        }
        else
        {
            r.AssertSuccess();
        }

        // Starting from null lets the serializer create the instance itself.
        Data save = null;
        r = serializer.TryDeserialize(data, ref save);
        if (ALLETOR.DebugMode.IsDebug)
        {
            r.AssertSuccessWithoutWarnings();
        }
        else
        {
            r.AssertSuccess();
        }
        return save;
    }

    private static string Serialize<Data>(Data save) where Data : GameSaveData
    {
        Logger.Log("Serialize save");
        fsData serializedSaveData;
        fsResult r = serializer.TrySerialize(save, out serializedSaveData);
        if (ALLETOR.DebugMode.IsDebug)
        {
            r.AssertSuccessWithoutWarnings();
        }
        else
        {
            r.AssertSuccess();
        }
        // Compressed JSON drops whitespace, keeping the string that is later encrypted and written
        // short.
        return fsJsonPrinter.CompressedJson(serializedSaveData);
    }
}
