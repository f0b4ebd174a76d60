/*
 * Draws each editor camera's image through a private copy of a frame material. The frame takes one
 * color while that camera's module is the selected input module and another color otherwise.
 */
using UnityEngine;

[RequireComponent (typeof(CameraWindow))]
public class FrameImageEffect : MonoBehaviour
{

	public Material material;
	public Color activeColor;
	public Color inactiveColor;
	private CameraWindow cameraWindow;

    private Material m_material;

	int _frameColor;

	public void Initialize () {
        if ( material != null)
        {
            // A copy, so changing the frame color on one camera leaves the shared material asset
            // and the other cameras untouched.
            m_material = (Material)Instantiate(material);
        }
		_frameColor = Shader.PropertyToID ("_FrameColor");
		if (cameraWindow == null) {
			cameraWindow = GetComponent<CameraWindow> ();
		}
	}

	// Use this for initialization
	void Awake ()
	{
		Initialize ();
		LevelEditorInputManager.Instance.onChangedSelectedInputModule += SelectionChange;
	}

	void SelectionChange (SelectedModule old, SelectedModule actual) {
		if (cameraWindow == null) {
			return;
		}
		if (actual == cameraWindow.module) {
			m_material.SetColor (_frameColor, activeColor);
		} else {
			m_material.SetColor (_frameColor, inactiveColor);
		}
	}

    protected void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
		Graphics.Blit (source, destination, m_material);
    }
}
