using UnityEngine;
using Xunit;

// The stage's environment (Resources "Environment Manager") at the preset's level of detail.
public class EnvironmentLODTests
{
    [Fact]
    public void LODCheckCombinesTheLevelsStaticChild_SwitchesWithThePreset_AndTakesTheLastLevelForAMissingOne()
    {
        GameHost.UseFreshDataFolder();
        PlayerPrefs.DeleteAll();
        var quality = Object.Instantiate(Resources.Load<QualityManager>("Quality Manager"));
        GameHost.Frames(2);   // first start: hardware detection picks Low
        var env = Object.Instantiate(Resources.Load<EnvironmentManager>("Environment Manager"));
        try
        {
            GameHost.Frames(2);   // the check's Start makes the level, whose own checks start a frame later
            var lod = env.GetComponentInChildren<QualityCheckEnvironmentLOD>();
            Transform level = lod.transform.GetChild(0);
            Assert.True(level.Find("Static/Ground").GetComponent<MeshRenderer>().isPartOfStaticBatch);
            Assert.False(level.Find("Dust/Particles").gameObject.activeSelf);

            lod.worldmapEnvLODLevels.RemoveAt(2);   // no High level: High takes Medium
            QualityManager.Instance.SetQuality(QualityPreset.High);
            GameHost.Frames(2);
            level = lod.transform.GetChild(0);
            Assert.Equal(1, lod.transform.childCount);
            Assert.Equal("Medium(Clone)", level.name);
            Assert.True(level.Find("Static/Rocks").GetComponent<MeshRenderer>().isPartOfStaticBatch);
            Assert.True(level.Find("Dust/Particles").gameObject.activeSelf);
            Assert.True(level.Find("Windmill").GetComponent<Animator>().enabled);
        }
        finally
        {
            Object.DestroyImmediate(env.gameObject);
            Object.DestroyImmediate(quality.gameObject);
        }
    }
}
