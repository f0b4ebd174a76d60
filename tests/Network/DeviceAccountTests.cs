using System.IO;
using System.Linq;
using Client.UI;
using Elvizo;
using UnityEngine;
using Xunit;

// A player whose save files are gone: the device is the account, so the game's first start logs in to the account of
// the earlier play and offers its server copy (DlgAccountTips checks once, at the first login of a run: one test here).
public class DeviceAccountTests
{
    [Fact]
    public void ALostSaveLogsInToTheDevicesAccountAndItsServerCopyBringsTheProgressBack()
    {
        // the earlier play on this device: the tutorial done and the first stage unlocked, uploaded as the game uploads its save
        string device = SystemInfo.deviceUniqueIdentifier;
        new GameSaveDatabase();
        InGameSaveData earlier = InGameSaveData.CreateEmpty();
        earlier.Player.tutorialCompleted = true;
        earlier.Player.unlockedLevelIndex = 1;
        earlier.Player.coins = 1000;
        using (var before = new ProtocolPeer(device))
        {
            string data = "InGameSaveData@@@@@" + FixKeyEncryptor.Encrypt(GameSaveDatabase.Serialize(SaveDataType.InGameSaveData, earlier)) + "#####";
            before.Send(MSGID.CLIENT_DATA_SAVE, ClientDataSave.SerializeToBytes(new ClientDataSave { Data = data }));
            before.Send(MSGID.CLIENT_DATA_GET, new byte[0]);
            before.Read(MSGID.CLIENT_DATA_GET);
        }
        // the data folder keeps only the device id
        Assert.Equal(new[] { "DeviceId.txt" }, Directory.GetFiles(Application.persistentDataPath).Select(Path.GetFileName));

        GameHost.Boot();
        Assert.False(SaveManager.Instance.IsTutorialCompleted()); // a new save
        Assert.True(GameHost.Until(() => DlgAccountTips.singleton.IsVisible()));
        GameHost.Click("UIRoot/eTop/DlgAccountTips/Body/ServerData/ApplyServerDataButton", 1);
        Assert.True(GameHost.Until(() => GameHost.Menu != null && SaveManager.Instance.IsTutorialCompleted()));
        Assert.Equal(1, SaveManager.Instance.GetUnlockedLevelIndex());
        Assert.Equal(device, File.ReadAllText(Path.Combine(Application.persistentDataPath, "DeviceId.txt")));
    }
}
