/*
 * Base for components that follow the quality settings. Start subscribes to QualityManager and
 * applies the current settings at once, and OnDestroy unsubscribes, so subclasses cache their
 * targets before calling base.Start.
 */
using UnityEngine;

public abstract class QualityCheck : MonoBehaviour
{
    private QualityManager qualityManager;

    protected virtual void Start()
    {
        qualityManager = QualityManager.Instance;
        if (qualityManager == null)
        {
            Logger.LogWarning("QualityManager is null!");
            return;
        }

        qualityManager.onQualityChanged += OnQualityChanged;
        UpdateQuality(qualityManager.GetQuality());
    }

    /// <summary>
    /// Ignores the passed data and re-reads GetQuality, which reflects the saved preset.
    /// </summary>
    private void OnQualityChanged(QualitySettingsData qualitySettingsData)
    {
        UpdateQuality(qualityManager.GetQuality());
    }

    public abstract void UpdateQuality(QualitySettingsData qsd);

    protected virtual void OnDestroy()
    {
        if (qualityManager != null)
        {
            qualityManager.onQualityChanged -= OnQualityChanged;
        }
    }
}
