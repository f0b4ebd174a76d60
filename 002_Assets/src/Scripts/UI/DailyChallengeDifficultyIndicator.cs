using UnityEngine;

/// <summary>
/// Shows the difficulty of the daily challenge being played: the child object named after the difficulty is on.
/// </summary>
public class DailyChallengeDifficultyIndicator : MonoBehaviour
{
	private DailyChallengeDifficulty diff = DailyChallengeDifficulty.Unselected;

	public DailyChallengeDifficulty Diff
	{
		get { return diff; }
		set
		{
			diff = value;
			foreach (Transform child in transform)
			{
				child.gameObject.SetActive(child.name == value.ToString());
			}
		}
	}
}
