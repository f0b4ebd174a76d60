/*
 * Pushes a camera's colour, fog, lighting and "bend" settings into global shader properties, and
 * after the camera renders it draws a textured quad with an animated overlay. Awake files the
 * instance into one of three static slots by GameObject name, subscribes it to a shared bend
 * toggle and caches shader property IDs. Refresh copies every serialized value to the shader
 * globals, and each bend toggle reruns it on all subscribed instances. OnPostRender drives a
 * sprite-sheet or scrolling animation on a private material built from the "Scribe/PostRender"
 * shader.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ScribeHeroes.Utils;

[ExecuteInEditMode]
public class PostRenderEffect : MonoBehaviour
{

    /// <summary>
    /// Static slots are filled in Awake by GameObject name, so the last instance to wake with a
    /// given name wins its slot.
    /// </summary>
    public static PostRenderEffect normalEffect;
    public static PostRenderEffect worldmapEffect;
    public static PostRenderEffect pelvivelEffect;


    public bool refreshRuntime = false;
    public float globalOutLineWidth = 1;

    [Header("Effect variables")]
    [SerializeField] private Vector3 rgbModifier = Vector3.one;
    [SerializeField] private Vector3 bscModifier = Vector3.one;
    [SerializeField] private Vector2 tintScale = Vector2.one;
    [SerializeField] private Vector3 tintColor = Vector3.one;
    public Vector3 RGBModifier { get { return rgbModifier; } }
    public Vector3 BSCModifiers { get { return bscModifier; } }
    public Vector2 TintScale { get { return tintScale; } }
    public Vector3 TintColor { get { return tintColor; } }
    [SerializeField] private Vector2 distantSat = new Vector2(1.0f, 0.0f);
    public Vector2 DistantSaturation { get { return distantSat; } }

    [SerializeField] private Texture themeCubemap;
    [SerializeField] private Color ambientColor;

    int idCube, idAmbient;

    public PostRenderData effectParams;

    [Header("Fog variables")]

    [SerializeField] private float fogStart;
    [SerializeField] private float fogEnd;
    [SerializeField] private float FogCamStart;
    [SerializeField] private float FogCamEnd;
    [SerializeField] private Color fogColor;
    [SerializeField] private Color FogCamColor;

    [Header("Fog Quality Settings")]
    [SerializeField]
    private float FogCamEndLow;
    [SerializeField]
    private float FogCamStartLow;
    [SerializeField]
    private float FogCamEndMedium;
    [SerializeField]
    private float FogCamStartMedium;
    [SerializeField]
    private float FogCamEndHigh;
    [SerializeField]
    private float FogCamStartHigh;

    private int idFogStart;
    private int idFogDistance;
    private int idFogColor;
    private int idFogCamStart;
    private int idFogFogCamEnd;
    private int idFogCamColor;

    [Header("Bend variables")]
    public bool StartOff = false;

    /// <summary>
    /// When off is false, Refresh sends these bend values to the globals of the same names. When
    /// off is true, six of them are zeroed instead, and RefOff and Dance are left as they were last
    /// set.
    /// </summary>
    public Vector3 RefOff;
    public Vector3 Dance;
    public float HOff = 0;
    public float ZOff = 0;
    public float ZOn = 0;
    public float XScale;
    public float YCor;
    public float ZCor;


    int idRefOff, idDance, idHOff, idZOff, idZOn, idXScale, idYCor, idZCor;

    public float lightOffOnX = 0.9f;
    public float minimumLight = 0.3f;

    int idLightOff, idMinLight;

    /// <summary>
    /// Countdown and frame index for the step animation; OnEnable resets both.
    /// </summary>
    private float texSegmentCurrTime = 0;
    private int startSegment = 0;
    private Mesh planeMesh;
    private Material matPostRender;

    private Camera mainCam;
    private Matrix4x4 mat;

    private int idColor, idMainTex, idMainTexST, idColorDrops, idDrops, idDropsST, idSpeed, idSpeed2, idDistantSat;
    private int idRGBModifier, idBSCModifier, idTintColorModifier, idTintScaleModifier;

    /// <summary>
    /// Builds a quad from two triangles spanning -width..width and -height..height at z 0.01, with
    /// UVs from (0,0) at the lower left to (1,1) at the upper right.
    /// </summary>
    private Mesh CreateMesh(float width, float height)
    {

        Mesh m = new Mesh();
        m.name = "ScriptedMesh";

        m.vertices = new Vector3[] {
                        new Vector3(-width, -height, 0.01f),
                        new Vector3(width, -height, 0.01f),
                        new Vector3(width, height, 0.01f),
                        new Vector3(-width, height, 0.01f)
                    };


        m.uv = new Vector2[] {
                        new Vector2 (0, 0),
                        new Vector2 (1, 0),
                        new Vector2 (1, 1),
                        new Vector2 (0, 1)
                    };


        m.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        return m;
    }

    /// <summary>
    /// Only lowers the global shader LOD ceiling, so subshaders with a LOD above 1000 are skipped;
    /// which of them draw outlines depends on the shaders.
    /// </summary>
    public static void DisableOutline()
    {
        Shader.globalMaximumLOD = 1000;
    }

    public static void EnableOutline()
    {
        Shader.globalMaximumLOD = 10000;
    }

    public static void EnableRamp()
    {
        Shader.EnableKeyword("USE_RAMP");
    }

    public static void DisableRamp()
    {
        Shader.DisableKeyword("USE_RAMP");
    }

    /// <summary>
    /// Starts as a no-op lambda so it is never null; invoking it before any instance subscribes
    /// does nothing.
    /// </summary>
    private static System.Action<bool> bendOff = (a) => { };

    // на начало любого эпизода надо выключить кривизну, а потом включить, как все грузятся
    public static bool off = false;
    /// <summary>
    /// Each subscribed instance sets the shared off flag and reruns Refresh, and the globals are
    /// zeroed here as well, so they end up zero even when no instance is subscribed.
    /// </summary>
    public static void BendOff()
    {
        bendOff(true);
        Shader.SetGlobalFloat(Shader.PropertyToID("_HOff"), 0);
        Shader.SetGlobalFloat(Shader.PropertyToID("_ZOff"), 0);
        Shader.SetGlobalFloat(Shader.PropertyToID("_ZOn"), 0);
        Shader.SetGlobalFloat(Shader.PropertyToID("_XScale"), 0);
        Shader.SetGlobalFloat(Shader.PropertyToID("_YCor"), 0);
        Shader.SetGlobalFloat(Shader.PropertyToID("_ZCor"), 0);
    }

    public static void BendOn()
    {
        bendOff(false);
    }

    /// <summary>
    /// off is static, so the last call decides the bend state for every instance.
    /// </summary>
    void OnBendOff(bool value)
    {
        off = value;

        Refresh();
    }

    /// <summary>
    /// Reapplies every serialized setting to the shader globals. It has to be called again after
    /// fields change, because nothing else copies them.
    /// </summary>
    public void Refresh()
    {
        Shader.SetGlobalFloat("_GlobalOutlineW", globalOutLineWidth);

        SetShaderVariables(rgbModifier, bscModifier, tintScale, tintColor);

        Shader.SetGlobalColor(idAmbient, ambientColor);

        Shader.SetGlobalFloat(idFogStart, fogStart);
        Shader.SetGlobalFloat(idFogDistance, fogEnd);
        Shader.SetGlobalVector(idFogColor, fogColor);
        Shader.SetGlobalFloat(idFogCamStart, FogCamStart);
        Shader.SetGlobalFloat(idFogFogCamEnd, FogCamEnd);
        Shader.SetGlobalVector(idFogCamColor, FogCamColor);

        Shader.SetGlobalVector(idDistantSat, DistantSaturation);

        Shader.SetGlobalFloat(idLightOff, lightOffOnX);
        Shader.SetGlobalFloat(idMinLight, minimumLight);

        // Zeroing the bend values turns the bend off without touching the serialized fields, so
        // BendOn can later restore them through this same method.
        if (!off)
        {
            Shader.SetGlobalVector(idRefOff, RefOff);
            Shader.SetGlobalVector(idDance, Dance);
            Shader.SetGlobalFloat(idHOff, HOff);
            Shader.SetGlobalFloat(idZOff, ZOff);
            Shader.SetGlobalFloat(idZOn, ZOn);
            Shader.SetGlobalFloat(idXScale, XScale);
            Shader.SetGlobalFloat(idYCor, YCor);
            Shader.SetGlobalFloat(idZCor, ZCor);
        }
        else
        {
            Shader.SetGlobalFloat(idHOff, 0);
            Shader.SetGlobalFloat(idZOff, 0);
            Shader.SetGlobalFloat(idZOn, 0);
            Shader.SetGlobalFloat(idXScale, 0);
            Shader.SetGlobalFloat(idYCor, 0);
            Shader.SetGlobalFloat(idZCor, 0);
        }
    }

    void Awake()
    {
        // The name comparison is exact and case-sensitive, and any other name falls through to
        // normalEffect.
        if (gameObject.name.Equals("menu Main Camera"))
        {
            worldmapEffect = this;
        }

        else if (gameObject.name.Equals("Camera"))
        {
            pelvivelEffect = this;
        }

        else
        {
            normalEffect = this;
        }

        // Subscribing and then invoking at once makes every live instance adopt this instance's
        // StartOff value.
        PostRenderEffect.bendOff += this.OnBendOff;

        PostRenderEffect.bendOff(StartOff);

        // The RGB, BSC and tint IDs must be cached before SetShaderVariables runs, because until
        // then they are zero.
        InitShaderVariables();

        SetShaderVariables(rgbModifier, bscModifier, tintScale, tintColor);

        idCube = Shader.PropertyToID("_Cube");
        idAmbient = Shader.PropertyToID("_Ambient");

        Shader.SetGlobalColor(idAmbient, ambientColor);


        mainCam = this.GetComponent<Camera>();

        planeMesh = CreateMesh(1f, 1f);


        // Each instance owns its own material, so the per-frame SetVector and SetTexture calls do
        // not affect other cameras.
        matPostRender = new Material(Shader.Find("Scribe/PostRender"));

        idColor = Shader.PropertyToID("_Color");
        idMainTex = Shader.PropertyToID("_MainTex");
        idMainTexST = Shader.PropertyToID("_MainTex_ST");


        idColorDrops = Shader.PropertyToID("_ColorDrops");
        idDrops = Shader.PropertyToID("_Drops");
        idDropsST = Shader.PropertyToID("_Drops_ST");

        idSpeed = Shader.PropertyToID("speed");
        idSpeed2 = Shader.PropertyToID("speed2");

        idRefOff = Shader.PropertyToID("_RefOff");
        idDance = Shader.PropertyToID("_Dance");
        idHOff = Shader.PropertyToID("_HOff");
        idZOff = Shader.PropertyToID("_ZOff");
        idZOn = Shader.PropertyToID("_ZOn");
        idXScale = Shader.PropertyToID("_XScale");
        idYCor = Shader.PropertyToID("_YCor");
        idZCor = Shader.PropertyToID("_ZCor");

        idLightOff = Shader.PropertyToID("_LightFallOff");
        idMinLight = Shader.PropertyToID("_LightFallOffMinimum");

        idFogStart = Shader.PropertyToID("_YFogStart");
        idFogDistance = Shader.PropertyToID("_YFogDistance");
        idFogColor = Shader.PropertyToID("_YFogColor");
        idFogCamStart = Shader.PropertyToID("FogCamStart");
        idFogFogCamEnd = Shader.PropertyToID("FogCamEnd");
        idFogCamColor = Shader.PropertyToID("FogCamColor");
        idTintScaleModifier = Shader.PropertyToID("_tintScale");
        idDistantSat = Shader.PropertyToID("_camSat");
    }

    void Start()
    {
        StartCoroutine(SetQuality());
    }

    /// <summary>
    /// Waits three frames before reading the quality preset. If QualityManager.Instance is null or
    /// the preset is none of the three tiers, the serialized FogCamStart and FogCamEnd are kept.
    /// </summary>
    private IEnumerator SetQuality()
    {
        yield return null;
        yield return null;
        yield return null;

        if (QualityManager.Instance != null && QualityManager.Instance.GetQuality().preset == QualityPreset.Low)
        {
            // Only the fields change here; the new fog range reaches the shaders on the next
            // Refresh, from OnEnable, a bend toggle or an outside call.
            FogCamEnd = FogCamEndLow;
            FogCamStart = FogCamStartLow;
        }
        else if (QualityManager.Instance != null && QualityManager.Instance.GetQuality().preset == QualityPreset.Medium)
        {
            FogCamEnd = FogCamEndMedium;
            FogCamStart = FogCamStartMedium;
        }
        else if (QualityManager.Instance != null && QualityManager.Instance.GetQuality().preset == QualityPreset.High)
        {
            FogCamEnd = FogCamEndHigh;
            FogCamStart = FogCamStartHigh;
        }
    }
    void OnDestroy()
    {
    }

    /// <summary>
    /// Restarts the step animation at segment 0 with a full countdown, then reapplies the globals.
    /// </summary>
    void OnEnable()
    {
        startSegment = 0;
        texSegmentCurrTime = effectParams.texSegmentTime;

        Refresh();
    }

    void OnPostRender()
    {
        // texSegmentsX and texSegmentsY must be positive, because the integer % and / below divide
        // by texSegmentsX.
        int texSegments = effectParams.texSegmentsX * effectParams.texSegmentsY;

        if (effectParams.animType == AnimType.step)
        {

            float segmentX = 1.0f / (float)effectParams.texSegmentsX;
            float segmentY = 1.0f / (float)effectParams.texSegmentsY;

            // The timer falls by Time.fixedDeltaTime once per rendered frame, so the step rate
            // follows the frame rate, and at most one segment advances per frame.
            texSegmentCurrTime -= Time.fixedDeltaTime;

            if (texSegmentCurrTime <= 0.0f)
            {
                texSegmentCurrTime = effectParams.texSegmentTime;

                startSegment++;
            }

            if (startSegment >= texSegments)
            {
                startSegment = 0;
            }

            // Despite their names, yIndex is the column and xIndex the row. For example, with 4x2
            // segments and startSegment 5: column 5%4=1, row 5/4=1, so _Drops_ST becomes (0.25,
            // 0.5, 0.25, 0.5).
            int yIndex = startSegment % effectParams.texSegmentsX;
            int xIndex = startSegment / effectParams.texSegmentsX;

            matPostRender.SetVector(idDropsST, new Vector4(segmentX, segmentY, yIndex * segmentX, xIndex * segmentY));


        }

        if (effectParams.animType == AnimType.countinous)
        {
            // The continuous mode shows the whole drops texture and passes the two speed vectors
            // to the shader.
            matPostRender.SetVector(idDropsST, new Vector4(1, 1, 0, 0));
            matPostRender.SetVector(idSpeed, new Vector3(effectParams.animSpeed.x, effectParams.animSpeed.y, effectParams.animSpeed.z));
            matPostRender.SetVector(idSpeed2, new Vector3(effectParams.animSpeed2.x, effectParams.animSpeed2.y, effectParams.animSpeed2.z));
        }

        if (effectParams.animType == AnimType.none)
        {
            matPostRender.SetVector(idDropsST, new Vector4(1, 1, 0, 0));
        }

        matPostRender.SetTexture(idMainTex, effectParams.texture);
        matPostRender.SetColor(idColor, effectParams.color);

        matPostRender.SetTexture(idDrops, effectParams.textureDrops);
        matPostRender.SetColor(idColorDrops, effectParams.colorDrops);

        // SetPass must come after all the property sets so the pass uses this frame's values.
        // DrawMeshNow then draws the quad at once with an identity transform.
        matPostRender.SetPass(0);
        Graphics.DrawMeshNow(planeMesh, Vector3.zero, Quaternion.identity);
    }

    void InitShaderVariables()
    {
        idRGBModifier = Shader.PropertyToID("_RGBMOD");
        idBSCModifier = Shader.PropertyToID("_BSCMOD");
        idTintColorModifier = Shader.PropertyToID("_tintColor");
        idTintScaleModifier = Shader.PropertyToID("_tintScale");
    }

    public void ResetShaderVariables()
    {
        Shader.SetGlobalVector(idRGBModifier, Vector3.one);
        Shader.SetGlobalVector(idBSCModifier, Vector3.one);
        Shader.SetGlobalVector(idTintColorModifier, Vector3.one);
        // Tint scale resets to (1, -1), which differs from the serialized default of (1, 1).
        Shader.SetGlobalVector(idTintScaleModifier, new Vector2(1.0f, -1.0f));
    }

    public void SetShaderVariables(Vector3 rgb, Vector3 bsc, Vector2 tscale, Vector3 tcolor)
    {

        Shader.SetGlobalVector(idRGBModifier, rgb);
        Shader.SetGlobalVector(idBSCModifier, bsc);
        Shader.SetGlobalVector(idTintColorModifier, tcolor);
        Shader.SetGlobalVector(idTintScaleModifier, tscale);
    }

    /// <summary>
    /// Writes the same four properties to a single material instead of the globals, which needs the
    /// IDs from InitShaderVariables to be set already.
    /// </summary>
    public void SetShaderVariables(Material mat, Vector3 rgb, Vector3 bsc, Vector2 tscale, Vector3 tcolor)
    {

        mat.SetVector(idRGBModifier, rgb);
        mat.SetVector(idBSCModifier, bsc);
        mat.SetVector(idTintColorModifier, tcolor);
        mat.SetVector(idTintScaleModifier, tscale);
    }
}
