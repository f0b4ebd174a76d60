using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game's code as the Player does: a fresh data folder, frames of the engine's player loop.
public static class GameHost
{
    public static string UseFreshDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        return dir;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    /// <summary>Starts the game as the Player does, from scene 0 to the main menu, against a game server of its own on loopback.</summary>
    public static GameServer StartToMenu()
    {
        UseFreshDataFolder();
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int httpPort = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("GAME_HTTP", "http://127.0.0.1:" + httpPort);
        GameServer server = GameServer.Start(0);
        Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Port);
        BuildScenes.Register();
        Engine.LoadSceneNow(0);
        for (int i = 0; i < 600 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 1; i++) Engine.Step();
        Frames(60);
        return server;
    }
}
