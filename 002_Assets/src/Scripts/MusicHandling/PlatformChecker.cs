using UnityEngine;

/// <summary>
/// The platform the game runs on, for the audio code: the Android builds play their music cuts and sounds through the
/// native player; on any other platform (null) they play through AudioSources.
/// </summary>
public static class PlatformChecker
{
	public static PlatformTypes? PlatformType = Application.platform != RuntimePlatform.Android ? (PlatformTypes?)null
		: Debug.isDebugBuild ? PlatformTypes.AndroidDebug : PlatformTypes.AndroidRelease;
}
