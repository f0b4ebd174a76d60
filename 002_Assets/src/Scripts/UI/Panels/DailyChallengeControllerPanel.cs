using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Client.GameMain;
using Client.UI;
using Common;

/// <summary>
/// The main menu's daily challenge panel: the difficulty of the day (Medium and Hard once unlocked, marked while freshly
/// unlocked), the day's progress, Play (the Ingame scene with the day's DailyChallengeData) and Back. While ignoreSeed is
/// set (a debug switch), each daily challenge is built from a random seed instead of the day's.
/// </summary>
public class DailyChallengeControllerPanel : ElvizoPanel
{
	public static bool ignoreSeed;

	// the segment database of the endless run: its daily weight entries, one for each difficulty
	public EndlessController endlessControllerPrefab;
	public int numberOfTiles = 200;
	public int numberOfCoins = 10;

	public DailyChallengeDifficultyIndicator difficultyIndicator;
	public GameObject mediumLocked;
	public GameObject hardLocked;
	public GameObject mediumNew;
	public GameObject hardNew;
	public Text percentText;
	public Text triesText;
	public Text winStreakText;
	public Button playButton;

	protected internal override void OnOpened(Dictionary<object, object> messages = null)
	{
		base.OnOpened(messages);
		Refresh();
	}

	private void Refresh()
	{
		DailyChallengeDifficulty difficulty = SaveManager.Instance.GetDailyChallengeDifficulty();
		difficultyIndicator.Diff = difficulty;
		mediumLocked.SetActive(!SaveManager.Instance.IsDailyChallengeDifficultyUnlocked(DailyChallengeDifficulty.Medium));
		hardLocked.SetActive(!SaveManager.Instance.IsDailyChallengeDifficultyUnlocked(DailyChallengeDifficulty.Hard));
		mediumNew.SetActive(SaveManager.Instance.GetDailyChallengeIsFreshlyUnlocked(DailyChallengeDifficulty.Medium));
		hardNew.SetActive(SaveManager.Instance.GetDailyChallengeIsFreshlyUnlocked(DailyChallengeDifficulty.Hard));
		percentText.text = SaveManager.Instance.GetDailyChallengePercentage().ToString() + "%";
		triesText.text = SaveManager.Instance.GetDailyChallengeProgress().tries.ToString();
		winStreakText.text = SaveManager.Instance.GetDailyChallengeWinStreak().ToString();
		playButton.interactable = difficulty != DailyChallengeDifficulty.Unselected;
	}

	// A difficulty button's call: the difficulty's name.
	public void SelectDifficulty(string name)
	{
		DailyChallengeDifficulty difficulty = (DailyChallengeDifficulty)Enum.Parse(typeof(DailyChallengeDifficulty), name);
		if (!SaveManager.Instance.IsDailyChallengeDifficultyUnlocked(difficulty))
		{
			AudioManager.singleton.PlayNegative();
			NotifyController.Instance.NotifyTip(difficulty == DailyChallengeDifficulty.Medium ? "text_dailyChnlg_nrmlUnlk" : "text_dailyChnlg_hardUnlk");
			return;
		}
		AudioManager.singleton.PlayPositive();
		SaveManager.Instance.SetDailyChallengeDifficulty(difficulty);
		SaveManager.Instance.Save(SaveDataType.InGameSaveData);
		Refresh();
	}

	public void Play()
	{
		AudioManager.singleton.PlayPositive();
		DailyChallengeDifficulty difficulty = SaveManager.Instance.GetDailyChallengeDifficulty();
		Weight weight = endlessControllerPrefab.GetComponent<SegmentDatabase>().dailyWeightEntries[(int)difficulty];

		Hashtable hshTable = new Hashtable();
		hshTable.Add(GameController.DailyChallengeData, new DailyChallengeData(DateTime.Now, weight, numberOfTiles, numberOfCoins, difficulty));

		Singleton<GameManager>.singleton.CurrentGameMode = EGameMode.eGameMode_PVE;
		SceneLoader.LoadLevel((int)LeveName.PelviVelAdventure, true, hshTable);
	}
}
