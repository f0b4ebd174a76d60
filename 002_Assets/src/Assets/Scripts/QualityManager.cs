/*
 * Holds the low, medium and high settings and raises onQualityChanged whenever settings are
 * applied. The current settings are those selected by the preset saved through SaveManager, with
 * medium as the fallback. Awake registers the resolution, outline and ramp handlers and fires them
 * once. SetQuality saves a new preset, sets the frame rate and raises the event, which the
 * QualityCheck components respond to.
 */
using UnityEngine;
using System;
using UnityEngine.Rendering;

public class QualityManager : MonoBehaviour
{
    public QualitySettingsData lowPreset;
    public QualitySettingsData mediumPreset;
    public QualitySettingsData highPreset;

    public Action<QualitySettingsData> onQualityChanged;

    private static QualityManager instance;

    /// <summary>
    /// A shared empty handler, so onQualityChanged is never null when invoked.
    /// </summary>
    private static Action<QualitySettingsData> any;

    public static QualityManager Instance
    {
        get
        {
            // ReferenceEquals bypasses Unity's overloaded null check, so once an instance is found
            // the lookup is not repeated, even after that object is destroyed.
            if (object.ReferenceEquals(instance, null))
            {
                instance = FindObjectOfType<QualityManager>();
            }

            return instance;
        }
    }

    public QualityManager()
    {
        if (any == null)
        {
            any = (a) => { };
        }

        // Every instance starts from the same no-op delegate. Each += then builds a new combined
        // delegate and leaves the shared one unchanged.
        onQualityChanged = any;
    }

    void Awake()
    {
        instance = this;

        onQualityChanged += SetResolution;
        onQualityChanged += SetOutlineShader;
        onQualityChanged += SetRampShader;
        // Applied once here so that resolution and shader state match the stored preset before any
        // change is made.
        onQualityChanged(GetQuality());
    }

    private void SetRampShader(QualitySettingsData qsd)
    {
        if (qsd.useRamp)
        {
            PostRenderEffect.EnableRamp();
        }
        else
        {
            PostRenderEffect.DisableRamp();
        }
    }

    private void SetOutlineShader(QualitySettingsData qsd)
    {
        if (qsd.outline)
        {
            PostRenderEffect.EnableOutline();
        }
        else
        {
            PostRenderEffect.DisableOutline();
        }
    }

    private void SetResolution(QualitySettingsData preset)
    {
        GetScreenDim(out int w, out int h);
        Debuger.Log(LOGID.Old, "Display  is [" + w + "x" + h + "]");

        // Screens smaller than 1280x720 in either dimension keep their size.
        if (w < 1280 || h < 720)
        {
            Debuger.Log(LOGID.Old, "Screen in if [" + Screen.width + "x" + Screen.height + "] >> RETURN");
            return;
        }

        float currMultiplier = preset.resolutionMultiplier;

        int newWidth = Mathf.CeilToInt(w * currMultiplier);
        int newHeight = Mathf.CeilToInt(h * currMultiplier);

        // When both sides fall below 1280x720 after scaling, the multiplier is reset so the width
        // becomes 1280. For example, 1920x1080 at 0.5 gives 960x540, so the multiplier becomes
        // 1280/1920 and the result is about 1280x720.
        if (newWidth < 1280 && newHeight < 720)
        {
            currMultiplier = 1280.0f / w;
            newWidth = Mathf.CeilToInt(w * currMultiplier);
            newHeight = Mathf.CeilToInt(h * currMultiplier);
        }

        Debuger.Log(LOGID.Old, "Resolution is [" + newWidth + "x" + newHeight + "]");

        Screen.SetResolution(newWidth, newHeight, true);
    }

    public static void GetScreenDim(out int w, out int h)
    {
        // Reads the default display's pixel size through Unity's Android Java bridge.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaClass jc2 = new AndroidJavaClass("android.util.DisplayMetrics");
        AndroidJavaObject jo = new AndroidJavaObject("android.util.DisplayMetrics");

        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject wm = currentActivity.Call<AndroidJavaObject>("getWindowManager");
        AndroidJavaObject display = wm.Call<AndroidJavaObject>("getDefaultDisplay");

        display.Call("getMetrics", jo);
        h = jo.Get<int>("heightPixels");
        w = jo.Get<int>("widthPixels");
    }

    public QualitySettingsData GetQuality()
    {
        // Return default
        if (SaveManager.Instance == null)
        {
            return GetDefaultQuality();
        }

        QualitySettingsData setting = GetQuality(SaveManager.Instance.GetQualityPreset());
        if (setting == null)
        {
            setting = GetDefaultQuality();
        }

        return setting;
    }

    public void SetQuality(QualityPreset preset)
    {
        switch (preset)
        {
            case QualityPreset.Low:
                SetQuality(lowPreset);
                break;

            case QualityPreset.Medium:
                SetQuality(mediumPreset);
                break;

            case QualityPreset.High:
                SetQuality(highPreset);
                break;
        }
    }

    private QualitySettingsData GetQuality(QualityPreset preset)
    {
        switch (preset)
        {
            case QualityPreset.Low:
                return lowPreset;

            case QualityPreset.Medium:
                return mediumPreset;

            case QualityPreset.High:
                return highPreset;
        }

        // Unknown presets give null, and the public GetQuality then falls back to medium.
        return null;
    }

    private void SetQuality(QualitySettingsData settings)
    {
        SaveManager.Instance.SetQualityPreset(settings.preset);
        // The preset is saved first because GetQuality reads it back, so the frame rate and any
        // subscriber that calls GetQuality see the new settings.
        Application.targetFrameRate = GetQuality().targetFPS;
        onQualityChanged(settings);
    }

    private QualitySettingsData GetDefaultQuality()
    {
        return mediumPreset;
    }
}
