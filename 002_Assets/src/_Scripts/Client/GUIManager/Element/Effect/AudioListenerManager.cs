/*
 * Keeps a singleton whose object is attached to a camera at zero local offset, so it sits exactly
 * on that camera. In Awake it attaches to the GUI camera, and AudioDatabase checks for this
 * instance before scaling 3D sound distances.
 */
using UnityEngine;
using ALLETOR.GuiManager;

public class AudioListenerManager : MonoBehaviour {


	private static AudioListenerManager instance;
    public GameObject lastAudioListenerCamera = null;

	/// <summary>
	/// Stays null until Awake has run.
	/// </summary>
	public static AudioListenerManager Instance{
		get{
			return instance;
		}
	}

	// Use this for initialization
	void Awake () {
        
        instance = this;
       
        SetTargetCam( GuiCamera.Instance.guiCamera.gameObject );
    }

	public void SetTargetCam(GameObject camera){
		// Parenting with worldPositionStays false, followed by the position and rotation reset,
		// places the object exactly on the camera.
		transform.SetParent(camera.transform, false);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
	}
}
