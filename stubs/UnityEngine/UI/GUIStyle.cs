// Engine stand-in: UnityEngine.GUIStyle and GUIStyleState, the immediate-mode GUI's text style; it only keeps the colour set.
namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }
}
