using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Tells when the main menu has started: a frame after the main menu scene is loaded, once its objects have started.
/// It lives across the scenes, so the audio can listen to it from any scene.
/// </summary>
public class MenuController : MonoBehaviour
{
	private static MenuController instance;

	public Action onMenuStarted = () => { };

	public static MenuController Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("MenuController");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<MenuController>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		SceneManager.sceneLoaded += OnSceneLoaded;
		if (SceneManager.GetActiveScene().buildIndex == (int)Scenes.MainMenu)
			StartCoroutine(MenuStarted());
	}

	void OnDestroy()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.buildIndex == (int)Scenes.MainMenu)
			StartCoroutine(MenuStarted());
	}

	IEnumerator MenuStarted()
	{
		yield return null;
		onMenuStarted();
	}
}
