/// <summary>
/// Audio file settings of the audio entries: the extension names the file of a clip, a music cut or a recorded voice
/// ("&lt;name&gt;." + extension).
/// </summary>
public static class Audio
{
	public enum Extension
	{
		wav,
		ogg,
		mp3,
	}
}
