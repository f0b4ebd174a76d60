/*
 * Moves and zooms an editor camera in response to input manager actions, but only while the input
 * manager's selected module is in the enabled list. Awake registers the singleton, resolves the
 * camera, records its start position for reset and subscribes to action events. Activation events
 * drive zoom, step moves, reset and pointer dragging. Deactivation of the drag action clears the
 * drag flag, so the next drag starts fresh. Inspector settings live in publicData, and runtime
 * drag state lives in data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 编辑器相机移动
/// 使用扩展方法处理接受指令
/// </summary>
public class LevelEditorCameraMover : MonoBehaviour
{
    // 相机
    public Camera myCamera;
    /// <summary>
    /// Zoom steps and limits default to 2D values, and Awake replaces two of them when type is
    /// Camera3D.
    /// </summary>
    public PublicLevelEditorCameraMoverData publicData;
    // 数据
    protected LevelEditorCameraMoverData data;

    // 实例
    private static LevelEditorCameraMover instance;
    /// <summary>
    /// 单例 实例
    /// </summary>
    public static LevelEditorCameraMover Instance { get { return instance; } }

    /// <summary>
    /// 移动速度
    /// </summary>
    public float Speed
    {
        get { return publicData.movingSpeed; }
        set { publicData.movingSpeed = value; }
    }

    /// <summary>
    /// 缩放
    /// </summary>
    public virtual void Zoom(bool zoomIn = true)
    {
        // Zooming in uses -1, so it shrinks orthographicSize or field of view, and zooming out
        // grows them.
        float symbol = !zoomIn ? 1 : -1;
        //缩放
        if (myCamera.orthographic)
        {
            myCamera.orthographicSize += symbol * publicData.cameraZoomOrthographicValue;
            // Orthographic size has only a lower bound. With the 3D settings (step 0.5, min 1), a
            // size of 1.2 zoomed in becomes 0.7 and is raised to 1.
            if (myCamera.orthographicSize < publicData.cameraOrthographicMinValue)
            {
                myCamera.orthographicSize = publicData.cameraOrthographicMinValue;
            }
        }
        else
        {
            myCamera.fieldOfView += symbol * publicData.cameraZoomPerspectiveValue;
            // The field of view is clamped to the range from min to max. With defaults of step 2
            // and range 10 to 90, a value of 11 zoomed in becomes 9 and is raised to 10.
            myCamera.fieldOfView = Mathf.Clamp(myCamera.fieldOfView,
                publicData.cameraPerspectiveMinValue,
                publicData.cameraPerspectiveMaxValue);
        }
    }

    /// <summary>
    /// 移动
    /// </summary>
    public virtual void MovingCamera(LevelEditorMovingType type)
    {
        // Steps are along world axes, not the camera's own axes, by movingSpeed per call (default
        // 100), and any other value leaves the camera still.
        switch (type)
        {
            case LevelEditorMovingType.Up:
                myCamera.transform.position += Vector3.up * publicData.movingSpeed;
                break;
            case LevelEditorMovingType.Down:
                myCamera.transform.position += Vector3.down * publicData.movingSpeed;
                break;
            case LevelEditorMovingType.Left:
                myCamera.transform.position += Vector3.left * publicData.movingSpeed;
                break;
            case LevelEditorMovingType.Right:
                myCamera.transform.position += Vector3.right * publicData.movingSpeed;
                break;
        }
    }

    /// <summary>
    /// 移动回默认位置
    /// </summary>
    public virtual void MoveToDefaultPosition()
    {
        // Returns to the position captured in Awake, not a position from any loaded level.
        myCamera.transform.position = data.defaultCameraPosition;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected virtual void Awake()
    {
        // The last instance to run Awake becomes the one that Instance returns.
        instance = this;

        data = new LevelEditorCameraMoverData();
        if (myCamera == null)
        {
            myCamera = GetComponent<Camera>();
        }
        // The position is recorded before any move, so it is the scene's start position.
        data.defaultCameraPosition = myCamera.transform.position;

        LevelEditorInputManager.Instance.onEditorActionActivated += OnEditorActionActivated;
        LevelEditorInputManager.Instance.onEditorActionDeactivated += OnEditorActionDeactivated;
        
        LevelEditorController.Instance.onLevelLoadedEvent += OnLevelLoadedEvent;

        var cameraWindow = GetComponent<CameraWindow>();
        // Adds the camera's own CameraWindow module to the enabled list unless it is already
        // there, so the camera always answers input for its own module.
        if (cameraWindow != null &&
            !publicData.enableSelectedModules.Contains(cameraWindow.module))
        {
            publicData.enableSelectedModules.Add(cameraWindow.module);
        }

        // A 3D camera uses a finer zoom step of 0.5 and a minimum orthographic size of 1, in place
        // of 30 and 50.
        if (publicData.type == CameraType.Camera3D)
        {
            publicData.cameraZoomOrthographicValue = 0.5f;
            publicData.cameraOrthographicMinValue = 1;
        }
    }

    private void OnLevelLoadedEvent(Level level)
    {
    }

    private void OnDestroy()
    {
        LevelEditorInputManager.Instance.onEditorActionActivated -= OnEditorActionActivated;
        LevelEditorInputManager.Instance.onEditorActionDeactivated -= OnEditorActionDeactivated;
    }

    /// <summary>
    /// 活动响应
    /// </summary>
    /// <param name="actionType"></param>
    protected virtual void OnEditorActionActivated(LevelEditorActionType actionType)
    {
        // Gate: the action is ignored unless the currently selected module appears in
        // enableSelectedModules.
        bool any = false;
        foreach (SelectedModule item in publicData.enableSelectedModules)
        {
            if (LevelEditorInputManager.Instance.SelectedModule == item)
            {
                any = true;
                break;
            }
        }
        if (any == false)
        {
            return;
        }

        if (actionType == LevelEditorActionType.ZoomIn)
        {
            Zoom();
        }

        else if (actionType == LevelEditorActionType.ZoomOut)
        {
            Zoom(false);
        }

        //移动
       
        if (actionType == LevelEditorActionType.CameraMoveDown)
        {
            MovingCamera(LevelEditorMovingType.Down);
        }

        else if (actionType == LevelEditorActionType.CameraMoveUp)
        {
            MovingCamera(LevelEditorMovingType.Up);
        }

        else if (actionType == LevelEditorActionType.CameraMoveLeft)
        {
            MovingCamera(LevelEditorMovingType.Left);
        }

        else if (actionType == LevelEditorActionType.CameraMoveRight)
        {
            MovingCamera(LevelEditorMovingType.Right);
        }

        //回到默认位置
        if (actionType == LevelEditorActionType.CameraDefaultPosition)
        {
            MoveToDefaultPosition();
        }

        //拖拽
        if (actionType == LevelEditorActionType.CameraMove)
        {
            // The first activation of a drag records the pointer and camera positions. Each later
            // activation, until deactivation, adds the difference between the recorded pointer
            // position and the current one.
            if (!data.movingCamera)
            {
                data.movingCamera = true;

                data.moveStartCameraPosition = myCamera.transform.position; ;
                data.moveStartScreenPosition = LevelEditorInputManager.GetPointerPositionInScreen(publicData.root, myCamera);
            }
            else
            {
                // The camera moves opposite to the pointer: if the pointer starts at (10,0,5) and
                // is now at (12,0,5), move is (-2,0,0).
                Vector3 move = data.moveStartScreenPosition - LevelEditorInputManager.GetPointerPositionInScreen(publicData.root, myCamera);
                // With the Y axis locked, only x and z of the offset are applied.
                if (publicData.isLockYAxis)
                {
                    move = new Vector3(move.x, 0, move.z);
                }
                myCamera.transform.position += move;
            }
        }
    }

    private void OnEditorActionDeactivated(LevelEditorActionType actionType)
    {
        //结束拖动相机
        if (actionType == LevelEditorActionType.CameraMove)
        {
            // Clearing the flag makes the next CameraMove activation record a new start point
            // instead of continuing from the old one.
            data.movingCamera = false;
        }
    }

    public enum CameraType
    {
        Camera2D,
        Camera3D
    }

    [Serializable]
    public class PublicLevelEditorCameraMoverData
    {
        public Transform root;
        public CameraType type;
        //可以移动的模块
        public List<SelectedModule> enableSelectedModules;
        
        //不允许改变Y轴
        public bool isLockYAxis;

        //移动速度
        [HideInInspector] public float movingSpeed = 100;

        // 正交视图缩放
        [HideInInspector] public float cameraZoomOrthographicValue = 30;
        [HideInInspector] public float cameraOrthographicMinValue = 50;

        //透视
        [HideInInspector] public float cameraZoomPerspectiveValue = 2;
        [HideInInspector] public float cameraPerspectiveMinValue = 10;
        [HideInInspector] public float cameraPerspectiveMaxValue = 90;
    }

    public class LevelEditorCameraMoverData
    {
        /// <summary>
        /// 默认相机位置
        /// </summary>
        public Vector3 defaultCameraPosition;
        /// <summary>
        /// 开始移动相机 屏幕位置
        /// </summary>
        public Vector3 moveStartScreenPosition;
        /// <summary>
        /// 开始移动相机位置
        /// </summary>
        public Vector3 moveStartCameraPosition;
        /// <summary>
        /// 正在移动相机
        /// </summary>
        public bool movingCamera;
    }
}
