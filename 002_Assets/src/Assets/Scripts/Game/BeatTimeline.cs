/// <summary>
/// The beat grid of a level: beats at a fixed BPM on the game clock.
/// </summary>
public class BeatTimeline
{
	private float bpm;

	public BeatTimeline(float bpm)
	{
		this.bpm = bpm;
	}

	public float GetBeatLength()
	{
		return 60f / bpm;
	}

	public int GetBeatIndex(float time)
	{
		return UnityEngine.Mathf.FloorToInt(time / GetBeatLength());
	}

	public float GetBeatTime(int beatIndex)
	{
		return beatIndex * GetBeatLength();
	}
}
