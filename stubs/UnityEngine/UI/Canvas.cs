// Engine stand-in: UnityEngine.Canvas and CanvasGroup, UnityEngine.UI.CanvasScaler; nothing is drawn, the settings are kept.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public float scaleFactor { get; set; } = 1f;

        Camera camera;

        /// <summary>The camera the canvas is drawn with; where the scene set none here, the scene's first camera.</summary>
        public Camera worldCamera { get { return camera != null ? camera : Object.FindObjectOfType<Camera>(); } set { camera = value; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;

        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
    }
}
