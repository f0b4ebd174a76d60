/*
 * Makes a hidden master camera the template for editor cameras and runs editor start-up. Awake
 * sets the camera controller's scene, caches the master camera's CameraWindow and
 * FrameImageEffect, deactivates it, and subscribes to the editor-opened and theme-changed events.
 * Each of these events starts Initialize, which waits for the camera controller's own
 * initialization and three more frames, then raises onInitialized.
 * AddEditorGameObjectsAndInitializeCamera copies the master camera's window, frame effect and
 * rendering settings onto another camera.
 */
using ALLETOR.TaskManager;
using System.Collections;
using UnityEngine;

/// <summary>
/// 3D编辑器
/// </summary>
public class Level3DEditorController : MonoBehaviour
{
    public GameObject       levelRoot;      //根节点
    public CameraController cameraController;

    /// <summary>
    /// Starting with an empty delegate lets Initialize invoke it even when nothing has subscribed.
    /// </summary>
    public  System.Action onInitialized = () => { };
    public  Camera        masterCamera;
    private CameraWindow  masterCameraWindow;
    private FrameImageEffect masterFrameImageEffect;

    private static Level3DEditorController instance;

    public static Level3DEditorController Instance
    {
        get
        {
            // Looks up the scene object on first use and caches it, and returns null if the scene
            // has none.
            if (instance == null)
            {
                instance = FindObjectOfType<Level3DEditorController>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        cameraController.scene = Scenes.LevelEditor;
        masterCameraWindow = masterCamera.GetComponent<CameraWindow>();
        masterFrameImageEffect = masterCamera.GetComponent<FrameImageEffect>();
        // The master camera only supplies settings, so it is hidden at once.
        masterCamera.gameObject.SetActive(false);

        LevelEditorController.Instance.onLevelEditorOpenedEvent += OnLevelEditorOpenedEvent;
        LevelEditorController.Instance.onChangedThemeEvent += OnLevel3DEditorInitialized;
    }

    private void OnDestroy()
    {
        LevelEditorController.Instance.onLevelEditorOpenedEvent -= OnLevelEditorOpenedEvent;
        LevelEditorController.Instance.onChangedThemeEvent -= OnLevel3DEditorInitialized;
    }

    public void AddEditorGameObjectsAndInitializeCamera(Camera gCamera)
    {
        // Each call adds a new CameraWindow and FrameImageEffect to the given camera.
        var cameraWindow = gCamera.gameObject.AddComponent<CameraWindow>();
        var frameEffect = gCamera.gameObject.AddComponent<FrameImageEffect>();

        cameraWindow.layer = masterCameraWindow.layer;
        cameraWindow.module = masterCameraWindow.module;
        frameEffect.material = masterFrameImageEffect.material;
        frameEffect.activeColor = masterFrameImageEffect.activeColor;
        frameEffect.inactiveColor = masterFrameImageEffect.inactiveColor;
        // Initialize is called after the material and colours have been copied.
        frameEffect.Initialize();
        gCamera.cullingMask = masterCamera.cullingMask;
        gCamera.depth = masterCamera.depth;
        gCamera.clearFlags = masterCamera.clearFlags;
    }

    public IEnumerator Initialize()
    {
        // Waits for the camera controller's coroutine to finish before the frame waits start.
        yield return StartCoroutine(cameraController.Initialize());
        yield return null;
        yield return null;
        yield return null;

        // Fires once per run, and each triggering event starts its own run.
        onInitialized();
    }

    private void OnLevel3DEditorInitialized(ThemeId id)
    {
        StartCoroutine(Initialize());
    }

    private void OnLevelEditorOpenedEvent()
    {
        StartCoroutine(Initialize());
    }
}
