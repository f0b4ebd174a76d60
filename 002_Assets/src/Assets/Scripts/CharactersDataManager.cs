using System;

/// <summary>
/// Tells the main menu when a character has been obtained, so that the characters button shows its alert.
/// </summary>
public class CharactersDataManager
{
	private static CharactersDataManager mSingleton;

	public Action<bool> alert;

	public static CharactersDataManager singleton
	{
		get
		{
			if (mSingleton == null)
			{
				mSingleton = new CharactersDataManager();
			}
			return mSingleton;
		}
	}

	public void AddCharacterAlert(bool needAlert)
	{
		if (alert != null)
		{
			alert(needAlert);
		}
	}
}
