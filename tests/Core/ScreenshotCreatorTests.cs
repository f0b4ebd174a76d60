using System.IO;
using UnityEngine;
using Xunit;

public class ScreenshotCreatorTests
{
    [Fact]
    public void F12WritesAPngUnderTheDataFolder()
    {
        string data = GameHost.UseFreshDataFolder();
        var go = new GameObject("Screenshots");
        var creator = go.AddComponent<ScreenshotCreator>();
        creator.camerasInOrder = new[] { go.AddComponent<Camera>() };
        creator.resWidth = 40;
        creator.resHeight = 30;

        Input.Press(KeyCode.F12);
        GameHost.Frames(2);

        string[] shots = Directory.GetFiles(Path.Combine(data, "Screenshots"), "*40x30.png");
        Assert.Single(shots);
        byte[] png = File.ReadAllBytes(shots[0]);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
        Object.DestroyImmediate(go);
    }
}
