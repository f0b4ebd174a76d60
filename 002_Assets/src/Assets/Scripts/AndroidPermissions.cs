/*
 * Wraps Android's permission check and request calls through Unity's Java bridge; each call
 * fetches the current Unity activity and disposes every Java reference through using blocks.
 */
using UnityEngine;

public class AndroidPermissions
{

	public static bool CheckPermission(string permission)
	{
		using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (var permissionChecker = new AndroidJavaClass("android.support.v4.content.ContextCompat"))
				{
					int permissionState = permissionChecker.CallStatic<int>("checkSelfPermission", currentActivity, permission);

					// Android reports PERMISSION_GRANTED as 0; any other state, denied included,
					// falls through to false.
					if (permissionState == 0)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public static void RequestPermissions(string permission)
	{
		using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				using (var permissionRequester = new AndroidJavaClass("android.support.v4.app.ActivityCompat"))
				{
					// Passes request code 0 and returns at once; the user's answer is not reported
					// here, so callers must check again later.
					permissionRequester.CallStatic("requestPermissions", currentActivity, new string[] { permission }, 0);
				}
			}
		}
	}
}
