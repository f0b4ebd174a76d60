using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class LevelDataTests
{
    const string Shipped = "level_1_1";

    static Dictionary<int, TileType> Grid(LevelData level)
    {
        return level.tiles.Data.ToDictionary(pair => pair.Key, pair => pair.Value.type);
    }

    [Fact]
    public void AShippedLevelLoadsByNameWithTheTileGridOfItsFile()
    {
        GameHost.UseFreshDataFolder();
        LevelData level = LevelData.CreateFromSave(Shipped);

        JObject file = JObject.Parse(Resources.Load<TextAsset>("LevelSaveFiles/" + Shipped).text);
        var expected = ((JObject)file["tiles"]["data"]).Properties()
            .ToDictionary(p => int.Parse(p.Name), p => System.Enum.Parse<TileType>((string)p.Value["type"]));
        Assert.NotEmpty(expected);
        Assert.Equal(expected.OrderBy(p => p.Key), Grid(level).OrderBy(p => p.Key));
        Assert.Contains(Shipped, FileManager.GetFileNames(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave));
    }

    [Fact]
    public void ALevelSavedToTheGameFolderLoadsBackTheSameAndIsNotOverwrittenUnasked()
    {
        string data = GameHost.UseFreshDataFolder();
        LevelData level = LevelData.CreateFromSave(Shipped);
        level.tiles.RemoveAt(level.tiles.GetRightMost().index, level.tiles.GetRightMost().height, level.tiles.GetRightMost().layer);
        var refused = new List<FileManager.ErrorData>();
        System.Action<FileManager.ErrorData> onRefused = e => refused.Add(e);
        FileManager.onExistsFileNotOverrideEvent += onRefused;
        try
        {
            Assert.True(SerializedLevelDataManager.SaveLevelData("my_level", level, FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelSave));
            Assert.True(Directory.EnumerateFiles(data, "my_level*", SearchOption.AllDirectories).Any());
            LevelData back = SerializedLevelDataManager.LoadLevelData("my_level", FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelSave);
            Assert.Equal(Grid(level).OrderBy(p => p.Key), Grid(back).OrderBy(p => p.Key));
            Assert.Equal(level.themeId, back.themeId);
            Assert.Equal(level.splinesForLayer.Keys, back.splinesForLayer.Keys);

            Assert.False(SerializedLevelDataManager.SaveLevelData("my_level", new LevelData(), FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelSave));
            Assert.Equal("my_level", Assert.Single(refused).fileName);
            Assert.Equal(Grid(level).Count, Grid(SerializedLevelDataManager.LoadLevelData("my_level", FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelSave)).Count);
        }
        finally { FileManager.onExistsFileNotOverrideEvent -= onRefused; }

        // the shipped folder stays as shipped: a save over a shipped level, once asked, goes to the game's folder and is read first
        Assert.False(SerializedLevelDataManager.SaveLevelData(Shipped, level, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave));
        Assert.True(SerializedLevelDataManager.SaveLevelData(Shipped, level, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave, true));
        Assert.Equal(Grid(level).Count, Grid(LevelData.CreateFromSave(Shipped)).Count);
        Assert.True(SerializedLevelDataManager.RemoveLevelData(Shipped, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave));
        Assert.Equal(Grid(level).Count + 1, Grid(LevelData.CreateFromSave(Shipped)).Count);
        Assert.False(FileManager.Remove(Shipped, FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.LevelSave));
    }

    [Fact]
    public void AnEndlessSegmentLoadsFromItsBinaryForm()
    {
        GameHost.UseFreshDataFolder();
        LevelData level = LevelData.CreateFromSave(Shipped);
        foreach (TileData tile in level.tiles.Data.Values) // as the editor's tiles held them, every part present
        {
            tile.checkpointData ??= new CheckpointData();
            tile.growingTileData ??= new GrowingTileData();
        }
        byte[] bytes = Config.XLevelData.SerializeToBytes(new Config.XLevelData(level));
        FileManager.Save("endless_easy_1", bytes, FileManager.DirectoryType.GameDirectory, FileManager.FileType.LevelSave);

        LevelData segment = LevelData.CreateFromSave("endless_easy_1");
        Assert.Equal(Grid(level).OrderBy(p => p.Key), Grid(segment).OrderBy(p => p.Key));
        Assert.Equal(level.splinesForLayer.Keys, segment.splinesForLayer.Keys);
    }

    [Fact]
    public void AnEnvironmentFileSavesAndLoads()
    {
        GameHost.UseFreshDataFolder();
        var environment = new LevelEnvironmentData(ThemeId.Jungle);
        environment.mainSplineClones = new List<string> { "MainSpline_1" };
        Assert.True(FileManager.Save("jungle_env", LevelEnvironmentData.Serialize(environment), FileManager.DirectoryType.GameDirectory, FileManager.FileType.EnvironmentSave));

        LevelEnvironmentData back = LevelEnvironmentData.Deserialize(FileManager.Load("jungle_env", FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.EnvironmentSave));
        Assert.Equal(ThemeId.Jungle, back.themeId);
        Assert.Equal(new[] { "MainSpline_1" }, back.mainSplineClones);
        Assert.Contains("jungle_env", FileManager.GetFileNames(FileManager.DirectoryType.ResourcesDirectory, FileManager.FileType.EnvironmentSave));
    }
}
