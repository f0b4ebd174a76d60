using Client.Common;
using Client.GameMain;
using UnityEngine;

// The game's entry, on a root object of the Init scene that lives for the whole run: it starts the game state
// machine (update check and config tables, then ClientMain) and ticks it and the managers every frame.
// It also hosts the coroutines of classes that are not behaviours, the effects root and the UI camera.
public class UnityGameEntry : MonoBehaviour
{
    public static UnityGameEntry Instance { get; private set; }

    public bool IsAutoTest = false;
    public bool IsEnableUpdate = true;

    public Material grayMat;
    public Transform m_effects;
    public GameObject replaykitObj;
    public Camera Camera;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        Singleton<GameStateManager>.singleton.ChangeGameState(EnumGameState.eGameState_Update);
    }

    void Update()
    {
        Singleton<GameStateManager>.singleton.Update();
        Singleton<GameManager>.singleton.Update();
        Singleton<GameNetManager>.singleton.Update();
        ShopManager.Instance.Update();
    }

    void OnApplicationQuit()
    {
        Singleton<Client.ClientMain>.singleton.Exits();
    }

    public void ShowReplaykit(bool show)
    {
        replaykitObj.SetActive(show);
    }
}
