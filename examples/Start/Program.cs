using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>
    /// Runs the app as Unity would: the boot scene first, the frame loop in real time, each loaded
    /// scene built from Scenes; prints each scene it enters and the texts the screen shows. Stops
    /// when nothing more happens, when the app quits, or after a time limit.
    /// </summary>
    public static class Program
    {
        private const float FrameTime = 1f / 30f;
        private const float TimeLimit = 40f;
        private const float QuietSpan = 3f;

        public static int Main(string[] args)
        {
            Debug.printToConsole = false;
            Application.logMessageReceived += (text, trace, type) =>
            {
                if (type != LogType.Log || text.StartsWith("Application.")) Console.WriteLine("  [" + type + "] " + text);
            };
            FrameLoop.Install();
            SceneManager.sceneLoaded += (scene, mode) => Enter(scene.name);
            SceneManager.SetFirstScene(Scenes.Boot);
            Enter(Scenes.Boot);

            var shown = new Dictionary<TMP_Text, string>();
            float lastChange = 0f;
            float nextLook = 0f;
            while (Time.unscaledTime < TimeLimit && !FrameLoop.IsQuitting)
            {
                FrameLoop.Run(FrameTime, FrameTime, true);
                if (Time.unscaledTime < nextLook) continue;
                nextLook = Time.unscaledTime + 0.2f;
                if (PrintTexts(shown)) lastChange = Time.unscaledTime;
                if (FrameLoop.IsIdle && Time.unscaledTime - lastChange > QuietSpan) break;
            }
            Console.WriteLine("== Stopped at " + Time.unscaledTime.ToString("0.0") + " s in " + SceneManager.GetActiveScene().name + " ==");
            return 0;
        }

        private static void Enter(string sceneName)
        {
            Console.WriteLine("== Scene: " + sceneName + " ==");
            if (!Scenes.Build(sceneName)) Console.WriteLine("  (no scripted objects in this scene)");
        }

        private static bool PrintTexts(Dictionary<TMP_Text, string> shown)
        {
            bool changed = false;
            foreach (var t in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
            {
                if (shown.TryGetValue(t, out var before) && before == t.text) continue;
                shown[t] = t.text;
                if (string.IsNullOrEmpty(t.text)) continue;
                Console.WriteLine("  " + t.name + ": " + t.text);
                changed = true;
            }
            return changed;
        }
    }
}
