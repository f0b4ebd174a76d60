// Engine stand-in: UnityEngine.Screen, a portrait phone screen of 1080x1920 whose resolution SetResolution changes.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;

        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
