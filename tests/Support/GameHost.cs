using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game's code as the Player does: a fresh data folder, frames of the engine's player loop. The game's managers
// are process-wide singletons and the engine is global, so the run has one game server (in-process, its mail service at
// GAME_HTTP, both set before any test runs) and the game is started once, from scene 0, by the first Boot.
public static class GameHost
{
    static bool s_booted;

    /// <summary>The run's game server.</summary>
    public static GameServer Server { get; private set; }

    /// <summary>The main menu's panel (its menu methods open the dialogs, as its buttons do); null when not shown.</summary>
    public static MainMenuControllerPanel Menu { get { return UnityEngine.Object.FindObjectOfType<MainMenuControllerPanel>(); } }

    [ModuleInitializer]
    internal static void Init()
    {
        UseFreshDataFolder();
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        Environment.SetEnvironmentVariable("GAME_HTTP", "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port);
        l.Stop();
        StartServer();
    }

    /// <summary>Starts the run's server (again on its port, once it had one) and points GAME_SERVER at it.</summary>
    public static void StartServer()
    {
        Server = GameServer.Start(Server == null ? 0 : Server.Port);
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + Server.Port);
    }

    public static string UseFreshDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        return dir;
    }

    /// <summary>The game on its main menu, logged in: started from scene 0 the first time, else the menu scene loaded anew
    /// (tests before may have left another scene or objects of their own).</summary>
    public static void Boot()
    {
        MainMenuControllerPanel before = Menu;
        if (!s_booted)
        {
            s_booted = true;
            BuildScenes.Register();
            Engine.LoadSceneNow(0);
        }
        else
        {
            SceneLoader.LoadLevel(1);
            if (!GameNetManager.singleton.IsLogin && !GameNetManager.singleton.IsLoginning) GameNetManager.singleton.ConnectToServer(false);
        }
        Assert.True(Until(() => SceneManager.GetActiveScene().buildIndex == 1 && Menu != null && (object)Menu != before && GameNetManager.singleton.IsLogin
            && AccountDataManager.singleton.initialiazed, 3000), "the main menu did not open logged in");
        Frames(60);
    }

    /// <summary>A new player on the main menu: a fresh data folder, so a new account on the server (1000 coins, 50 diamonds).</summary>
    public static void NewPlayer()
    {
        UseFreshDataFolder();
        GameNetManager.singleton.DisConnect();
        Frames(1);
        Boot();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    /// <summary>Frames with a little real time between them (the network is real) until the condition holds; whether it does.</summary>
    public static bool Until(Func<bool> done, int maxFrames = 1500)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
        {
            Engine.Step();
            Thread.Sleep(2);
        }
        return done();
    }

    /// <summary>Game seconds of frames, with real time for the network's answers.</summary>
    public static void Wait(float seconds) { Until(() => false, (int)Math.Ceiling(seconds / Time.FrameSeconds)); }

    /// <summary>The object at "root/path/below" (the first root of that name holding the path).</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        return Engine.Roots.Where(r => r.name == parts[0]).Select(r => r.transform.Find(parts[1])).FirstOrDefault(t => t != null)?.gameObject;
    }

    public static string Text(string path) { return Find(path).GetComponent<UnityEngine.UI.Text>().text; }

    /// <summary>A pointer click as the Player gives one on a shown object, then frames.</summary>
    public static void Click(string path, int frames = 30)
    {
        GameObject go = Find(path);
        Assert.True(go != null && go.activeInHierarchy, path + " is not shown");
        Click(go, frames);
    }

    public static void Click(GameObject go, int frames = 30)
    {
        ExecuteEvents.ExecuteHierarchy(go, new PointerEventData(EventSystem.current) { pointerPress = go }, ExecuteEvents.pointerClickHandler);
        Frames(frames);
    }

    /// <summary>A swipe across a scroll list as the Player's drag gives one: the drag begins, moves by dx and ends; the list settles.</summary>
    public static void Drag(string path, float dx)
    {
        GameObject list = Find(path);
        var data = new PointerEventData(EventSystem.current) { pointerDrag = list, delta = new Vector2(dx, 0f) };
        ExecuteEvents.Execute(list, data, ExecuteEvents.initializePotentialDrag);
        ExecuteEvents.Execute(list, data, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(list, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(list, data, ExecuteEvents.endDragHandler);
        Wait(1);
    }
}
