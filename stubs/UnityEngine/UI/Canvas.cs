// Engine stand-in: UnityEngine.Canvas and CanvasGroup, UnityEngine.UI.CanvasScaler and GraphicRaycaster; nothing is drawn, the settings are kept.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public bool overrideSorting { get; set; }

        public int sortingOrder { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public float scaleFactor { get; set; } = 1f;

        Camera camera;

        /// <summary>The camera the canvas is drawn with; where the scene set none here, the scene's first camera.</summary>
        public Camera worldCamera { get { return camera != null ? camera : Object.FindObjectOfType<Camera>(); } set { camera = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;

        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        public ScaleMode uiScaleMode { get; set; }

        public ScreenMatchMode screenMatchMode { get; set; }

        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);

        public float matchWidthOrHeight { get; set; }

        public float referencePixelsPerUnit { get; set; } = 100f;

        public float scaleFactor { get; set; } = 1f;
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster { }
}
