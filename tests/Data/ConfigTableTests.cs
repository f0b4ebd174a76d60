using System;
using System.IO;
using System.Linq;
using Client.Data;
using Game;
using UnityEngine;
using Xunit;

public class ConfigTableTests
{
    // DataManager.Init reports on the log what the start-up state reads.
    static string InitLog()
    {
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try { DataManager.Instance.Init(); }
        finally { Console.SetError(error); }
        return log.ToString();
    }

    [Fact]
    public void ShippedTablesLoadAndEachFamilyOfLookupsFindsItsRows()
    {
        Assert.Contains("DataManager:Init Success!", InitLog());

        Assert.NotNull(DataItemManager.Instance.GetDataByItemId(10000));
        Assert.Null(DataItemManager.Instance.GetDataByItemId(424242));

        DataShop paid = DataShopManager.Instance.DataList.First(row => row.PurchaseID != "0");
        Assert.Same(paid, DataShopManager.Instance.GetDataByPurchaseID(paid.PurchaseID));
        Assert.Contains(paid.PurchaseID + "|", ShopManager.Instance.GetIOSProductIds());
        Assert.NotEmpty(DataShopManager.Instance.GetDataListByShopId(1));

        DataCharacter blob = DataCharacterManager.Instance.GetDataByCharacterId((int)CharacterId.Blob);
        Assert.NotNull(blob);
        Assert.Same(blob, DataCharacterManager.Instance.GetDataByRoleId(blob.RoleId));

        DataAchievement achievement = DataAchievementManager.Instance.DataList[0];
        Assert.Contains(achievement, DataAchievementManager.Instance.GetDataListByGameCondition(achievement.GameCondition));

        DataPvp_rank rank = DataPvp_rankManager.Instance.DataList[0];
        Assert.Same(rank, DataPvp_rankManager.Instance.GetDataByRankId(rank.RankId));

        // the texts of csv.string: the shipped language's text for a key, the key's own row
        Assert.NotNull(DataStringManager.Instance.GetDataByStringId("title_global_networkFail"));
    }

    [Fact]
    public void AMissingOrWrongVersionTableFileMakesInitReportFailure()
    {
        string shipped = Path.Combine(Application.streamingAssetsPath, "config");
        string root = Path.Combine(Path.GetTempPath(), "game-tables-" + Guid.NewGuid().ToString("N"));
        string config = Path.Combine(root, "002_Assets", "StreamingAssets", "config");
        Directory.CreateDirectory(config);
        File.Copy(Path.Combine(shipped, "csv.string"), Path.Combine(config, "csv.string"));
        string projectRoot = Engine.ProjectRoot;
        Engine.ProjectRoot = root;
        try
        {
            string missing = InitLog();
            Assert.DoesNotContain("Init Success", missing);
            Assert.Contains("Error:", missing);

            byte[] table = File.ReadAllBytes(Path.Combine(shipped, "csv.byte"));
            table["csv ver".Length + 1] = 2; // the version that follows the header string
            File.WriteAllBytes(Path.Combine(config, "csv.byte"), table);
            Assert.Contains("DataManager:Init Failed!", InitLog());
        }
        finally
        {
            Engine.ProjectRoot = projectRoot;
            Directory.Delete(root, true);
        }
        Assert.Contains("DataManager:Init Success!", InitLog());
    }
}
