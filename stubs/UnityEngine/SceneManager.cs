// Stand-in for UnityEngine.SceneManagement: scenes are built in code by the program that plays the
// engine's part, which registers a builder for each scene name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }

        public Scene(string name)
        {
            this.name = name;
        }

        public bool isLoaded { get { return name != null; } }
    }

    public static class SceneManager
    {
        /// <summary>How far an asynchronous load gets in one frame, up to the 0.9 where it waits for activation.</summary>
        public const float LoadStepPerFrame = 0.1f;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active = new Scene("");
        static AsyncOperation loading;
        static string loadingName;

        /// <summary>Stand-in only: how to build a scene that the game loads by name.</summary>
        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName).progress = 0.9f;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered to be built.");
            loading = new AsyncOperation();
            loadingName = sceneName;
            return loading;
        }

        /// <summary>Stand-in only: unloads the active scene and builds the named one at once.</summary>
        public static void LoadNow(string sceneName)
        {
            foreach (GameObject go in new List<GameObject>(Engine.objects))
                if (go.scene.name != "DontDestroyOnLoad" && go.transform.parent == null) Engine.DestroyNow(go);
            active = new Scene(sceneName);
            Engine.Build(builders[sceneName]);
            Time.timeSinceLevelLoad = 0;
        }

        internal static void Advance()
        {
            if (loading == null) return;
            if (loading.progress < 0.9f)
            {
                loading.progress = Math.Min(0.9f, loading.progress + LoadStepPerFrame);
                return;
            }
            if (!loading.allowSceneActivation) return;
            AsyncOperation done = loading;
            loading = null;
            LoadNow(loadingName);
            done.progress = 1f;
            done.isDone = true;
        }

        internal static void Reset()
        {
            active = new Scene("");
            loading = null;
        }
    }
}
