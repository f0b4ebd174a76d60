// Engine stand-in: UnityEngine.SceneManagement. Scenes come from the build's scene list that the host registers in Engine.BuildScenes.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static event Action<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene }; }

        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex, null); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(sceneBuildIndex, op);
            return op;
        }

        internal static void RaiseLoaded(int index)
        {
            if (index != previous && previous >= 0) sceneUnloaded?.Invoke(new Scene { buildIndex = previous });
            previous = index;
            sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);
        }

        static int previous = -1;
    }
}
