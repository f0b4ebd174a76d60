/// <summary>
/// The character colours: what unlocks a colour.
/// </summary>
public class ColorDatabase
{
	[System.Serializable]
	public class ColorUnlockedBy
	{
		public UnlockType unlock;
	}
}
