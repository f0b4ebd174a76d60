using System;

/// <summary>
/// The daily challenge of a day: its seed (from the date), the weights of the segment difficulties, its length in
/// tiles, the coins placed on it and its difficulty.
/// </summary>
public class DailyChallengeData {
	public DateTime date;
	public int seed;
	public Weight weight;
	public int numberOfTiles;
	public int numberOfCoins;
	public DailyChallengeDifficulty difficulty;

	public DailyChallengeData(DateTime date, Weight weight, int numberOfTiles, int numberOfCoins, DailyChallengeDifficulty difficulty) {
		this.date = date.Date;
		this.seed = (this.date.Year * 10000 + this.date.Month * 100 + this.date.Day) * 10 + (int)difficulty + 1;
		this.weight = weight;
		this.numberOfTiles = numberOfTiles;
		this.numberOfCoins = numberOfCoins;
		this.difficulty = difficulty;
	}

	/// <summary>The name of the prebuilt level file of this day and difficulty (DailyLevelSave).</summary>
	public string GetDailyName() {
		return string.Format("daily_{0:yyyyMMdd}_{1}", date, difficulty.ToString().ToLower());
	}
}
