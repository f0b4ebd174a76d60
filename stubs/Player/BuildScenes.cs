// The host's part: the build's scene list (index → name → the component types on its root objects), as Unity's player holds it.
using System.Reflection;
using UnityEngine;

public static class BuildScenes
{
    public static void Register()
    {
        Assembly.Load("Game"); // the game's scripts, whose component types the scenes name
        Engine.BuildScenes.Clear();
        Engine.BuildScenes.Add(new Engine.SceneSpec("Splash").With("Splash", "Splash", "SplashController"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("MainMenu")
            .With("MainMenuGuiManager", "MainMenuGuiManager")
            .With("ThreeDMenuController", "ThreeDMenuController")
            .With("MenuBackground", "MenuBackground")
            .With("Audio Events")
            .With("Quality Manager")
            .With("2D Gui Camera", "UnityEngine.Camera", "GuiCamera")
            .With("2D Popup Camera", "UnityEngine.Camera")
            .With("Camera", "UnityEngine.Camera", "PostRenderEffect")
            .With("menu Main Camera", "UnityEngine.Camera", "PostRenderEffect")
            .With("Main Camera", "UnityEngine.Camera", "PostRenderEffect"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("Ingame")
            .With("GameController", "GameController")
            .With("BeatController", "BeatController")
            .With("LevelController", "LevelController")
            .With("BallController", "BallController")
            .With("GameInputController", "GameInputController")
            .With("Camera Controller")
            .With("PlayStatsController", "PlayStatsController")
            .With("StartMachineController", "StartMachineController")
            .With("IngameGuiManager", "IngameGuiManager", "UnityEngine.Canvas")
            .With("Config Database", "ConfigDatabase")
            .With("Accesories Database", "AccesoriesDatabase")
            .With("Quality Manager")
            .With("Audio Events")
            .With("Tap Indicator", "TapIndicatorImage", "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer")
            .With("Level Prefab", "Level")
            .With("Start Machine", "StartMachine", "UnityEngine.Animator")
            .With("Main Camera", "UnityEngine.Camera", "PostRenderEffect"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("Loading").With("LoadingScene", "LoadingScene"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("Init")
            .With("UnityGameEntry", "UnityGameEntry", "ScreenshotCreator")
            .With("JSData", "JSData")
            .With("msyandroidCallback", "msyandroidCallback")
            .With("InitScreen", "InitScreen", "ImmersiveModeEnabler"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("LevelEditor")
            .With("LevelEditorLoader", "LevelEditorLoader")
            .With("LevelEditorController", "LevelEditorController")
            .With("Tap Indicator", "TapIndicatorImage", "UnityEngine.MeshFilter", "UnityEngine.MeshRenderer")
            .With("Level Prefab", "Level")
            .With("LevelEditorInputManager")
            .With("LevelEditorMainGuiController", "LevelEditorMainGuiController")
            .With("LevelEditorEnvironmentConfig")
            .With("LevelEditorEnvironmentController", "LevelEditorEnvironmentController")
            .With("LevelEditorCurvyController", "LevelEditorCurvyController")
            .With("Environment Manager", "EnvironmentManager")
            .With("Level2DEditorController", "Level2DEditorController", "Level2DEditorGUI")
            .With("My Camera")
            .With("Level3DEditorController", "Level3DEditorController")
            .With("Master Camera")
            .With("Camera Controller")
            .With("GuiPanelManager", "GuiPanelManager"));
        Engine.BuildScenes.Add(new Engine.SceneSpec("RandomMenu"));
    }
}
