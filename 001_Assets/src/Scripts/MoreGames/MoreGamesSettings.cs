using System;

namespace FenleMex
{
    // Settings of the more-games panel: the GUI it lives in, debug mode and where its list is served.
    public static class MoreGamesSettings
    {
        public static GuiType guiType = GuiType.UnityGUI;
        public static bool debugMode = false;
        public static string dataUrl;

        public static void LoadSettings()
        {
            // the more-games service: the setting GAME_HTTP, else this machine
            string setting = Environment.GetEnvironmentVariable("GAME_HTTP");
            string host = string.IsNullOrEmpty(setting) ? "http://127.0.0.1:39002" : setting.TrimEnd('/');
            dataUrl = host + "/moregames/games.json";
        }
    }
}
