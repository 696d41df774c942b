// Stand-in for UnityEngine.SceneManagement (Unity's engine API). There are no scene files: a load
// at the end of the frame destroys what is not kept, makes the scene active and raises
// sceneLoaded, in whose handler the host builds that scene's objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        internal readonly string sceneName;

        internal Scene(string name)
        {
            sceneName = name;
        }

        public string name => sceneName;

        public GameObject[] GetRootGameObjects()
        {
            string n = sceneName;
            return GameObject.Live.Where(g => g && !g.isPrefab && g.transform.parent == null && g.scene.sceneName == n).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.sceneName == b.sceneName;

        public static bool operator !=(Scene a, Scene b) => a.sceneName != b.sceneName;

        public override bool Equals(object obj) => obj is Scene s && s == this;

        public override int GetHashCode() => sceneName?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        private sealed class PendingLoad
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation operation;
        }

        private static readonly List<PendingLoad> pending = new List<PendingLoad>();
        private static Scene active;

        internal static readonly Scene DontDestroyScene = new Scene("DontDestroyOnLoad");

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        static SceneManager()
        {
            FrameLoop.Resetting += () =>
            {
                pending.Clear();
                active = default;
                sceneLoaded = null;
            };
        }

        internal static bool HasPending => pending.Count > 0;

        /// <summary>Host control: makes a scene the active one without a load, as the first scene of a run is.</summary>
        public static void SetFirstScene(string name)
        {
            active = new Scene(name);
        }

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // Any name is queued here; Unity logs an error and loads nothing when the scene is not
            // in the build settings.
            pending.Add(new PendingLoad { name = sceneName, mode = mode, operation = new AsyncOperation() });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var load = new PendingLoad { name = sceneName, mode = mode, operation = new AsyncOperation() };
            load.operation.progress = 0f;
            pending.Add(load);
            return load.operation;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            // The scene's root objects are destroyed at once and the operation is done on return,
            // whereas Unity unloads a scene over later frames.
            foreach (var go in new Scene(sceneName).GetRootGameObjects()) go.DestroyNow();
            op.Complete();
            return op;
        }

        internal static void ProcessPending()
        {
            foreach (var load in pending.ToArray())
            {
                if (!load.operation.allowSceneActivation)
                {
                    load.operation.progress = 0.9f;
                    continue;
                }
                pending.Remove(load);
                Scene scene = new Scene(load.name);
                if (load.mode == LoadSceneMode.Single)
                {
                    foreach (var go in GameObject.Live.ToArray())
                    {
                        if (go && !go.isPrefab && go.transform.parent == null && !go.dontDestroyOnLoad) go.DestroyNow();
                    }
                }
                if (load.mode == LoadSceneMode.Single) active = scene;
                sceneLoaded?.Invoke(scene, load.mode);
                load.operation.Complete();
            }
        }
    }
}
