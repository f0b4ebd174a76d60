/*
 * Runs the startup screen. Awake keeps the language manager across scenes, touches the save and
 * prefab singletons, backs up saves and picks which logos to show. Start waits for the intro, then
 * on iPhone for a Game Center callback with a timeout, then until the client finishes
 * initialising. Only after that does it set up save data, connect to the server and load the main
 * menu.
 */
using UnityEngine;
using System.Collections;
using Test;
using Client.GameMain;
using Common;
using LibSysoutUsage;

public class InitScreen : MonoBehaviour
{
	public const float comeInAnimLenght = 1f;
    public const float goOutAnimLenght = 0.5f;
    public const float waitBeforeGoOut = 0.5f;
	public const float waitBeforeMainMenu = 1f;
    public ImmersiveModeEnabler immersiveMode;

    public const string goOutTrigger = "out";

	public Animator animator;
	public GameObject chinaLogoOne;
	public GameObject chinaLogoTwo;
	
	void Awake()
	{
		bool wasSuccess = true;

		DontDestroyOnLoad(SmartLocalization.LanguageManager.Instance);

        // Once one check fails, the && chain skips the later ones; the result only drives the
        // error log below.
        wasSuccess = wasSuccess && SaveManager.Instance != null;
		wasSuccess = wasSuccess && PrefabDatabase.Instance != null;

		SaveManager.Instance.SaveAllBackup();

        // With no stored language code both logos show; otherwise GameManager decides.
        if (SaveManager.Instance.LanguageCode == string.Empty) {
			chinaLogoOne.SetActive(true);
			chinaLogoTwo.SetActive(true);
		} else {
			chinaLogoOne.SetActive(Singleton<GameManager>.singleton.IsShowChineseLogo());
			chinaLogoTwo.SetActive(Singleton<GameManager>.singleton.IsShowChineseLogo());
		}
        if (!wasSuccess)
		{
			Logger.LogError("Inicializálási hiba!");
		}
	}

	void Start()
	{
        StartCoroutine (LoadLevelAfter (comeInAnimLenght));
	}
	
	private IEnumerator LoadLevelAfter (float seconds)
	{
        
        yield return new WaitForSeconds(seconds);
        if (Application.platform == RuntimePlatform.IPhonePlayer) 
        {
            // About 150 polls of 0.1 s each; if Game Center never answers, the loop breaks and
            // startup goes on anyway. Each wait lasts at least 0.1 s, so the real delay can pass
            // 15 s.
            float fWaitTime = 15f;
            while (!Singleton<GameManager>.singleton.IsGameCenterCallBacked) 
            {
                if (fWaitTime > 0f)
                {
                    fWaitTime -= 0.1f;
                    yield return new WaitForSeconds(0.1f);
                }
                else 
                {
                    //turn on network  without gamecenter login
                    break;
                }
            }
        }
		
        Debuger.Log(LOGID.Old, "LoadLevelAfter 1");
		// Unlike the Game Center wait, this loop has no timeout: the screen stays until ClientMain
		// reports IsInited.
		while (!Singleton<Client.ClientMain>.singleton.IsInited)
		{
            yield return new WaitForSeconds (0.1f);
		}

		yield return StartCoroutine (GoOutAfter (waitBeforeGoOut));
    }

    private IEnumerator GoOutAfter(float seconds) 
	{
        yield return new WaitForSeconds(seconds);
        // Runs no earlier than 1 s of intro plus 0.5 s of waitBeforeGoOut, so at least 1.5 s after
        // Start.
        SaveDataManager.singleton.Initialiaze();
        Singleton<GameNetManager>.singleton.ConnectToServer(false);
        Debuger.Log(LOGID.GoToMain, "回到主界面");
        // Load the main scene and unload this one async
        SceneLoader.LoadLevel((int)Scenes.MainMenu, true);
	}
}
