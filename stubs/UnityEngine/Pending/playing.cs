// Engine stand-in (pending, to fold in): RectTransform.anchoredPosition3D and Canvas.worldCamera as the game scene reads them.
namespace UnityEngine
{
    public sealed partial class RectTransform
    {
        public Vector3 anchoredPosition3D { get { return new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z); } }
    }

    public sealed partial class Canvas
    {
        public Camera worldCamera { get; set; }
    }
}
