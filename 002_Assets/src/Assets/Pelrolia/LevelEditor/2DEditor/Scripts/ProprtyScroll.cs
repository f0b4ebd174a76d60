/*
 * Drag handle that splits the screen horizontally between the 2D editor camera on the left and the
 * property panel on the right. Start sets an 80/20 split. Each drag sets the camera's viewport
 * width to the pointer's fraction of the screen width and gives the panel the rest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ProprtyScroll : MonoBehaviour, IDragHandler {
    [SerializeField]
    private Camera cam;
    [SerializeField]
    private RectTransform property;
    RectTransform rect;
    [SerializeField]
    [HideInInspector]
    private float scaleFactor;


    Canvas canvas;
    // Use this for initialization
    IEnumerator Start () {
        canvas = GetComponentInParent<Canvas> ();
        yield return null;
        rect = GetComponent<RectTransform> ();

		LevelEditorMainGuiController.Instance.FindCams();
		cam = LevelEditorMainGuiController.Instance.moduleCams[SelectedModule.Editor2D];
        scaleFactor = canvas.scaleFactor;
        // Screen.width cancels out, so this is always 0.8.
        float newShowRation = (Screen.width * 0.8f) / (Screen.width);
        cam.rect = new Rect(cam.rect.x, cam.rect.y, newShowRation, cam.rect.height);
        // Pixel widths are divided by the canvas scale factor to get canvas units; at 1920 px and
        // scale 1 the panel gets 384 units.
        property.sizeDelta = new Vector2((1 - newShowRation) * Screen.width/ scaleFactor, property.sizeDelta.y);
        rect.anchoredPosition = new Vector2((Screen.width * 0.8f)/ scaleFactor, rect.anchoredPosition.y);
    }

    private void Update()
    {
		scaleFactor = canvas.scaleFactor;
        
    }

    public void OnDrag(PointerEventData eventData)
    {
		float screenPersentage;
		// A pointer at x 1440 on a 1920-wide screen gives 0.75, which leaves the panel 480 pixels.
		screenPersentage = (eventData.position.x) / Screen.width;

        cam.rect = new Rect(cam.rect.x, cam.rect.y, screenPersentage, cam.rect.height);
        property.sizeDelta = new Vector2((1 - screenPersentage) * Screen.width / scaleFactor, property.sizeDelta.y);
        rect.anchoredPosition = new Vector2(eventData.position.x / scaleFactor, rect.anchoredPosition.y);
    }
}
