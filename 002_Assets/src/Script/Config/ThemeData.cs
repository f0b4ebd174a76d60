/*
 * Inspector-editable set of camera, background and materials that belong to one theme.
 */
using UnityEngine;
using RGUI.Data;

[System.Serializable]
public class ThemeData
{
    public ThemeId theme;
    public Camera gameCamera;
    public Background background;
    public Material platformGlow;
    public Material glow;
    public Material belowPlatformMaterial;
    public ThemeData() { }

}
