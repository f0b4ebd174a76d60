/*
 * Loads a scene by build index, either directly or by way of a loading scene, and sets the game
 * state to match each scene that arrives. A static LoadLevel call creates a persistent GameObject
 * that carries this component and stores the request on it. The sceneLoaded handler forwards the
 * optional level data to scene objects. While the loading-screen flag is set, that handler starts
 * a coroutine that frees memory and then loads the target asynchronously. The same flag decides
 * when the loader destroys itself on a scene unload.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Client.Common;
using Client.GameMain;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class SceneLoader : MonoBehaviour
{
	// Constants
	// Set this value to the build index of your loading scene in the build settings
	private const int loadingScene = 3;

	// Private fields
	private Hashtable levelData;
	private bool withLoadingScreen;
	private int levelToLoad;
	private string loadingString;
	private Font loadingFont;

    /// <summary>
    /// Holds the AsyncOperation of the latest asynchronous target load, set by LoadLevel or the
    /// coroutine, and is readable from anywhere.
    /// </summary>
    public static AsyncOperation loadingAO = null;

    /// <summary>
    /// These are static and shared by all loaders. One times LoadLevel until the loading scene
    /// arrives, the other times the coroutine's load until the next scene arrives. Both are logged
    /// in seconds, so 1500 ms shows as 1.5.
    /// </summary>
    static Stopwatch stopwatchloading = new Stopwatch();
    static Stopwatch stopwatchload = new Stopwatch();

	// Awake
	private void Awake()
	{
		// This runs when LoadLevel adds the component, so the handlers are registered before any
		// load is requested. OnDestroy removes them again.
		SceneManager.sceneLoaded += SceneLoaded;
		SceneManager.sceneUnloaded += SceneUnloaded;
	}

	private void OnDestroy()
	{
		SceneManager.sceneLoaded -= SceneLoaded;
		SceneManager.sceneUnloaded -= SceneUnloaded;
	}

	// SceneLoaded
	private void SceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
	{
		if (scene.buildIndex == loadingScene)
		{
            stopwatchloading.Stop();
            UnityEngine.Debug.LogWarning("load loading scene " + (float)(stopwatchloading.ElapsedMilliseconds / 1000.0f));
		}
        else
        {           
            stopwatchload.Stop();
            UnityEngine.Debug.LogWarning("load scene " + levelToLoad + " " + (float)(stopwatchload.ElapsedMilliseconds / 1000.0f));
        }

        Resources.UnloadUnusedAssets();


		// Only when level data was given, every active GameObject gets OnLevelDataSet with the
		// Hashtable. Objects without that method are skipped.
		foreach (GameObject o in FindObjectsOfType(typeof(GameObject)) as GameObject[])
		{
			if (levelData != null)
				o.SendMessage("OnLevelDataSet", levelData, SendMessageOptions.DontRequireReceiver);
		}

		// The flag is still set only when the loading scene has just arrived. The coroutine clears
		// it before loading the target, so the target's arrival starts no second coroutine.
		if (withLoadingScreen)
		{
			StartCoroutine(LoadOnLoadingScene());
		}

        // Build indexes are compared with Scenes enum values, so those values must match the build
        // settings order.
        if (scene.buildIndex == (int)Scenes.MainMenu)
        {
			Stopwatch sw = new Stopwatch();
			sw.Start();
            Common.Singleton<GameStateManager>.singleton.ChangeGameState(EnumGameState.eState_GameMain);
			sw.Stop();
			UnityEngine.Debug.LogWarning("ChangeGameState(EnumGameState.eState_GameMain) " + (float)(sw.ElapsedMilliseconds / 1000.0f));
            if (null != LoadingScene.Instance)
            {
                GameObject.Destroy(LoadingScene.Instance.gameObject); ;
            }
        }
        else if (scene.buildIndex == loadingScene)
        {
            Logger.Log("here in loading");
            Common.Singleton<GameStateManager>.singleton.ChangeGameState(EnumGameState.eState_Loading);
        }
        else if (scene.buildIndex == (int)Scenes.Ingame)
        {
            Logger.Log("here in game");
            Common.Singleton<GameStateManager>.singleton.ChangeGameState(EnumGameState.eState_Game);
        }
	}

	// SceneUnloaded
	private void SceneUnloaded(Scene scene)
	{
		// On the loading-screen path, the first unload (the old scene) is skipped because the flag
		// is still set. Once the flag is false, an unload ends the loader.
		if (!withLoadingScreen)
		{
			Destroy(gameObject);
		}
	}

	// LoadLevel
	public static void LoadLevel(int levelToLoad)
	{
		LoadLevel(levelToLoad, true, null);
	}

	public static void LoadLevel(int levelToLoad, bool withLoadingScreen)
	{
		LoadLevel(levelToLoad, withLoadingScreen, null);
	}

	public static void LoadLevel(int levelToLoad, Hashtable levelData)
	{
		LoadLevel(levelToLoad, true, levelData);
	}

	public static void LoadLevel(int levelToLoad, bool withLoadingScreen, Hashtable levelData)
	{
		// Passing the component type adds SceneLoader during construction, which runs its Awake
		// and subscribes to the scene events.
		GameObject loader = new GameObject("Level Loader " + levelToLoad, new Type[] { typeof(SceneLoader) });
		// Keeps the loader alive through the scene change so its handlers and coroutine survive.
		DontDestroyOnLoad(loader);

		SceneLoader sceneLoader = loader.GetComponent<SceneLoader>();
		sceneLoader.levelToLoad = levelToLoad;
		sceneLoader.levelData = levelData;
		sceneLoader.withLoadingScreen = withLoadingScreen;
		sceneLoader.loadingString = LanguageManager.Instance.GetTextValue("Loading.Loading");
		sceneLoader.loadingFont = FontManager.Instance.GetFont(LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);

		if (withLoadingScreen)
        {
            stopwatchloading.Reset();
            stopwatchloading.Start();
            // The loading scene uses the non-async call. The target is loaded asynchronously
            // later, from LoadOnLoadingScene.
            SceneManager.LoadScene(loadingScene);
        }
		else
        {
			loadingAO = SceneManager.LoadSceneAsync(levelToLoad);
        }

	}


	// LoadOnLoadingScene
	private IEnumerator LoadOnLoadingScene()
	{
		// Waiting two frames lets the loading scene run before the blocking collections and asset
		// unload below.
		yield return null;
		yield return null;

        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        System.GC.Collect();
        stopwatch.Stop();
        UnityEngine.Debug.LogWarning("Frist gc " + (float)(stopwatch.ElapsedMilliseconds / 1000.0f));

        stopwatch.Reset();
        stopwatch.Start();
        Resources.UnloadUnusedAssets();
        stopwatch.Stop();
        UnityEngine.Debug.LogWarning("UnloadUnusedAssets " + (float)(stopwatch.ElapsedMilliseconds / 1000.0f));

        stopwatch.Reset();
        stopwatch.Start();
        System.GC.Collect();
        stopwatch.Stop();
        UnityEngine.Debug.LogWarning("second gc " + (float)(stopwatch.ElapsedMilliseconds / 1000.0f));

        stopwatchload.Reset();
        stopwatchload.Start();
        // Cleared before the target load, so the next unload destroys the loader.
        withLoadingScreen = false;
        loadingAO = SceneManager.LoadSceneAsync(levelToLoad);
	}
}
