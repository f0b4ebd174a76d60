/// <summary>
/// The platforms the audio code tells apart. The capital spellings are the older names of the Android builds.
/// </summary>
public enum PlatformTypes
{
	Win64,
	AndroidRelease,
	AndroidDebug,
	Android = AndroidRelease,
	ANDROID = AndroidRelease,
	ANDROID_NATIVE = AndroidDebug,
}
