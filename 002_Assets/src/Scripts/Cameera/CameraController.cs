/*
 * Keeps a camera rig a set offset away from a tracked point and turns it gradually to face that
 * point: the ball in game, or the last selected tile in the level editor. Awake chooses the
 * starting offset. Initialize records the root position, replaces the child camera with the
 * theme's camera and places the rig once. LateUpdate then repositions it each frame. CameraLerpPos
 * blends the offsets over time, and PositionCamera reads them on later frames.
 */
using UnityEngine;
using System.Collections;

public class CameraController : AbsBehaviour<CameraController> {

	public Vector3 cameraOffset = new Vector3(-4f, 5f, -4f);
	public Vector3 cameraIntroOffset = new Vector3(-7f, 5f, -7f);
	public Vector3 ballPosOffset = Vector3.zero;
	public float cameraRotLerpSpeed = 5f;
	public float musicSelectOffsetX = -567f;
	public float musicSelectTime = 1.5f;
	public float laneSwitchDuration = 0.5f;
	public float fallStartDelayTime = 0.15f;
	public Scenes scene = Scenes.Ingame;

	Vector3 _cameraOffset;
	Vector3 _ballPosOffset;
	Vector3 moverPosition;
	Vector3 previousPosition;
	Transform cameraRoot;
	public Camera gameCamera;
	private IEnumerator camCoroutine;

	bool firstFrame = true;

	void Awake() {
		cameraRoot = transform.GetChild(0);

		_cameraOffset = cameraOffset;

		// In game the rig starts at the wider intro offset; CameraLerpPos can later blend it
		// toward another offset.
		if(scene == Scenes.Ingame){
			_cameraOffset = cameraIntroOffset;
		}

		_ballPosOffset = ballPosOffset;
	}

	public IEnumerator Initialize() {
		moverPosition = cameraRoot.position;
		previousPosition = moverPosition;

		SpawnCamera();
		PositionCamera();

		yield return null;
	}

	void SpawnCamera() {
		ThemeData theme = null;

		theme = PrefabDatabase.Instance.GetThemeForId(GetTheme());

		if (theme != null && theme.gameCamera != null) {
			// Removes the existing child camera so only the theme's camera remains; when the theme
			// or its camera is null, the existing camera is kept.
			if (GetComponentInChildren<Camera>() != null) {
				Destroy(GetComponentInChildren<Camera>().gameObject);
			}			

			gameCamera = Instantiate(theme.gameCamera);
			gameCamera.transform.SetParentAndZero(cameraRoot);

			// An event mask of zero stops this camera from sending mouse events to objects.
			gameCamera.eventMask = 0;

			if (scene == Scenes.LevelEditor) {
				Level3DEditorController.Instance.AddEditorGameObjectsAndInitializeCamera(gameCamera);
			}

			if (scene != Scenes.LevelEditor) { 
				gameCamera.farClipPlane *= QualityManager.Instance.GetQuality().gameCameraFarMultiply;
			}
		}
	}

	void LateUpdate() {
		if(scene == Scenes.Ingame){
			// Positioning waits until the controller and ball exist and the game has left
			// Initialized; in FinishedFailed the camera stays where it last was.
			if (GameController.Instance == null
				|| GameController.Instance.ballController.ball == null
				|| GameController.Instance.state == GameState.Initialized) {
				return;
			}
		}

		if (scene == Scenes.Ingame && GameController.Instance.state != GameState.FinishedFailed) {
			PositionCamera();
		}

		if(scene == Scenes.LevelEditor) {
			PositionCamera();
		}
	}

	void PositionCamera() {
		float x = GetBallPosition().x;
		float y = GetBallPosition().y;
		float z = GetBallPosition().z;


		Vector3 ballPos = new Vector3(x,y,z);
		moverPosition = ballPos + _cameraOffset;
		transform.position = moverPosition;

		// Position snaps at once, but rotation covers only part of the remaining angle each frame:
		// at 60 fps, Time.deltaTime * 5 is about 0.083.
		Quaternion rot = Quaternion.LookRotation((ballPos + _ballPosOffset) - transform.position);
		transform.rotation = Quaternion.Lerp(transform.rotation, rot,  Time.deltaTime * 5f);
		previousPosition = moverPosition;
	}

	private Vector3 GetBallPosition()
	{
		if (scene == Scenes.Ingame) {
			return new Vector3(GameController.Instance.ballController.ball.lineX, GameController.Instance.ballController.ball.lineY, GameController.Instance.ballController.ball.lineZ);
		}
		else {
			return LevelEditorController.Instance.GetWorldCoordsForPosition (Level2DEditorController.Instance.lastSelectedTileData).position;
		}
	}

	private Quaternion GetBallRotation()
	{
		if (scene == Scenes.Ingame) {
			return GameController.Instance.ballController.ball.rotation;
		}
		else {
			return LevelEditorController.Instance.GetWorldCoordsForPosition (Level2DEditorController.Instance.lastSelectedTileData).rotation;
		}
	}

	private ThemeId GetTheme()
	{
		if (scene == Scenes.Ingame) {
			return GameController.Instance.levelController.level.Theme;
		}
		else {
			return LevelEditorController.Instance.ThemeID;
		}
	}

	public void CameraLerpPos(Vector3 newPos, Vector3 newBallPos, float time){
		
		// Stops a running blend so two coroutines never write the offsets at the same time.
		if(camCoroutine != null) {
			StopCoroutine(camCoroutine);
		}

		camCoroutine = ICameraLerpPos(newPos, newBallPos, time);

		StartCoroutine(camCoroutine);
	}

	public IEnumerator ICameraLerpPos(Vector3 newPos, Vector3 newBallPos, float time){

		float timer = 0f;

		while(timer<1){
			timer += Time.deltaTime/time;

			// Lerps from the already-moved offset with a growing t, so the motion eases out and
			// ends on the target when timer reaches 1; with time 1.5 at 60 fps, timer grows about
			// 0.011 per frame, roughly 90 frames.
			_cameraOffset = Vector3.Lerp(_cameraOffset, newPos, timer);
			_ballPosOffset = Vector3.Lerp(_ballPosOffset, newBallPos, timer);
			
			yield return null;
		}
	}

	
}
