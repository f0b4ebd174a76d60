using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's ball on the level. It stands on a tile (<see cref="GetPosition"/>), is given one action per beat by
/// its <see cref="BallController"/> and moves to the action's target during the beat, landing there on the next one
/// (<see cref="Increment"/>, which hands the reached index on to the PvP progress). Pickups, checkpoints and deaths that an action leads to happen at their point of the
/// beat; a landing on no tile is a fall.
/// </summary>
public class Ball : MonoBehaviour {
	public GameObject Base;

	[HideInInspector] public float lineX;
	[HideInInspector] public float lineY;
	[HideInInspector] public float lineZ;
	[HideInInspector] public Quaternion rotation = Quaternion.identity;

	private Position position;
	private Position target;
	private BallActionType currentAction = BallActionType.Appear;
	private float actionStart;
	private float actionLength;

	private bool isPlaying;
	private bool isDead;
	private bool isFinished;
	private bool willBeKilled;
	private float killTime;

	private struct Pending {
		public TileData tile;
		public float time;
		public bool checkpoint;
	}
	private List<Pending> pending = new List<Pending>();

	public Position GetPosition() {
		return position;
	}

	void Awake() {
		if (Base == null) {
			Base = gameObject;
		}
	}

	public void Initialize(CharacterId id, Position startPosition) {
		position = startPosition;
		target = startPosition;
		currentAction = BallActionType.Appear;
		isPlaying = false;
		isDead = false;
		isFinished = false;
		willBeKilled = false;
		pending.Clear();
		if (Base != null) {
			Base.SetActive(true);
		}
		PlaceAt(startPosition, startPosition, 0f);
	}

	/// <summary>Puts the ball in its idle pose, ready to be animated by the game.</summary>
	public void SetBallForAnimation() {
		transform.localScale = Vector3.one;
		if (Base != null) {
			Base.transform.localScale = Vector3.one;
		}
	}

	public void Appear() {
		if (Base != null) {
			Base.SetActive(true);
		}
		PlaceAt(position, position, 0f);
	}

	public void SkipIntro() {
		Appear();
	}

	public void StartPlaying() {
		isPlaying = true;
	}

	public void Action(BallActionType action, int fromIndex, int fromHeight, int toIndex, int toHeight, float beatTime, float beatLength, bool afterBeat) {
		currentAction = action;
		position = new Position(fromIndex, fromHeight, position.layer);
		target = new Position(toIndex, toHeight, position.layer);
		actionStart = beatTime;
		actionLength = beatLength > 0f ? beatLength : GetTimeline().GetBeatLength();
		willBeKilled = false;
		pending.Clear();
	}

	public void SetWillBeKilled(bool willBeKilled, int index, float delay) {
		this.willBeKilled = willBeKilled;
		killTime = actionStart + delay * actionLength;
	}

	public void SetWillPickUp(TileData tileData, float delay) {
		if (tileData == null || tileData.pickupData.type == PickupType.Empty || tileData.pickupData.type == PickupType.None || tileData.pickupData.isPickedUp) {
			return;
		}
		pending.Add(new Pending { tile = tileData, time = actionStart + delay * actionLength });
	}

	public void SetWillCheckpoint(TileData tileData, float delay) {
		pending.Add(new Pending { tile = tileData, time = actionStart + delay * actionLength, checkpoint = true });
	}

	/// <summary>A new beat: the ball lands where its last action took it; a death the action led to is due by now
	/// (its delay is at most the beat), as is a landing on no tile.</summary>
	public void Increment() {
		position = target;
		if (isPlaying && IsPlayersBall()) {
			Client.GameMain.GameManager.singleton.OnBallIncrement(position.index);
		}
		if (isPlaying && !isDead && IsPlayersBall() && !GameController.Instance.ballController.DebugInvincible
			&& (willBeKilled || GameController.Instance.levelController.level.LevelData.IsTileEmpty(position))) {
			GameController.Instance.KillBall();
		}
	}

	public void Kill() {
		isDead = true;
		isPlaying = false;
		pending.Clear();
		if (Base != null) {
			Base.SetActive(false);
		}
	}

	public void Finish() {
		isFinished = true;
		isPlaying = false;
		pending.Clear();
		PlaceAt(position, position, 0f);
	}

	public IEnumerator Outro() {
		Vector3 from = transform.position;
		Vector3 to = GameController.Instance.startMachine.endMachineSpawnPoint;
		float time = 0f;
		while (time < 1f) {
			time += Time.deltaTime * 2f;
			transform.position = Vector3.Lerp(from, to, time);
			transform.localScale = Vector3.one * (1f - time);
			yield return null;
		}
		if (Base != null) {
			Base.SetActive(false);
		}
	}

	void Update() {
		if (!isPlaying || isDead || isFinished) {
			return;
		}

		BeatController beats = BeatController.Instance;
		float now = beats != null ? beats.CurrentTime : actionStart;
		float t = Mathf.Clamp01((now - actionStart) / actionLength);
		PlaceAt(position, target, t);

		if (!IsPlayersBall()) {
			return;
		}

		for (int i = 0; i < pending.Count; i++) {
			if (pending[i].time <= now) {
				Pending p = pending[i];
				pending.RemoveAt(i--);
				if (p.checkpoint) {
					GameController.Instance.SaveCheckpoint(p.tile);
				} else {
					GameController.Instance.PickUp(p.tile);
				}
			}
		}

		if (willBeKilled && killTime <= now && GameController.Instance.state == GameState.Playing) {
			willBeKilled = false;
			GameController.Instance.KillBall();
		}
	}

	void PlaceAt(Position from, Position to, float t) {
		if (GameController.Instance == null || GameController.Instance.levelController.level == null) {
			return;
		}
		Level level = GameController.Instance.levelController.level;
		Level.WorldCoords a = level.GetWorldCoordsForPosition(from);
		Level.WorldCoords b = level.GetWorldCoordsForPosition(to);
		Vector3 line = Vector3.Lerp(a.position, b.position, t);
		float arc = currentAction == BallActionType.Step || currentAction == BallActionType.Appear ? 0.25f : 1f;

		lineX = line.x;
		lineY = line.y;
		lineZ = line.z;
		rotation = Quaternion.Lerp(a.rotation, b.rotation, t);
		transform.position = line + Vector3.up * (Mathf.Sin(t * Mathf.PI) * arc);
		transform.rotation = rotation;
	}

	bool IsPlayersBall() {
		return GameController.Instance != null && GameController.Instance.IsUsingBall(this);
	}

	BeatTimeline GetTimeline() {
		return BeatController.Instance != null ? BeatController.Instance.Timeline : new BeatTimeline(GameController.BPM);
	}
}
