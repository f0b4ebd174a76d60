using System.Collections.Generic;

public static class ListShuffler
{
	static readonly System.Random shared = new System.Random();

	// Fisher-Yates shuffle in place.
	public static void Shuffle<T>(List<T> list, System.Random random = null)
	{
		random = random ?? shared;
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = random.Next(i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}
}
