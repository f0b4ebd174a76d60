/*
 * Ties the blur flag of this object's CurvedListRawImage to the quality settings; the component is
 * cached before base.Start, which applies the settings at once.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class QualityCheckBlur : QualityCheck
{
    private CurvedListRawImage curvedListRawImage;

    protected override void Start()
    {
        curvedListRawImage = GetComponent<CurvedListRawImage>();
        base.Start();
    }

    public override void UpdateQuality(QualitySettingsData qsd)
    {
        curvedListRawImage.needToBlur = qsd.showBlur;
    }
}
