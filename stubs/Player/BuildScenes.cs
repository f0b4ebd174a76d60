// The host's part: the build's scene list (index → name → the component types on its root objects), as Unity's player holds it.
using UnityEngine;

public static class BuildScenes
{
    public static void Register()
    {
        Engine.BuildScenes.Clear();
        Engine.BuildScenes.Add(new Engine.SceneSpec("Splash").With("Splash", "Splash", "SplashController"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("MainMenu"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("Ingame"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("Loading"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("Init"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("LevelEditor"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("RandomMenu"));
    }
}
