// Engine stand-in: UnityEngine.SceneManagement. Scenes come from the build's scene list that the host registers in Engine.BuildScenes.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public string name { get { return buildIndex >= 0 && buildIndex < Engine.BuildScenes.Count ? Engine.BuildScenes[buildIndex].Name : null; } }

        public bool isLoaded { get { return buildIndex == Engine.activeScene; } }

        public bool IsValid() { return buildIndex >= 0; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static event Action<Scene> sceneUnloaded;

        public static int sceneCountInBuildSettings { get { return Engine.BuildScenes.Count; } }

        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }

        static int IndexOf(string sceneName)
        {
            int index = Engine.BuildScenes.FindIndex(s => s.Name == sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return index;
        }

        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex, null); }

        public static void LoadScene(string sceneName) { int i = IndexOf(sceneName); if (i >= 0) LoadScene(i); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(sceneBuildIndex, op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(IndexOf(sceneName)); }

        internal static void RaiseLoaded(int index)
        {
            if (index != previous && previous >= 0) sceneUnloaded?.Invoke(new Scene { buildIndex = previous });
            previous = index;
            sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);
        }

        static int previous = -1;
    }
}
