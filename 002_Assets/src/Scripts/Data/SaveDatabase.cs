/*
 * Unity component that owns the GameSaveDatabase, loads every section from encrypted files when it
 * awakes and writes them back on request. Each section has a main file and a backup file; Load
 * tries the main file and falls back to the backup, and Save checks content by deserializing it
 * before overwriting the backup. Sections missing on disk are recreated with defaults, and a save
 * with no section at all starts fresh through CreateEmptySaveOnDisk. SaveToServer packs all
 * sections except ClientSaveData into one string for upload, and ApplyServerData swaps in sections
 * received back.
 */
using UnityEngine;
using System;
using System.IO;
using FullSerializer;
using System.Collections.Generic;
using Common;


public class SaveDatabase : MonoBehaviour
{
    private GameSaveDatabase gameSaveDatabase;

    public MainMenuSaveData MainMenuSave
    {
        get
        {
            return (MainMenuSaveData)gameSaveDatabase[SaveDataType.MainMenuSaveData];
        }
    }

    public OptionsSaveData OptionsSave
    {
        get
        {
            return (OptionsSaveData)gameSaveDatabase[SaveDataType.OptionsSaveData];
        }
    }

    public InGameSaveData InGameSave
    {
        get
        {
            return (InGameSaveData)gameSaveDatabase[SaveDataType.InGameSaveData];
        }
    }

    public WorldMapSaveData WorldMapSave
    {
        get
        {
            return (WorldMapSaveData)gameSaveDatabase[SaveDataType.WorldMapSaveData];
        }
    }

    public ClientSaveData ClientSave
    {
        get
        {
            return (ClientSaveData)gameSaveDatabase[SaveDataType.ClientSaveData];
        }
    }

    private void Awake()
    {
        Logger.Log("-- SaveDatabase Awake --");
        // Survives scene loads; storage paths must be set before LoadAll builds file paths.
        DontDestroyOnLoad(gameObject);
        GameSaveDatabase.SetupStoragePaths();
        LoadAll();
    }

    public void CreateEmptySaveOnDisk()
    {
        gameSaveDatabase = new GameSaveDatabase();
        gameSaveDatabase.CreateEmpty();
        // Runs after CreateEmpty so the fresh player record exists; the timestamp is stored under
        // Create_Account_Timestamp and written by SaveAll along with backups.
        InGameSave.Player.umengStatChecker["Create_Account_Timestamp"] = Singleton<Client.GameMain.GameManager>.singleton.GetTimestamp();
        SaveAll(true);
    }

    public void SaveAll(bool doBackup)
    {
        foreach (SaveDataType saveDataType in Enum.GetValues(typeof(SaveDataType)))
        {
            Save(saveDataType, doBackup);
        }
    }

    public void SaveToServer()
    {
        string originCotent = string.Empty;
        string enCryptedContent = string.Empty;
        string allContent = string.Empty;
        // Builds one string such as
        // "MainMenuSaveData@@@@@<encrypted>#####OptionsSaveData@@@@@<encrypted>#####"; a section
        // that throws is logged and left out while the others are still sent.
        foreach (SaveDataType saveDataType in Enum.GetValues(typeof(SaveDataType)))
        {
            try
            {
                if (saveDataType != SaveDataType.ClientSaveData)
                {
                    originCotent = GameSaveDatabase.Serialize(saveDataType, gameSaveDatabase[saveDataType]);
                    Logger.LogError("save content to server" + originCotent);
                    enCryptedContent = FixKeyEncryptor.Encrypt(originCotent);
                    allContent += saveDataType.ToString();
                    allContent += "@@@@@";
                    allContent += enCryptedContent;
                    allContent += "#####";
                }

            }
            catch (Exception e)
            {
                Logger.LogError("Error during save");
                Logger.LogException(e);
            }
        }
        // Nothing is sent when every section failed or was skipped.
        if (!string.IsNullOrEmpty(allContent))
        {
            Debuger.Log(LOGID.Old, "发给服务器的" + allContent);
            GameNetManager.singleton.SendUploadSaveRequest(allContent);
        }
    }

    /// <summary>
    /// Writes only the backup files, serializing each section fresh since no main save runs.
    /// </summary>
    public void SaveAllBackup()
    {
        foreach (SaveDataType saveDataType in Enum.GetValues(typeof(SaveDataType)))
        {
            Save(saveDataType, true, false);
        }
    }

    public void Save(SaveDataType saveDataType, bool doBackup, bool doSave = true)
    {
        string content = string.Empty;
        string saveFilePath;
        string backupFilePath;
        GameSaveDatabase.GetFilePath(saveDataType, out saveFilePath, out backupFilePath);

        if (doSave)
        {
            try
            {
                content = GameSaveDatabase.Serialize(saveDataType, gameSaveDatabase[saveDataType]);
                Logger.Log("save content " + content);
                SaveContentToFile(saveFilePath, content);
            }
            catch (Exception e)
            {
                Logger.LogError("Error during save");
                Logger.LogException(e);
            }

            // Empty content means serialization threw, so the backup is left untouched; a failure
            // only in writing the main file still lets the backup go ahead.
            if (content == string.Empty)
            {
                Logger.LogError("No valid save, backup aborted!");
                return;
            }
        }

        if (doBackup)
        {
            try
            {
                if (!doSave) content = GameSaveDatabase.Serialize(saveDataType, gameSaveDatabase[saveDataType]);
                // Round-trips the content as a check: AssertSuccess throws on bad JSON, so the
                // backup file is overwritten only with content that deserializes.
                GameSaveDatabase.Deserialize(saveDataType, content);
                SaveContentToFile(backupFilePath, content);
            }
            catch (Exception e)
            {
                Logger.LogError("Error during backup save");
                Logger.LogException(e);
            }
        }
    }

