/*
 * Tracks tutorial progress while GameController runs a tutorial stage. Awake subscribes to game
 * events; on initialization the controller reads the saved section, shows that section's objective
 * in a delayed popup and listens for input in section 0 only. A well-timed beat press on a new
 * tile index that is not a spike counts as a perfect jump and updates the objective text.
 * Checkpoint events append each newly reached checkpoint tile to tileDataList. The handlers return
 * early outside a tutorial.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class TutorialController : MonoBehaviour, IInputListener
{
	/// <summary>
	/// Perfect jumps needed before isTutorialSectionPerfectDone is set; also fills the format slot
	/// of the first objective text.
	/// </summary>
	private int numberofPerfectJumpsNeeded = 1;

	public bool isTutorialSectionPerfectDone = false;
	public int tutorialSection = 0;
	public int numberOfPerfectJumps = 0;
	/// <summary>
	/// Highest tile index already counted, so repeated presses on one tile count once; -1 before
	/// any jump counts.
	/// </summary>
	int lastJumpIndex = -1;

	int checkpointNumber = -1;
	TileData prevCheckpointTileData = new TileData();
	public List<TileData> tileDataList = new List<TileData>();

	IngameGuiPanel ingameGuiPanel;

	List<string> objectives = new List<string>();

	void Awake()
	{
		// OnInitialized indexes objectives by tutorialSection, so sections 0 to 3 have text.
		objectives.Add(string.Format(LanguageManager.Instance.GetTextValue("Tutorial.Objective1"), numberofPerfectJumpsNeeded).ToUpper());
		objectives.Add(LanguageManager.Instance.GetTextValue("Tutorial.Objective2").ToUpper());
		objectives.Add(LanguageManager.Instance.GetTextValue("Tutorial.Objective3").ToUpper());
		objectives.Add(LanguageManager.Instance.GetTextValue("Tutorial.Objective4").ToUpper());

		GameController.Instance.onInitialized += this.OnInitialized;
		GameController.Instance.onCheckpoint += this.OnCheckpoint;
		GameController.Instance.onGameStarted += this.OnGameStarted;
		GameController.Instance.onGameWillRestart += this.OnGameWillRestart;

		// The saved section is reset to 0 here, before OnInitialized reads it back.
		SaveManager.Instance.SetTutorialSection(0);


	}

	private void Init()
	{
		this.numberOfPerfectJumps = 0;
		this.lastJumpIndex = -1;
		this.checkpointNumber = -1;
		// The listener is removed first, and OnInitialized re-adds it only for section 0, so
		// repeated initializations do not register it twice.
		GameController.Instance.inputController.RemoveInputListener(this);
	}

	private void OnGameWillRestart()
	{
	}

	private void OnGameStarted () {
		if (!GameController.Instance.IsTutorial)
		{
			return;
		}
		if (this.ingameGuiPanel != null) {
			this.ingameGuiPanel.objectiveText.gameObject.SetActive(false);
		}
		
	}


	private void OnCheckpoint(TileData tileData) {
		if (!GameController.Instance.IsTutorial)
		{
			return;
		}
		Logger.Log("On Checkpoint <color=yellow>" + tileData.position + "</color>");
		// A checkpoint event at the same position as the previous one is ignored. A new position
		// is appended and advances checkpointNumber, which starts at -1, so the first checkpoint
		// becomes 0.
		if (this.prevCheckpointTileData.position == tileData.position) {
			return;
		}
		this.prevCheckpointTileData = tileData;
		this.tileDataList.Add(tileData);
		this.checkpointNumber++;
	}

	private void OnInitialized() {

		if (!GameController.Instance.IsTutorial)
		{
			return;
		}
		this.Init();


		tutorialSection = SaveManager.Instance.GetTutorialSection();

		if (this.tutorialSection == 0) {
			GameController.Instance.inputController.AddInputListener(this);
		} else {
			GameController.Instance.inputController.RemoveInputListener(this);
		}

		this.ingameGuiPanel = FindObjectOfType<IngameGuiPanel>();
		if (this.ingameGuiPanel != null) {

			this.ingameGuiPanel.tutorialHolder.SetActive(false);
			this.ingameGuiPanel.tutorialText.text = this.objectives[this.tutorialSection];
			Dictionary<object, object> messages = new Dictionary<object, object>();

			messages[TutorialPopup.TUTORIAL_POPUP_ANIM_INDEX] = this.tutorialSection;
			messages[TutorialPopup.TUTORIAL_POPUP_TEXT] = this.objectives[this.tutorialSection];
			// On OK the state moves to BallAppeared, and the tap-to-continue prompt and tutorial
			// holder are shown.
			messages[TutorialPopup.TUTORIAL_POPUP_ONOK] = new Action (() => {
				GameController.Instance.state = GameState.BallAppeared;
				this.ingameGuiPanel.TurnOnTapToContinue(true);
				this.ingameGuiPanel.tutorialHolder.SetActive(true);
			});

			float delay = 0f;
			// Section 0 waits 0.6 seconds before the popup; other sections use a zero delay.
			if (this.tutorialSection == 0)
			{
				delay = 0.6f;
			}

			StartCoroutine(DelayPopup(delay, "TutorialPopup", messages));
		}
	}


	private IEnumerator DelayPopup(float sec, string id, Dictionary<object, object> messages = null) {
		yield return new WaitForSeconds(sec);

		ALLETOR.GuiManager.GuiPanelManager.Instance.OpenPopup(id, messages);

	}

	public void InputOccured(InputEventType inputType)
	{
		if (!GameController.Instance.IsTutorial)
		{
			return;
		}
		if(GameController.Instance.state != GameState.Playing) {
			return;
		}
		Debuger.Log(LOGID.Old, "InputOccured");
		// Presses made before the ball leaves its start position are ignored.
		if (GameController.Instance.ballController.IsBallInStartPosition()) {
			return;
		}

		if (inputType == InputEventType.BeatDown)
		{
			Debuger.Log(LOGID.Old, "beatTime");
			var beatTime = GameController.Instance.ballController.BeatTime;
			var jumpTime = GameController.Instance.ballController.JumpTime;
			var epsilon = GameController.Instance.ballController.Epsilon;
			Position indicatorPos = GameController.Instance.ballController.ball.GetPosition();
			Vector3 ballPos = GameController.Instance.levelController.level.GetTile(indicatorPos).transform.position;
			// A press is perfect when the beat and jump times differ by less than Epsilon; e.g.
			// with Epsilon 0.1, times 2.00 and 2.05 pass. A press outside that window spawns a
			// miss indicator.
			if (Mathf.Abs(beatTime - jumpTime) < epsilon)
			{
				// The tile index must be higher than the last counted one, and the tile must not
				// be a spike.
				if (indicatorPos.index > this.lastJumpIndex &&
				   GameController.Instance.levelController.level.LevelData.GetTile(indicatorPos).type != TileType.Spike){
					this.lastJumpIndex = indicatorPos.index;
					JumpIndicatorController.Instance.SpawnJumpIndicator(ballPos, true);
					this.numberOfPerfectJumps++;

					// The text is refreshed before the goal check, so the jump that reaches the
					// goal still updates it; later jumps leave it unchanged.
					if(!this.isTutorialSectionPerfectDone) {
						this.RefreshTutorialMessage ();
					}

					if (this.numberOfPerfectJumps >= this.numberofPerfectJumpsNeeded ) {
						this.isTutorialSectionPerfectDone = true;
					}

				}
			}
			else
			{
				JumpIndicatorController.Instance.SpawnJumpIndicator(ballPos, false);
			}
		}
	}

	private void RefreshTutorialMessage() {
		Logger.Log("perfect jump: " + this.numberOfPerfectJumps + " / " + this.numberofPerfectJumpsNeeded, Color.yellow);
		if (this.ingameGuiPanel != null) {
			// Shows the objective line, a newline, then the count over the target, e.g. "1 / 1".
			this.ingameGuiPanel.tutorialText.text = string.Format(
				LanguageManager.Instance.GetTextValue("Tutorial.Objective1").ToUpper(), numberofPerfectJumpsNeeded) + " " + "\n" + numberOfPerfectJumps + " / " +
					this.numberofPerfectJumpsNeeded;			}
	}
}

public class TutorialData {
	public int sectionNumber;
	public string levelResource;
}
