using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the beats of the game: while playing it advances its clock with the frame time and, on each beat of the
/// timeline, tells its listeners that the previous beat is left, the new one is entered and then the beat itself.
/// Player 0 is the local player; other players (real-fight) get their beats once they are played by id.
/// </summary>
public class BeatController : MonoBehaviour
{
	private static BeatController instance;

	private BeatTimeline timeline = new BeatTimeline(GameController.BPM);
	private List<IBeatListener> listeners = new List<IBeatListener>();
	private Dictionary<ulong, BallController> otherListeners = new Dictionary<ulong, BallController>();
	private HashSet<ulong> playingOthers = new HashSet<ulong>();

	private bool isPlaying;
	private int lastBeatIndex;
	private float currentTime;

	public static BeatController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<BeatController>();
			}
			return instance;
		}
	}

	public BeatTimeline Timeline
	{
		get { return timeline; }
	}

	public float CurrentTime
	{
		get { return currentTime; }
		set
		{
			currentTime = value;
			lastBeatIndex = timeline.GetBeatIndex(value);
		}
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void Initialize(BeatTimeline timeline)
	{
		this.timeline = timeline;
		isPlaying = false;
		CurrentTime = 0;
	}

	public void AddBeatListener(IBeatListener listener)
	{
		if (!listeners.Contains(listener))
		{
			listeners.Add(listener);
		}
	}

	public void ClearBeatListener()
	{
		listeners.Clear();
	}

	public void AddBeatListenerOther(ulong playerId, BallController ballController)
	{
		otherListeners[playerId] = ballController;
	}

	public void clearDic()
	{
		otherListeners.Clear();
		playingOthers.Clear();
	}

	/// <summary>Starts the beats of the local player (0) or of another player.</summary>
	public void Play(ulong playerId)
	{
		float beatLength = timeline.GetBeatLength();
		if (playerId == 0)
		{
			CurrentTime = currentTime;
			isPlaying = true;
			foreach (IBeatListener listener in listeners.ToArray())
			{
				listener.Play(beatLength);
			}
		}
		else if (otherListeners.ContainsKey(playerId) && playingOthers.Add(playerId))
		{
			otherListeners[playerId].Play(beatLength);
		}
	}

	public void Stop(ulong playerId)
	{
		if (playerId == 0)
		{
			if (!isPlaying)
			{
				return;
			}
			isPlaying = false;
			foreach (IBeatListener listener in listeners.ToArray())
			{
				listener.Stop();
			}
		}
		else if (playingOthers.Remove(playerId))
		{
			otherListeners[playerId].Stop();
		}
	}

	void Update()
	{
		if (!isPlaying)
		{
			return;
		}

		currentTime += Time.deltaTime;
		int beatIndex = timeline.GetBeatIndex(currentTime);
		while (isPlaying && lastBeatIndex < beatIndex)
		{
			int previous = lastBeatIndex++;
			DoBeat(previous, lastBeatIndex);
		}
	}

	void DoBeat(int previous, int beatIndex)
	{
		float previousTime = timeline.GetBeatTime(previous);
		float beatTime = timeline.GetBeatTime(beatIndex);
		IBeatListener[] current = listeners.ToArray();

		foreach (IBeatListener listener in current)
		{
			listener.LeavingBeat(previous, previousTime);
		}
		foreach (IBeatListener listener in current)
		{
			listener.EnteringBeat(beatIndex, beatTime);
		}
		foreach (IBeatListener listener in current)
		{
			if (!isPlaying)
			{
				return;
			}
			listener.Beat(beatIndex, beatTime);
		}
		foreach (ulong id in new List<ulong>(playingOthers))
		{
			BallController other = otherListeners[id];
			if (other != null)
			{
				other.EnteringBeat(beatIndex, beatTime);
				other.Beat(beatIndex, beatTime);
			}
		}
	}
}
