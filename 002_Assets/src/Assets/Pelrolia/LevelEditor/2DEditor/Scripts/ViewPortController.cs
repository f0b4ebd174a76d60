/*
 * Splits the screen vertically into bands, one per scroll handle, and sizes each band's cameras to
 * fill it. Handles append their entries in their own Start; this Start waits two frames, saves the
 * list as the default, and Initialize assigns cameras to bands and applies the rects. Moves and
 * layout presets keep the boundary factors ascending. With more than three bands, the property
 * panel and vertical scroller are stretched between the third and fourth boundaries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ViewPortController : MonoBehaviour
{
    public RectTransform propertyPanel, verticalScroller;

	public const string LAYOUT_2D = "LAYOUT_2D";
	public const string LAYOUT_3D = "LAYOUT_3D";
	public const string LAYOUT_CURVY = "LAYOUT_CURVY";

    /// <summary>
    /// One band: factor is its bottom edge as a fraction of screen height, and the listed cameras
    /// are drawn in it.
    /// </summary>
    [System.Serializable]
    public class ScrollEntry
    {
        
        public ViewPortScrollbar scroller;
        public float factor;

        [Tooltip("EZ A KAMERA AZ ADOTT SCROLL ALATT VAN!!!!!!!")]
        public List<Camera> cam = new List<Camera>();
    }

    [HideInInspector]
    public List<ScrollEntry> scrollbars;
	List<ScrollEntry> defaultScrollbars;
    
    public void Initialize () {
        // Rebuilt from the saved default, so entries appended after it was saved are dropped.
        scrollbars = new List<ScrollEntry>(defaultScrollbars);
        LevelEditorMainGuiController.Instance.FindCams();

		List<CameraWindow> cams = new List<CameraWindow>(FindObjectsOfType<CameraWindow>());

		foreach (var item in scrollbars) {
			item.cam = new List<Camera>();
		}

        for (int i = 0; i < cams.Count; i++)
        {
			// A camera's layer is used as the index of its band, so it must be below the entry
			// count.
			scrollbars[cams[i].layer].cam.Add(cams[i].gameObject.GetComponent<Camera>());
        }

		this.scrollbars [0].scroller.StickToBottom ();

		Refresh ();
    }

    // Use this for initialization
    IEnumerator Start ()
    {
		yield return null;
		yield return null;
		defaultScrollbars = new List<ScrollEntry>(scrollbars);
        Initialize();
        Level3DEditorController.Instance.onInitialized += OnLevel3DEditorInitialized;
		LevelEditorInputManager.Instance.onEditorActionActivatedWithOtherdata += OnEditorActionActivated;
    }

	void OnLevel3DEditorInitialized () {
        Initialize();
	}

	void OnEditorActionActivated (LevelEditorActionType action, string otherData) {
		if (action == LevelEditorActionType.ChangeLayout) {
			switch (otherData) {
			case LAYOUT_2D:
				// Each preset keeps the four factors ascending, so Overlap stays false;
				// Refresh(true) also moves the handles.
				scrollbars[0].factor = 0;
				scrollbars[2].factor = 0.0792752f;
				scrollbars[1].factor = 0.03397508f;
				scrollbars[3].factor = 0.8138021f;
				break;
			case LAYOUT_3D:
						scrollbars[0].factor = 0;
						scrollbars[1].factor = 0.03397508f;
						scrollbars[2].factor = 0.6511891f;
						scrollbars[3].factor = 0.8138021f;
				break;
			case LAYOUT_CURVY:
                scrollbars[0].factor = 0;
                scrollbars[1].factor = 0.414496f;
                scrollbars[2].factor = 0.7678369f;
                scrollbars[3].factor = 0.8138021f;
                break;
			}
			Refresh(true);
		}
	}

    public bool OnScroll (float factor, int layer)
	{

		bool old = Overlap ();
		if (old) {
			return false;
		}
        // With factors 0, 0.3, 0.6, moving band 1 to 0.7 passes 0.6, so 0.3 is restored and false
        // is returned.
        float oldFactor = this.scrollbars[layer].factor;
		this.scrollbars [layer].factor = factor;
        if (Overlap())
        {
			this.scrollbars [layer].factor = oldFactor;
			return false;
        }
        else
        {
			Refresh();
			return true;
        }
    }
    /// <summary>
    /// True when any boundary lies above the next one; equal neighbours are allowed.
    /// </summary>
    bool Overlap () {
		for (int i = 1; i < scrollbars.Count; i++) {
			if (scrollbars [i - 1].factor > scrollbars [i].factor) {
				return true;
			}
		}
		return false;
	}
    /// <summary>
    /// Each camera rect runs from its band's factor to the next factor, or to the screen top for
    /// the last band; factors 0, 0.034, 0.079, 0.814 give band 2 a y of 0.079 and a height of
    /// 0.735.
    /// </summary>
    void Refresh (bool forceOnVisuals = false)
    {
        for (int i = 0; i < this.scrollbars.Count; i++)
		{
            for (int j = 0; j < scrollbars[i].cam.Count; j++)
            {
                if (scrollbars[i].cam == null)
                {
                    return;
                }

                Rect rect = this.scrollbars[i].cam[j].rect;
                rect.y = this.scrollbars[i].factor;
                if (i + 1 < this.scrollbars.Count)
                {
                    rect.height = Mathf.Abs(this.scrollbars[i].factor - this.scrollbars[i + 1].factor);
                }
                else
                {
                    rect.height = Mathf.Abs(1 - scrollbars[i].factor);
                }
                this.scrollbars[i].cam[j].rect = rect;

				// Also trims the same-index camera of the band below so it ends where this band
				// starts.
				if (i > 0) {
					Rect lastRect = scrollbars [i - 1].cam [j].rect;
					lastRect.height = Mathf.Abs (this.scrollbars [i].factor - this.scrollbars [i - 1].factor);
					scrollbars [i - 1].cam [j].rect = lastRect;
				}

				// Keeps the view3Dwidth to view3Dheight pixel ratio: a 1080 px screen height, a
				// band height of 0.5 and a 16 by 9 ratio give 540 px high and 960 px wide.
				if (scrollbars [i].cam [j].GetComponent<CameraWindow> ().module == SelectedModule.Editor3D) {
					Rect r = scrollbars [i].cam [j].rect;
					float reverseHeight = Screen.height * r.height;
					float newWidth = reverseHeight / LevelEditorMainGuiController.Instance.view3Dheight * LevelEditorMainGuiController.Instance.view3Dwidth;
					r.width = newWidth/Screen.width;
					scrollbars [i].cam [j].rect = r;
				}

                if (forceOnVisuals)
                {
					this.scrollbars[i].scroller.RefreshPositionFromFactor(this.scrollbars[i].factor);
                }
            }
        }

		if (scrollbars.Count > 3) {
			float top = this.scrollbars [2].factor * Screen.height;
			float bottom = this.scrollbars [3].factor * Screen.height;
			float size = bottom - top;


            AnchorBetween(top, bottom, size, this.propertyPanel);
            AnchorBetween(top, bottom, size, this.verticalScroller);
		}
    }

    /// <summary>
    /// Divides pixel values by the first handle's canvas scale factor to get canvas units.
    /// </summary>
    private void AnchorBetween(float top, float bottom, float size, RectTransform rect)
    {
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, size / scrollbars[0].scroller.scaleFactor);
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, top / scrollbars[0].scroller.scaleFactor);
    }
}
