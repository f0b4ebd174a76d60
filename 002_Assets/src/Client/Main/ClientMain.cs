using Client.GameMain;
using UnityEngine;

namespace Client
{
    // The client's own start and stop: the game state machine's Init state starts it; InitScreen waits for IsInited
    // before it leaves for the main menu. Exits runs when the app is paused or quit.
    public class ClientMain : Singleton<ClientMain>
    {
        public bool IsInited { get; private set; }

        public void Init()
        {
            Singleton<GameManager>.singleton.Init();
            ShopManager.Instance.Init();
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Singleton<GameManager>.singleton.LoginGameCenter();
            }
            IsInited = true;
        }

        public void Exits()
        {
            SaveManager.Instance.SaveAll();
            SaveDataManager.singleton.SaveLocalData();
        }
    }
}
