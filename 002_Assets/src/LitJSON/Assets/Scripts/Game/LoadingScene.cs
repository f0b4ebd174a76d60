using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

// The loading screen of the Loading scene (build index 3). SceneLoader loads the target scene from there
// asynchronously; the screen stays over the new scene until that scene is ready and destroys it
// (SceneLoader for the main menu, GameController once the level is built).
public class LoadingScene : MonoBehaviour
{
	public static LoadingScene Instance { get; private set; }

	public Text loadingText;

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
		loadingText.font = FontManager.Instance.GetFont(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
		loadingText.text = LanguageManager.Instance.GetTextValue("Loading.Loading");
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
