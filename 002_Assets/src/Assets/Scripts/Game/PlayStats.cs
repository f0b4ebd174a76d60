using System.Collections.Generic;

/// <summary>
/// The statistics of one run: beats played, progress along the level, pickups collected and the last checkpoint.
/// A copy of it is kept at each checkpoint so that a restart from there starts with what was collected before.
/// </summary>
public class PlayStats
{
	public int numOfBeats;
	public float progress;
	public bool wasRecord;
	public bool wasRecordTime;
	public bool dailyCoinsDoubled;
	public Position? lastCheckpointPosition;
	public List<Position> coinsCollected = new List<Position>();
	public List<Position> pointsCollected = new List<Position>();

	public PlayStats()
	{
	}

	public PlayStats(PlayStats other)
	{
		numOfBeats = other.numOfBeats;
		progress = other.progress;
		wasRecord = other.wasRecord;
		wasRecordTime = other.wasRecordTime;
		dailyCoinsDoubled = other.dailyCoinsDoubled;
		lastCheckpointPosition = other.lastCheckpointPosition;
		coinsCollected = new List<Position>(other.coinsCollected);
		pointsCollected = new List<Position>(other.pointsCollected);
	}

	public int NumberOfCoinsCollected
	{
		get { return coinsCollected.Count; }
	}

	public int NumberOfPointsCollected
	{
		get { return pointsCollected.Count; }
	}
}
