using UnityEngine;
using Xunit;

// A preset chosen in the options (DlgOptions calls QualityManager.SetQuality) reaches every live QualityCheck.
public class QualityPresetTests
{
    [Fact]
    public void PresetChangedInTheOptionsAppliesTheChecks()
    {
        GameHost.UseFreshDataFolder();
        PlayerPrefs.DeleteAll();
        var quality = Object.Instantiate(Resources.Load<QualityManager>("Quality Manager"));
        var checks = new GameObject("Checks");
        var particles = new GameObject("Particles");
        particles.transform.SetParent(checks.transform);
        particles.AddComponent<ParticleSystem>();
        checks.AddComponent<QualityCheckParticles>().particleType = QualityCheckParticles.ParticleEnum.blobBirthAndDeathParticles;
        Animator animator = checks.AddComponent<Animator>();
        checks.AddComponent<QualityCheckAnimator>().animatorType = QualityCheckAnimator.AnimatorEnum.mainMenuAnimations;
        try
        {
            GameHost.Frames(2);   // first start: hardware detection picks Low
            Assert.False(particles.activeSelf);
            Assert.False(animator.enabled);

            QualityManager.Instance.SetQuality(QualityPreset.Medium);
            Assert.False(particles.activeSelf);   // birth/death particles only on High
            Assert.True(animator.enabled);
            QualityManager.Instance.SetQuality(QualityPreset.High);
            Assert.True(particles.activeSelf);
            Assert.Equal(60, Application.targetFrameRate);
            Assert.Equal(QualityPreset.High, SaveManager.Instance.GetQualityPreset());
        }
        finally
        {
            Object.DestroyImmediate(checks);
            Object.DestroyImmediate(quality.gameObject);
        }
    }
}
