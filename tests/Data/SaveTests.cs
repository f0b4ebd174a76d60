using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests
{
    // The save database as the Save Manager prefab makes it: its Awake loads the saves of the data folder, or makes them.
    static SaveDatabase Start()
    {
        return new GameObject("Save Database").AddComponent<SaveDatabase>();
    }

    static void Stop(SaveDatabase db) { UnityEngine.Object.DestroyImmediate(db.gameObject); }

    [Fact]
    public void FirstStartWritesEverySaveEncryptedWithItsBackup()
    {
        string data = GameHost.UseFreshDataFolder();
        Stop(Start());
        foreach (SaveDataType type in Enum.GetValues(typeof(SaveDataType)))
        {
            string file = Path.Combine(data, type.ToString());
            Assert.True(File.Exists(file + "_backup"));
            string text = File.ReadAllText(file);
            Assert.DoesNotContain("{", text);
            Assert.StartsWith("{", FixKeyEncryptor.Decrypt(text));
        }
    }

    [Fact]
    public void SavedCoinsAreThereAtTheNextStart()
    {
        GameHost.UseFreshDataFolder();
        SaveDatabase db = Start();
        db.InGameSave.Player.coins = 1234;
        db.OptionsSave.Settings.masterVolume = 0;
        db.SaveAll(false);
        Stop(db);

        db = Start();
        Assert.Equal(1234, db.InGameSave.Player.coins);
        Assert.Equal(0, db.OptionsSave.Settings.masterVolume);
        Stop(db);
    }

    [Fact]
    public void ADamagedSaveIsReadFromItsBackupAndWithoutOneOnlyThatSaveStartsOver()
    {
        string data = GameHost.UseFreshDataFolder();
        SaveDatabase db = Start();
        db.OptionsSave.Settings.masterVolume = 0;
        db.Save(SaveDataType.OptionsSaveData, true);
        db.InGameSave.Player.coins = 77;
        db.Save(SaveDataType.InGameSaveData, true);
        db.InGameSave.Player.coins = 78;
        db.Save(SaveDataType.InGameSaveData, false);
        Stop(db);
        string file = Path.Combine(data, nameof(SaveDataType.InGameSaveData));
        File.WriteAllText(file, File.ReadAllText(file).Substring(0, 40));

        db = Start();
        Assert.Equal(77, db.InGameSave.Player.coins);
        Stop(db);

        File.WriteAllText(file, "damaged");
        File.Delete(file + "_backup");
        db = Start();
        Assert.Equal(0, db.InGameSave.Player.coins);
        Assert.Equal(0, db.OptionsSave.Settings.masterVolume);
        Assert.True(File.Exists(file + "_backup"));
        Stop(db);
    }

    [Fact]
    public void TheServerTextParsesBackIntoEverySaveButTheClientOne()
    {
        GameHost.UseFreshDataFolder();
        SaveDatabase db = Start();
        db.InGameSave.Player.coins = 555;
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { db.SaveToServer(); }
        finally { Console.SetError(error); }
        Stop(db);
        string sent = log.ToString().Split('\n').First(line => line.Contains("发给服务器的"));
        string text = sent.Substring(sent.IndexOf("发给服务器的") + "发给服务器的".Length).TrimEnd('\r');

        var parsed = text.Split(new[] { "#####" }, StringSplitOptions.RemoveEmptyEntries)
            .Select(part => { SaveDataType type; GameSaveData save = SaveManager.Instance.ParseData(part, out type); return (type, save); })
            .ToList();
        Assert.Equal(Enum.GetValues(typeof(SaveDataType)).Length - 1, parsed.Count);
        Assert.DoesNotContain(parsed, p => p.type == SaveDataType.ClientSaveData);
        Assert.All(parsed, p => Assert.NotNull(p.save));
        Assert.Equal(555, ((InGameSaveData)parsed.Single(p => p.type == SaveDataType.InGameSaveData).save).Player.coins);
        Assert.Null(SaveManager.Instance.ParseData("InGameSaveData@@@@@not a cipher", out _));
    }
}
