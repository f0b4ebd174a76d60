using UnityEngine;
using Xunit;

public class RenderTests
{
    [Fact]
    public void FirstStartStoresTheDetectedPresetOnce()
    {
        GameHost.UseFreshDataFolder();
        PlayerPrefs.DeleteAll();
        SaveManager.Instance.SetQualityPreset(QualityPreset.High);
        var quality = Object.Instantiate(Resources.Load<QualityManager>("Quality Manager"));
        GameHost.Frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay_HardwareDetection"));
        Assert.Equal(QualityPreset.Low, QualityManager.Instance.GetQuality().preset);
        Assert.False(QualityManager.Instance.GetQuality().outline);
        Object.DestroyImmediate(quality.gameObject);

        SaveManager.Instance.SetQualityPreset(QualityPreset.High);  // chosen in the options later
        quality = Object.Instantiate(Resources.Load<QualityManager>("Quality Manager"));
        GameHost.Frames(2);
        Assert.Equal(QualityPreset.High, QualityManager.Instance.GetQuality().preset);
        Object.DestroyImmediate(quality.gameObject);
    }

    [Fact]
    public void BatchIsRebuiltWithoutAHiddenMesh()
    {
        GameObject a = Quad("A", new Vector3(0, 0, 0)), b = Quad("B", new Vector3(1, 0, 0));
        BatchPosition batch = BatchPosition.InstanceWithTag("Environment");
        batch.Register(a.GetComponent<MeshFilter>(), a.GetComponent<MeshRenderer>());
        batch.Register(b.GetComponent<MeshFilter>(), b.GetComponent<MeshRenderer>());
        GameHost.Frames(1);
        MeshFilter combined = batch.GetComponentsInChildren<MeshFilter>()[0];
        Assert.Equal(8, combined.sharedMesh.vertices.Length);
        Assert.False(a.GetComponent<MeshRenderer>().enabled);  // drawn by the batch now

        a.GetComponent<Batchable>().SetVisible(false);
        GameHost.Frames(1);
        Assert.Equal(4, combined.sharedMesh.vertices.Length);
        Assert.Equal(new Vector3(1, 0, 0), combined.sharedMesh.vertices[0]);
        Object.DestroyImmediate(batch.gameObject);
        Object.DestroyImmediate(a);
        Object.DestroyImmediate(b);
    }

    static readonly Material ground = new Material(Shader.Find("Standard")) { name = "Ground" };

    static GameObject Quad(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        var mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right * 0.5f, Vector3.forward * 0.5f, new Vector3(0.5f, 0, 0.5f) }, triangles = new[] { 0, 2, 1, 1, 2, 3 } };
        go.AddComponent<MeshFilter>().sharedMesh = mesh;
        go.AddComponent<MeshRenderer>().sharedMaterial = ground;
        go.AddComponent<Batchable>().batchingTag = "Environment";
        return go;
    }
}
