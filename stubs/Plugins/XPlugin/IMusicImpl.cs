// Stand-in for the XPlugin music bridge (IMusicImpl): opens the music link the way the engine opens a URL.
using UnityEngine;

namespace XPlugin
{
    public static class IMusicImpl
    {
        public static void OpenMusicBrower(string musicUrl)
        {
            Application.OpenURL(musicUrl);
        }
    }
}
