/*
 * Serializable set of quality switches and numbers forming one preset. QualityManager keeps three
 * of these, and each QualityCheck component reads its own flag. The field initializers are the
 * defaults for new instances.
 */
using FullSerializer;
using UnityEngine;

[fsObject]
[System.Serializable]
public class QualitySettingsData
{
    public QualityPreset preset;
    public int environmentLOD;

    public int tileLOD;

    [Header("Char customization / selection")] public bool showBlur = true;

    [Header("MainMenu")] public int targetFPS = 30;
    public bool showMenuParticles = true;
    public bool showMenuAnimations = true;

    [Header("WorldMap")] public bool showLineRenderer = true;

    [Header("InGame")] public bool showBlobParticles = true;
    public bool showBlobBirthDeathParticles = true;
    public bool animatePickups = true;
    public bool groundShader = true;
    public bool backgroundShader = true;
    public bool platformParticles = true;

	/// <summary>
	/// Kept as squares: 20*20 = 400 and 15*15 = 225.
	/// </summary>
	public float glowMaxDistanceSqr = 20*20;
	public float glowFadeDistanceSqr = 15*15;


	public float gameCameraFarMultiply = 1f;
	public bool cameraInGameParticle = true;
    [Header("Other")] public bool showEnvironmentParticles = true;
    public bool showEnvironmentAnimations = true;
    public bool coinParticle = true;
    public bool outline = true;
    /// <summary>
    /// Multiplies the native screen size in QualityManager.SetResolution, where 1 keeps the size
    /// unchanged.
    /// </summary>
    public float resolutionMultiplier = 1;
    public bool useRamp = true;
}
