using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Tests
{
    /// <summary>
    /// Base of every test: the engine's state is global, so each test starts from a reset engine,
    /// a pinned culture and an empty log.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly List<string> Logs = new List<string>();

        protected EngineTest()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            FrameLoop.Reset();
            Debug.printToConsole = false;
            Application.logMessageReceived += OnLog;
        }

        private void OnLog(string text, string trace, LogType type) => Logs.Add(text);

        public void Dispose() => Application.logMessageReceived -= OnLog;

        /// <summary>The scenes loaded since FollowScenes, in order.</summary>
        protected readonly List<string> ScenesEntered = new List<string>();

        /// <summary>Builds each loaded scene as the start program does.</summary>
        protected void FollowScenes() => SceneManager.sceneLoaded += (scene, mode) =>
        {
            ScenesEntered.Add(scene.name);
            Scenes.Build(scene.name);
        };

        /// <summary>Opens a scene as the first of the run, built as the start program builds it.</summary>
        protected static void Open(string sceneName)
        {
            SceneManager.SetFirstScene(sceneName);
            Scenes.Build(sceneName);
        }

        /// <summary>Opens a scene and gives its object of type T.</summary>
        protected static T Open<T>(string sceneName) where T : UnityEngine.Object
        {
            Open(sceneName);
            return UnityEngine.Object.FindAnyObjectByType<T>();
        }

        protected static string ActiveScene => SceneManager.GetActiveScene().name;

        protected static void Frames(float seconds) => FrameLoop.Run(seconds);

        /// <summary>Runs frames in real time until the condition holds, so real requests come back.</summary>
        protected static bool Until(Func<bool> condition, float seconds) => FrameLoop.RunUntil(condition, seconds, 0.05f, true);

        protected static T Find<T>(string name) where T : Component =>
            UnityEngine.Object.FindObjectsOfType<T>(true).First(c => c.name == name);

        protected bool Logged(string part) => Logs.Any(l => l.Contains(part));
    }
}
