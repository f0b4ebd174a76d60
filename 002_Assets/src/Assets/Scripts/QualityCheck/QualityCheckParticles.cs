/*
 * Shows or hides a ParticleSystem's GameObject according to one quality flag chosen by
 * particleType. Start looks for the system on this object and then in its children, and caches it
 * before base.Start applies the current settings. Later changes arrive through the subscription
 * made in the base class.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class QualityCheckParticles : QualityCheck
{
    public enum ParticleEnum
    {
        mainMenuTopBottomAndShineParticles,
        blobJumpingParticles,
        blobBirthAndDeathParticles,
        environmentPrefabParticles,
        platformParticles,
        coinDisplayParticle,
        cameraInGameParticle
    }

    public ParticleEnum particleType;
    private ParticleSystem particleSystem;

    protected override void Start()
    {
        particleSystem = GetComponent<ParticleSystem>();

        if (particleSystem == null)
        {
            particleSystem = GetComponentInChildren<ParticleSystem>();
        }

        base.Start();
    }

    public override void UpdateQuality(QualitySettingsData qsd)
    {
        // Each particleType value reads its own flag from the settings; for example,
        // coinDisplayParticle reads coinParticle.
        switch (particleType)
        {
            case ParticleEnum.mainMenuTopBottomAndShineParticles:
                // If the system is on this same GameObject, SetActive(false) also deactivates this
                // component. The event subscription remains, though, so a later quality change can
                // switch it back on.
                particleSystem.gameObject.SetActive(qsd.showMenuParticles);
                break;
            case ParticleEnum.blobJumpingParticles:
                particleSystem.gameObject.SetActive(qsd.showBlobParticles);
                break;
            case ParticleEnum.blobBirthAndDeathParticles:
                particleSystem.gameObject.SetActive(qsd.showBlobBirthDeathParticles);
                break;
            case ParticleEnum.environmentPrefabParticles:
                particleSystem.gameObject.SetActive(qsd.showEnvironmentParticles);
                break;
            case ParticleEnum.platformParticles:
                particleSystem.gameObject.SetActive(qsd.platformParticles);
                break;
            case ParticleEnum.coinDisplayParticle:
                particleSystem.gameObject.SetActive(qsd.coinParticle);
                break;
            case ParticleEnum.cameraInGameParticle:
                particleSystem.gameObject.SetActive(qsd.cameraInGameParticle);
                break;
        }
    }
}
