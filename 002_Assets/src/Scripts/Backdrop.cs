/*
 * Keeps this background object horizontally under the ball each frame (or under the editor's last
 * selected tile when in editor mode), at either the camera's height or its own current height.
 * Initialize sets the editor flag that every camera and ball lookup below branches on, and it can
 * spawn a ground prefab whose horizontal collider footprint is stored in groundSize. Start waits
 * for a camera to exist and then gives the flare object to its Bloom component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Background : MonoBehaviour {
    public GameObject flarePosObject;
    public GameObject ground;
    [HideInInspector]
    private GameObject myGround;
    private float height;
    private bool isEditor;
    [HideInInspector]
    public Vector3 groundSize = Vector3.one;
    public bool followCameraHeight = true;
    public GameObject Ground
    {
        get
        {
            return myGround;
        }
    }
    /// <summary>
    /// Destroys any ground spawned by an earlier call first, so calling this again replaces the
    /// ground instead of adding another.
    /// </summary>
    public void Initialize(bool isEditor) {


        this.isEditor = isEditor;

        if (myGround != null) {
            Destroy(myGround);
        }
        if (ground != null) {
            myGround = Instantiate(ground);
            myGround.transform.position = Vector3.zero;
            myGround.transform.rotation = Quaternion.identity;
            // The ground prefab needs a BoxCollider on itself or a child, because its world bounds
            // give the footprint.
            Vector3 size = myGround.GetComponentInChildren<BoxCollider>().bounds.size;

            // Height is dropped, so bounds of 40×2×30 give groundSize (40, 0, 30).
            groundSize = new Vector3(size.x, 0f, size.z);


        }
    }


    void Start() {
        if (flarePosObject != null) {
            StartCoroutine(SetFlareNode());
        }

    }


    /// <summary>
    /// Polls once per frame, because the camera may not exist yet when Start runs. It assigns the
    /// flare node once and then ends.
    /// </summary>
    IEnumerator SetFlareNode() {
        while (!GetMainCamera()) {
            yield return null;
        }
        Bloom bloom = GetMainCamera().GetComponent<Bloom>();
        if (bloom) {
            bloom.flareNode = flarePosObject;
        }
    }

    /// <summary>
    /// Runs in LateUpdate so it follows the ball's position after this frame's movement.
    /// </summary>
    void LateUpdate() {
        if (GetMainCamera() && ExistsBall()) {
            height = followCameraHeight ? GetMainCamera().transform.position.y : transform.position.y;
            transform.position = new Vector3(GetBallPosition().x, height, GetBallPosition().z);
        }
    }

    Camera GetMainCamera() {
        if (isEditor) {
            return Level3DEditorController.Instance.cameraController.GetComponentInChildren<Camera>();
        }
        return Camera.main;
    }

    bool ExistsBall() {
        if (isEditor) {
            return LevelEditorController.Instance != null;
        }
        return GameController.Instance != null && GameController.Instance.ballController != null && GameController.Instance.ballController.ball != null;
    }

    Vector3 GetBallPosition() {
        if (isEditor) {
            return LevelEditorController.Instance.GetWorldCoordsForPosition(Level2DEditorController.Instance.lastSelectedTileData).position;
        }
        return GameController.Instance.ballController.ball.transform.position;
    }
}