	private void SaveContentToFile(SaveDataType saveDataType, string content, bool isBackup = false)
	{
		
		string saveFilePath;
		string backupFilePath;
        string enContent = FixKeyEncryptor.Encrypt(content);
        GameSaveDatabase.GetFilePath(saveDataType, out saveFilePath, out backupFilePath);
        File.WriteAllText(isBackup ? backupFilePath : saveFilePath, enContent, System.Text.Encoding.UTF8);
		Logger.Log("SaveContentToFile");
		return;
	}

    /// <summary>
    /// Encrypts with FixKeyEncryptor and overwrites the whole file as UTF-8.
    /// </summary>
    private void SaveContentToFile(string saveFilePath, string content)
    {
        string enContent = FixKeyEncryptor.Encrypt(content);
        File.WriteAllText(saveFilePath, enContent, System.Text.Encoding.UTF8);
        Logger.Log("SaveContentToFile");
    }

    /// <summary>
    /// Starts from a new GameSaveDatabase, which also resets the shared serializer, before loading
    /// each section.
    /// </summary>
    private void LoadAll()
    {
        gameSaveDatabase = new GameSaveDatabase();
        bool anyLoaded = false;

        foreach (SaveDataType saveDataType in Enum.GetValues(typeof(SaveDataType)))
        {
            gameSaveDatabase[saveDataType] = Load(saveDataType);

            if (gameSaveDatabase[saveDataType] != null)
            {
                anyLoaded = true;
            }
        }

        // If no section loaded, the whole save is created fresh; otherwise only the missing
        // sections get defaults and are written with backups at once.
        if (!anyLoaded)
        {
            CreateEmptySaveOnDisk();
        }
        else
        {
            foreach (SaveDataType saveDataType in Enum.GetValues(typeof(SaveDataType)))
            {
                if (gameSaveDatabase[saveDataType] == null)
                {
                    // The chain picks the CreateEmpty of the section type; the last branch covers
                    // ClientSaveData.
                    gameSaveDatabase[saveDataType] =
                        saveDataType == SaveDataType.MainMenuSaveData ? MainMenuSaveData.CreateEmpty() :
                        saveDataType == SaveDataType.OptionsSaveData ? OptionsSaveData.CreateEmpty() :
                        saveDataType == SaveDataType.InGameSaveData ? InGameSaveData.CreateEmpty() :
                        saveDataType == SaveDataType.WorldMapSaveData ? WorldMapSaveData.CreateEmpty() :
                        (GameSaveData)ClientSaveData.CreateEmpty();
                    Save(saveDataType, true);
                }
            }
        }
        Logger.Log("Break point");
    }

    /// <summary>
    /// Replaces only the sections present in data, in memory; nothing reaches disk until a Save
    /// call.
    /// </summary>
    public void ApplyServerData(Dictionary<SaveDataType, GameSaveData> data)
    {
        foreach (SaveDataType saveDataType in Enum.GetValues(typeof(SaveDataType)))
        {
            if (data.ContainsKey(saveDataType))
            {
                gameSaveDatabase[saveDataType] = data[saveDataType];
            }
        }
    }

    private GameSaveData Load(SaveDataType saveDataType)
    {
        GameSaveData gameSaveData;
        string saveFilePath;
        string backupFilePath;
        GameSaveDatabase.GetFilePath(saveDataType, out saveFilePath, out backupFilePath);

        try
        {
            if (!File.Exists(saveFilePath))
            {
                // Throwing here sends a missing main file down the same backup path as a corrupt
                // one.
                throw new Exception("File not exists!");
            }

            string content = LoadContentFromFile(saveFilePath);
            Logger.Log("Load content " + content);
            gameSaveData = GameSaveDatabase.Deserialize(saveDataType, content);
        }
        catch (Exception e)
        {
            Logger.LogException(e);

            // Returns null when neither file yields a section, which LoadAll treats as missing.
            if (!File.Exists(backupFilePath))
            {
                return null;
            }

            try
            {
                string content = LoadContentFromFile(backupFilePath);

                gameSaveData = GameSaveDatabase.Deserialize(saveDataType, content);
            }
            catch (Exception backupException)
            {
                Logger.LogException(backupException);
                return null;
            }
        }

        return gameSaveData;
    }

    /// <summary>
    /// Reads and decrypts; any failure is logged and null is returned instead of an exception.
    /// </summary>
    private string LoadContentFromFile(string saveFile)
    {
        string enCrypttedContent=null;
        string content = null;
        try
        {
            enCrypttedContent = File.ReadAllText(saveFile, System.Text.Encoding.UTF8);
            content = FixKeyEncryptor.Decrypt(enCrypttedContent);
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }
        return content;
    }
}
