// Engine stand-in: UnityEngine.Camera. Nothing is drawn; it keeps its settings and does the screen-to-world maths.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The screen size, in pixels, that viewport maths is measured against (the same as Screen.width/height).
        static int screenWidth { get { return Screen.width; } }

        static int screenHeight { get { return Screen.height; } }

        public static Camera main
        {
            get { return FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        public RenderTexture targetTexture { get; set; }

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float depth { get; set; }

        public int cullingMask { get; set; } = -1;

        public int eventMask { get; set; } = -1;

        public float farClipPlane { get; set; } = 1000f;

        public int pixelWidth { get { return Mathf.RoundToInt(rect.width * (targetTexture != null ? targetTexture.width : screenWidth)); } }

        public int pixelHeight { get { return Mathf.RoundToInt(rect.height * (targetTexture != null ? targetTexture.height : screenHeight)); } }

        public Rect pixelRect
        {
            get
            {
                float fullW = targetTexture != null ? targetTexture.width : screenWidth, fullH = targetTexture != null ? targetTexture.height : screenHeight;
                return new Rect(rect.x * fullW, rect.y * fullH, pixelWidth, pixelHeight);
            }
        }

        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        public void Render() { }

        /// <summary>A screen point (pixels, z = distance in front of the camera) in world space.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect px = pixelRect;
            float vx = px.width == 0f ? 0f : (position.x - px.x) / px.width;
            float vy = px.height == 0f ? 0f : (position.y - px.y) / px.height;
            float halfH = orthographic ? orthographicSize : position.z * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var local = new Vector3((vx * 2f - 1f) * halfH * aspect, (vy * 2f - 1f) * halfH, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
}
