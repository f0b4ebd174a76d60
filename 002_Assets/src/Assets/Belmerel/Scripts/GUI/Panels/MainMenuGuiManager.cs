using System.Collections;
using UnityEngine;
using ALLETOR.GuiManager;

public class MainMenuGuiManager : GuiPanelManager {

	// Scene data key: the id of the panel the menu opens first.
	public static string FIRST_SCREEN_OF_MENU = "FIRST_SCREEN_OF_MENU";

	public Animator blanketAnimator;

	private void OnLevelDataSet (Hashtable levelData)
	{
		if (levelData.ContainsKey (FIRST_SCREEN_OF_MENU))
			initiallyOpen.id = (string)levelData [FIRST_SCREEN_OF_MENU];
	}

	public void BlanketMakeDark ()
	{
		blanketAnimator.gameObject.SetActive (true);
		blanketAnimator.SetTrigger ("MakeDark");
	}
}
