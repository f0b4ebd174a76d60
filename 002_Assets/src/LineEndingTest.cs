/*
 * Drives one level segment's scene object. Awake must run first: it clones the cylinder into a
 * hidden glowing copy that InitMaterials and Colorize later act on. Initialize takes the owning
 * Level and builds pickups, theme materials, glow objects, and checkpoint and end markers from the
 * TileData in data. It also records the local position that Revert restores. Movement, growth and
 * falling are short coroutines driven by Time.time; MoveTo and Grow start them only while the
 * object is active in the hierarchy. Relay pickups keep a waiting effect and an index, and the
 * onRelay event matches that index to remove the effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A <see cref="Tile"/> is a segment of a <see cref="Level"/>.
/// </summary>
public class Tile : MonoBehaviour, IComparable
{
	/// <summary>
	/// Cylinder scaled by SetCylinderSize and GrowCoroutine; its local Z scale is the depth under
	/// which SetGlowPosition places the below-platform glow.
	/// </summary>
	public GameObject	cylinderToGrow;
	/// <summary>
	/// When set together with cylinderToGrow, Awake creates a hidden glowing duplicate of the
	/// cylinder, which Colorize swaps in.
	/// </summary>
	public bool			isCylinderColorize = false;
	/// <summary>
	/// Lets InitMaterials replace the glow renderer's shared material with the theme's glow
	/// material.
	/// </summary>
	public bool			replaceGlowMaterial;
	public MeshRenderer	glowMeshRenderer;
	public BelowPlatformGlow belowPlatformGlow;
	/// <summary>
	/// Activated only when the level is in the editor; Initialize toggles them and
	/// UpdateEditorIndicator rewrites their Image position or Text.
	/// </summary>
	public GameObject[] onlyInEditor;

	[HideInInspector]
	public int beautifyColoumnHeight = 1;
	public bool beautifySeparator = false;
	[HideInInspector]
	public bool hiddenByBeautify = false;

	[HideInInspector]
	public List<GameObject> stuffToDestroy = new List<GameObject>();

	[HideInInspector]
	public TileData data;
	[HideInInspector]
	public Pickup pickup;
	[HideInInspector]
	public bool single = false;
	private Level level;

	/// <summary>
	/// Captured at the end of Initialize and restored by Revert, undoing offsets from MoveTo, Grow
	/// and FallDown.
	/// </summary>
	private Vector3 originalLocalPosition;
	/// <summary>
	/// Last size passed to SetCylinderSize; Revert reapplies it. GrowCoroutine does not update it,
	/// so Revert also undoes growth.
	/// </summary>
	private Vector2 originalCylinderSize;

	private Batchable glowMeshBatchable; // Glow only material
	private GameObject glowCylinderToGrow;
	private MeshRenderer cylinderMeshRenderer;
	private Batchable cylinderMeshBatchable;
	private MeshRenderer glowCylinderMeshRenderer;
	private Batchable glowCylinderMeshBatchable;
	/// <summary>
	/// Pickup handed over by DoPickup; Revert and InitPickup destroy it, so a reinitialized tile
	/// does not keep it.
	/// </summary>
	private Pickup pickedUpPickup;
	private Checkpoint checkpoint;
	private EndGlow endGlow;
	private bool isInEditor = false;
	private SpikeGlow spikeGlow;
	[HideInInspector]
	public Level.RuntimeSegment segment;
	private GameObject waitRelayEffect;
	/// <summary>
	/// -1 while no relay effect is waiting; CreateRelayBall sets it through ref, and OnRelay
	/// compares it with the relayed index.
	/// </summary>
	private int relayIndex = -1;

	/// <summary>
	/// Orders by position index, then by height; layer is ignored, so tiles that differ only in
	/// layer compare equal. Example: index 3 height 5 sorts before index 4 height 0. Throws when
	/// obj is not a Tile, null included.
	/// </summary>
	public int CompareTo(object obj)
	{
		Tile ball = obj as Tile;
		if (ball == null)
		{
			throw new Exception("Hibás típus");
		}
		if (this.data.position.index < ball.data.position.index)
			return -1;
		if (this.data.position.index == ball.data.position.index)
		{
			if (this.data.position.height < ball.data.position.height)
				return -1;
			if (this.data.position.height == ball.data.position.height)
				return 0;
			return 1;
		}
		return 1;
	}

	public Vector3 CylinderLocalScale
	{
		get { return this.cylinderToGrow.transform.localScale; }
		// Writes the same scale to the cylinder and its glowing copy so the two keep one shape;
		// the getter reads cylinderToGrow only.
		set
		{
			if (this.cylinderToGrow != null) this.cylinderToGrow.transform.localScale = value;
			if (this.glowCylinderToGrow != null) this.glowCylinderToGrow.transform.localScale = value;
		}
	}

	// MonoBehaviour methods

	private void Awake()
	{
		if (this.glowMeshRenderer != null)
		{
			this.glowMeshBatchable = this.glowMeshRenderer.GetComponent<Batchable>();
			// The glow renderer starts disabled; after this, its visibility is switched through
			// its Batchable in Colorize.
			this.glowMeshRenderer.enabled = false;
		}

		if (this.cylinderToGrow != null && this.isCylinderColorize) // handleds color change for classic tile
		{
			// The duplicate is parented to this tile and kept hidden until Colorize shows it in
			// place of the original.
			this.glowCylinderToGrow = Instantiate(this.cylinderToGrow, this.transform) as GameObject;
			this.glowCylinderToGrow.name = this.cylinderToGrow.name + " (glowing)";

			this.cylinderMeshRenderer = this.cylinderToGrow.GetComponent<MeshRenderer>();
			this.cylinderMeshBatchable = this.cylinderToGrow.GetComponent<Batchable>();

			this.glowCylinderMeshRenderer = this.glowCylinderToGrow.GetComponent<MeshRenderer>();
			this.glowCylinderMeshRenderer.enabled = false;
			this.glowCylinderMeshBatchable = this.glowCylinderToGrow.GetComponent<Batchable>();
			this.glowCylinderMeshBatchable.SetVisible(false);
		}
	}

	void OnDisable()
	{
		if (stuffToDestroy != null)
		{
			for (var i = 0; i < stuffToDestroy.Count; i++)
			{
				Destroy(stuffToDestroy[i]);
			}
			stuffToDestroy.Clear();

			if (this.segment != null)
			{
				for (var i = 0; i < this.segment.env.Count; i++)
				{
					// Each destroy is wrapped so that an exception from one entry does not stop
					// the rest or the Clear below.
					try
					{
						Destroy(this.segment.env[i].gameObject);
					}
					catch
					{
					}
				}
				this.segment.env.Clear();
			}

		}
    }

	// Public methods

	public void Initialize(Level level, bool isInEditor = false) {
		// level is assigned first because InitPickup and InitMaterials read it; Colorize(false)
		// then resets any glow left from an earlier activation, which matters when Revert calls
		// Initialize again.
		this.isInEditor = isInEditor;

		this.level = level;
		this.InitPickup();
		this.InitMaterials();
		this.Colorize(false);
		this.InitBelowPlatformGlow();
		this.InitSpikeGlow();

		for (int i = 0; i < this.onlyInEditor.Length; i++) {
			this.onlyInEditor[i].SetActive(level.IsInEditor);
		}

		// Placing a checkpoint above other tiles makes it collated when the ball is inspecting the level.
		if (this.data.type == TileType.Checkpoint && PrefabDatabase.Instance != null)
		{
			// Checkpoint markers are built in the editor, and in play only when the stage is not a
			// daily challenge.
			if (level.IsInEditor || !GameController.Instance.IsDailyChallenge)
			{
				this.InitCheckpoint();
			}
		}

		if (this.data.type == TileType.End)
		{
			this.InitEndGlow();
		}

		if (isInEditor) {
			AddMeshColliderAllMeshRendererComponenets ();
			AddRigidbody ();
		}

		// Captured last, after all child setup, so that Revert returns the tile to this position.
		this.originalLocalPosition = this.transform.localPosition;
	}

	void InitMaterials() {
		// Both materials come from the theme picked by the level's themeId;
		// glowCylinderMeshRenderer exists only if Awake created the glowing copy.
		var themeId = level.LevelData.themeId;

		if (this.glowMeshRenderer != null && replaceGlowMaterial) {
			this.glowMeshRenderer.sharedMaterial = PrefabDatabase.Instance.GetThemeForId(themeId).glow;
		}

		if (glowCylinderMeshRenderer != null) {
			glowCylinderMeshRenderer.sharedMaterial = PrefabDatabase.Instance.GetThemeForId(themeId).platformGlow;
		}
	}

	void InitEndGlow() {
		// Any previous end glow is destroyed first, so repeated Initialize calls such as from
		// Revert leave a single one.
		if (this.endGlow != null) Destroy(this.endGlow.gameObject);
		this.endGlow = Instantiate(PrefabDatabase.Instance.endGlowPrefab);
		this.endGlow.transform.SetParent(this.transform);
		this.endGlow.transform.SetAsLastSibling();
		this.endGlow.transform.localPosition = Vector3.zero;
		this.endGlow.transform.localScale = Vector3.one;
	}

	void InitCheckpoint()
	{
		// Same replace-then-create pattern as InitEndGlow, keeping one checkpoint child across
		// reinitializations.
		if (this.checkpoint != null) Destroy(this.checkpoint.gameObject);
		this.checkpoint = Instantiate(PrefabDatabase.Instance.checkpointPrefab);
		this.checkpoint.transform.SetParent(this.transform);
		this.checkpoint.transform.SetAsLastSibling(); // so city environment don't collate it
		this.checkpoint.transform.localPosition = Vector3.zero;
		this.checkpoint.transform.localScale = Vector3.one;
	}

	public void DestroyWaitEffect()
	{
		if (waitRelayEffect != null)
		{
			Destroy(waitRelayEffect);
			waitRelayEffect = null;
		}
	}

	void InitPickup() {
		// Only Basic, VerticalGrowing and HorizontalMoving tiles carry pickups; any other type has
		// its pickup data set to Empty.
		if (this.data.type != TileType.Basic && this.data.type != TileType.VerticalGrowing && this.data.type != TileType.HorizontalMoving)
		{
			this.data.pickupData.type = PickupType.Empty;
			return;
		}

		if (this.pickedUpPickup != null) Destroy(this.pickedUpPickup.gameObject);
		// Outside the editor, a coin already saved as collected for the current normal stage or
		// daily challenge is not created again.
		if (!level.IsInEditor && this.data.pickupData.type == PickupType.Coin)
		{
			if (GameController.Instance.IsNormalStage)
			{
				var levelPackNumber = GameController.Instance.stageData.levelPackNumber;
				var levelNumber     = GameController.Instance.stageData.levelNumber;
				if (SaveManager.Instance.IsCoinCollected(levelPackNumber, levelNumber, this.data.position))
				{
					return;
				}
			}
			else if (GameController.Instance.IsDailyChallenge)
			{
				if (SaveManager.Instance.IsDailyCoinCollected(this.data.position))
				{
					return;
				}
			}else
			{
				Logger.LogWarning("Unknown pickup type: " + data.pickupData.type);
			}
		}

		// Don't show pickups that have been previously picked up at the last checkpoint
		if (!level.IsInEditor && GameController.Instance.SavedCheckpointAfterRestart != null && GameController.Instance.SavedCheckpointAfterRestart.pointsCollected.Contains(this.data.position))
		{
			return;
		}

		if (this.data.pickupData.type != PickupType.Empty)
		{
			// Relay pickups spawn no Pickup here. In relay mode the ball controller may return a
			// waiting effect and an index through the ref arguments, and OnRelay later clears
			// them.
			if(data.pickupData.type == PickupType.Relay && !level.IsInEditor)
			{
				if (Client.GameMain.GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
				{
					var effect = null as GameObject;
					Debuger.Log(LOGID.Old, " GameController.Instance.ballController.CreateRelayBall(data, this, ref go, ref relayIndex);");
					GameController.Instance.ballController.CreateRelayBall(data, this, ref effect, ref relayIndex);
					if (effect != null)
					{
						this.waitRelayEffect = effect;
					}
				}
			}
			else if (data.pickupData.type == PickupType.Point && !level.IsInEditor)
			{
				// Outside the editor, Point pickups are spawned only in relay mode; otherwise the
				// tile shows nothing for them.
				if (Client.GameMain.GameManager.singleton.IsCurrentGameMode(EGameMode.eGameMode_Relay))
				{
					//create point
					if (this.pickup == null)
					{
						Pickup pickupToInstantiate = this.level.TilePrefabProvider.GetPickupPrefab(this.data.pickupData.type);
						this.pickup = Instantiate(pickupToInstantiate);
					}

					// With no QualityManager, or when quality animates pickups, the pickup sits at
					// the tile's position; otherwise it is placed one unit higher.
					if (QualityManager.Instance == null || QualityManager.Instance.GetQuality().animatePickups)
					{
						this.pickup.transform.position = this.transform.position;
					}
					else
					{
						this.pickup.transform.position = this.transform.position + Vector3.up;
					}

					this.pickup.transform.SetParent(this.transform, true); // world stays put
					this.pickup.data = this.data.pickupData;
					// Resets isPickedUp on the pickup's data so that a reused pickup starts as not
					// collected.
					this.pickup.data.isPickedUp = false;
				}
			}
			else
			{
				//create coin or normal counter
				if (this.pickup == null)
				{
					Pickup pickupToInstantiate = this.level.TilePrefabProvider.GetPickupPrefab(this.data.pickupData.type);
					this.pickup = Instantiate(pickupToInstantiate);
				}

				// With no QualityManager, or when quality animates pickups, the pickup sits at the
				// tile's position; otherwise it is placed one unit higher.
				if (QualityManager.Instance == null || QualityManager.Instance.GetQuality().animatePickups)
				{
					// With animation
					this.pickup.transform.position = this.transform.position;
				}
				else // Without animation, add a little bigger y offset
				{
					this.pickup.transform.position = this.transform.position + Vector3.up;
				}

				this.pickup.transform.SetParent(this.transform, true); // world stays put
				this.pickup.data = this.data.pickupData;
				this.pickup.data.isPickedUp = false;
			}
		}
		else if (this.data.pickupData.type == PickupType.Empty && this.pickup != null)
		{
			Destroy(this.pickup.gameObject);
		}
	}

	public void InitBelowPlatformGlow() {
		// Assigning through .material gives this renderer its own material instance; if the theme
		// has no below-platform material, the current one stays.
		if (this.belowPlatformGlow == null) return;		
		var theme    = this.level.LevelData.themeId;
		var material = PrefabDatabase.Instance.GetThemeForId(theme).belowPlatformMaterial;
		if (material != null) {
			this.belowPlatformGlow.GetComponent<Renderer>().material = material;
		}
	}

	private void InitSpikeGlow() {
		// Skipped in the editor and once a spike glow exists, so Revert does not spawn duplicates.
		// The glow is parented to the level's dynamicTileRoot, not to this tile, and placed at the
		// tile's world position.
		if (this.isInEditor || this.spikeGlow != null) return;
		SpikeGlow prefab = null;
		if (this.data.type == TileType.Spike) {
			prefab = PrefabDatabase.Instance.spikeGlowPrefab;
		} else if (this.data.type == TileType.CeilingSpike) {
			prefab = PrefabDatabase.Instance.ceilingSpikeGlowPrefab;
		}

		if (prefab != null) {
			this.spikeGlow = Instantiate(prefab, this.level.dynamicTileRoot);
			this.spikeGlow.transform.position = this.transform.position;
			this.spikeGlow.Initialize(this.isInEditor);
		}
	}

	public void UpdateEditorIndicator()
	{
		if (!level.IsInEditor) {
			return;
		}

		this.InitPickup();

		// For growing tiles, the first Image in onlyInEditor is raised to (growHeight + 1) tile
		// heights and the loop stops there; Text entries met before it read SHRINK n, GROW n or
		// ZERO. Example: growHeight 2 places the Image at 3 × tileHeight; growHeight -2 gives the
		// label SHRINK 2.
		if (this.data.type == TileType.VerticalGrowing) {
			// air tile in editor
			for (int i = 0; i < onlyInEditor.Length; i++) {
				var json = onlyInEditor[i].GetComponent<Image>();
				var text = onlyInEditor[i].GetComponent<Text>();
				if (json != null) {
					var rt = json.GetComponent<RectTransform>();
					var localPos = rt.anchoredPosition3D;
					localPos.y = (data.growingTileData.growHeight + 1) * Prefab2DDatabase.Instance.tileHeight;
					rt.anchoredPosition = localPos;
					break;
				} else if (text != null) {
					if (data.growingTileData.growHeight < 0) {
						text.text = "SHRINK " + (-data.growingTileData.growHeight);
					} else {
						if (data.growingTileData.growHeight > 0)
						{
							text.text = "GROW " + data.growingTileData.growHeight;
						}else
						{
							text.text = "ZERO";	
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Position and cylinder size are restored before Initialize, which then recaptures
	/// originalLocalPosition from the restored position.
	/// </summary>
	public void Revert(Level level) {
		if (this.pickedUpPickup != null) {Destroy(this.pickedUpPickup.gameObject);}
		this.transform.localPosition = this.originalLocalPosition;
		this.SetCylinderSize(this.originalCylinderSize);
		this.Initialize(level, this.isInEditor);
	}

	public void SetCylinderSize(Vector2 size)
	{
		if (this.cylinderToGrow == null) return;
		// size.x sets both X and Y scale and size.y sets Z; e.g. (0.5, 2) gives scale (0.5, 0.5,
		// 2). This size also becomes the target that Revert restores.
		var scale = CylinderLocalScale;
		scale.x = size.x;
		scale.y = size.x;
		scale.z = size.y;
		CylinderLocalScale = scale;
		this.originalCylinderSize = size;
		this.SetGlowPosition();
	}

	void SetGlowPosition() {
		if (this.belowPlatformGlow != null) {
			// Places the glow at minus the cylinder's Z scale; e.g. a Z scale of 2 puts it at
			// local y -2.
			this.belowPlatformGlow.transform.localPosition = new Vector3(0f, -this.CylinderLocalScale.z, 0f);
		}
	}

	public void MoveTo(int offset) {
		// The target is the world position of the cell moved along index by offset, at the same
		// height and layer; an inactive tile does not move.
		var targetGlobalPosition = this.level.GetWorldCoordsForPosition(this.data.position.index + offset, this.data.position.height, this.data.position.layer).position;
		if (this.gameObject.activeInHierarchy) {
			StartCoroutine(this.MoveToCoroutine(targetGlobalPosition));
		}
	}

	/// <summary>
	/// By default adds convex trigger colliders to each child mesh that has none; used in the
	/// editor together with AddRigidbody.
	/// </summary>
	private void AddMeshColliderAllMeshRendererComponenets(bool convex = true, bool isTrigger=true)
	{
		var arr = this.GetComponentsInChildren<MeshRenderer> ();
		for (var i = 0; i < arr.Length; i++) {
			if (arr [i].gameObject.GetComponent<MeshCollider> () == null) {
				var meshCollider = arr [i].gameObject.AddComponent<MeshCollider> ();
				meshCollider.convex = convex;
				meshCollider.isTrigger = isTrigger;
			}
		}
	}

	private void AddRigidbody()
	{
		try{
			if (this.GetComponent<Rigidbody>() == null) {
				// A kinematic body without gravity lets trigger contacts be reported while physics
				// never moves the tile.
				var r = this.gameObject.AddComponent<Rigidbody> ();
				r.useGravity = false;
				r.isKinematic = true;
			}
		}catch(Exception ex) {
			Logger.LogException (ex);
		}
	}

	// Private methods

	private IEnumerator MoveToCoroutine(Vector3 moveToPosition) {
		// Linear move over 0.12 seconds, with t from InverseLerp over the elapsed time; the last
		// line snaps to the exact target once the time is up.
		var startTime = Time.time;
		var duration = 0.12f;
		var startPosition = this.transform.position;

		while (Time.time < startTime + duration) {
			var t = Mathf.InverseLerp(startTime, startTime + duration, Time.time);
			if (t > 1f) {break;}
			var currentPosition = Vector3.Lerp(startPosition, moveToPosition, t);
			this.transform.position = currentPosition;
			yield return null;
		}
		this.transform.position = moveToPosition;
	}

	public void Grow(float offset, bool moveInsteadOfGrow) {
		if (this.gameObject.activeInHierarchy) {
			StartCoroutine(this.GrowCoroutine(offset, moveInsteadOfGrow));
		}
	}

	private IEnumerator GrowCoroutine(float offset, bool moveInsteadOfGrow) {
		// Over 0.12 seconds this raises the tile by offset and, unless moveInsteadOfGrow is set,
		// adds the same amount to the cylinder's Z scale; e.g. offset 1 at t = 0.5 adds 0.5 to
		// both. The start values are read when the coroutine begins.
		if (this.cylinderToGrow == null) yield break;

		var startTime = Time.time;
		var duration = 0.12f;
		var originalLocalPosition = this.transform.localPosition;
		var originalSizeDelta = this.CylinderLocalScale;

		while (Time.time < startTime + duration) {
			var t = Mathf.InverseLerp(startTime, startTime + duration, Time.time);
			if (t > 1f) {break;}
			var currentOffset = Mathf.Lerp(0, offset, t);
			this.transform.localPosition = originalLocalPosition + new Vector3(0f, currentOffset, 0f);
			if (!moveInsteadOfGrow) {
				this.CylinderLocalScale = originalSizeDelta + new Vector3(0f, 0f, currentOffset);
			}
			this.SetGlowPosition();
			yield return null;
		}
		// The final values are set exactly, because the last frame inside the loop usually has t
		// below 1.
		this.transform.localPosition = originalLocalPosition + new Vector3(0f, offset, 0f);
		if (!moveInsteadOfGrow) {
			this.CylinderLocalScale = originalSizeDelta + new Vector3(0f, 0f, offset);
		}
		this.SetGlowPosition();
	}

	public void Colorize(bool visible)
	{
		// Does nothing unless Awake found a glow mesh; when the cylinder copy exists, one of the
		// original and the glowing cylinder is shown and the other is hidden.
		if (this.glowMeshBatchable != null)
		{
			this.glowMeshBatchable.SetVisible(visible);

			if (this.cylinderMeshBatchable != null && this.glowCylinderMeshBatchable != null)
			{
				this.cylinderMeshBatchable.SetVisible(!visible);
				this.glowCylinderMeshBatchable.SetVisible(visible);
			}

		}

	}

	public void Boing() {
	}

	private IEnumerator BoingCoroutine() {
		this.transform.Translate(0f, -0.04f, 0f);
		yield return new WaitForSeconds(0.07f);
		this.transform.Translate(0f, 0.04f, 0f);
	}

	public void FallDown(float maxDelay) {
		StartCoroutine(FallDownCoroutine(maxDelay));
	}

	private IEnumerator FallDownCoroutine(float maxDelay) {
		// A random delay in [0, maxDelay] staggers the tiles. Each then drops 750 units over 0.5
		// seconds using t squared, so it accelerates; e.g. at t = 0.5 the offset is 187.5.
		var delay = UnityEngine.Random.Range(0f, maxDelay);
		yield return new WaitForSeconds(delay);

		var offset = 750f;
		var startTime = Time.time;
		var duration = 0.5f;
		var originalLocalPosition = this.transform.localPosition;

		while (Time.time < startTime + duration) {
			var t = Mathf.InverseLerp(startTime, startTime + duration, Time.time);
			if (t > 1f) {break;}
			var currentOffset = Mathf.Lerp(0, offset, t * t);
			this.transform.localPosition = originalLocalPosition - new Vector3(0f, currentOffset, 0f);
			yield return null;
		}
	}

	public void DoPickup() {
		// Moving the pickup to pickedUpPickup makes a second call do nothing, and lets Revert or
		// InitPickup destroy it later.
		if (this.pickup != null) {
			this.pickup.DoPickup();
			this.pickedUpPickup = this.pickup;
			this.pickup = null;
		}
	}

	public void ActivateCheckpoint() {
		Logger.Log("Checkpoint tile activated");
		this.Colorize(true);
		if (this.checkpoint != null) {
			this.checkpoint.Activate();
		}
	}

	void Start()
	{
		// Subscribes to relay events; OnDestroy unsubscribes so the singleton stops calling into a
		// destroyed tile.
		GameConditionController.singleton.onRelay += OnRelay;
	}

	void OnDestroy()
	{
		GameConditionController.singleton.onRelay -= OnRelay;
	}

	void OnRelay(int index)
	{
		// Only a tile holding a waiting effect whose relayIndex matches removes that effect and
		// resets the index to -1.
		if (waitRelayEffect == null) { return; }
		if (index != this.relayIndex) { return; }
		DestroyWaitEffect();
		relayIndex = -1;
	}
}
