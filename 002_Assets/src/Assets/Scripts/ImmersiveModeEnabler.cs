using UnityEngine;

// Android's immersive full-screen mode: hides the status and navigation bars when the game starts and whenever it
// gets the focus back (they come back when the player swipes from the edge).
public class ImmersiveModeEnabler : MonoBehaviour
{
    // View.SYSTEM_UI_FLAG_LAYOUT_STABLE | LAYOUT_HIDE_NAVIGATION | LAYOUT_FULLSCREEN | HIDE_NAVIGATION | FULLSCREEN | IMMERSIVE_STICKY
    const int ImmersiveFlags = 0x100 | 0x200 | 0x400 | 0x2 | 0x4 | 0x1000;

    void Start()
    {
        Enable();
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            Enable();
        }
    }

    void Enable()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                activity.Call<AndroidJavaObject>("getWindow").Call<AndroidJavaObject>("getDecorView").Call("setSystemUiVisibility", ImmersiveFlags);
            }));
        }
    }
}
