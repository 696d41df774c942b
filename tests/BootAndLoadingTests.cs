/*
 * Drives the start-up path: the boot scene, the loading scene with its progress bar, percentage
 * text, changing quote and network wait, a hand-built LodingManager, and a deep-link start run as
 * a child process. The in-engine tests open a scene, run frames for given spans of time, and
 * assert the active scene, the scenes entered, UI text and screen state. Reachability is forced
 * with Application.OverrideReachability, so each test picks the network branch. StartProgram
 * launches a renamed copy of the start executable and returns its whole standard output for string
 * checks.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BootAndLoadingTests : EngineTest
    {
        [Fact]
        public void WithoutDeepLinkTheBootSceneGoesToTheLoadingScene()
        {
            FollowScenes();
            Open(Scenes.Boot);
            Frames(0.1f);
            Assert.Equal(Scenes.Loading, ActiveScene);
            // The boot scene also stops the screen from dimming.
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        }

        [Fact]
        public void LoadingBarTweensToFullAndTheMenuLoadsInPortrait()
        {
            FollowScenes();
            // A local network counts as reachable, so the loading scene goes ahead instead of
            // waiting.
            Application.OverrideReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            Open(Scenes.Loading);
            var bar = Find<Slider>("LoadingBar");
            var text = Find<TextMeshProUGUI>("LoadingText");

            // Worked times: at 0.65 s the bar reads 0.75 (to three decimals) and the text reads
            // 75%. After 0.8 s more it is full at 100%, but the scene has not changed yet. After a
            // further 1.1 s the menu has been entered and the screen turned to portrait.
            Frames(0.65f);
            Assert.Equal(0.75f, bar.value, 3);
            Assert.Equal("75%", text.text);
            Frames(0.8f);
            Assert.Equal(1f, bar.value, 3);
            Assert.Equal("100%", text.text);
            Assert.Equal(Scenes.Loading, ActiveScene);
            Frames(1.1f);
            Assert.Contains(Scenes.Menu, ScenesEntered);
            Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        }

        [Fact]
        public void WithoutNetworkTheLoadingScreenWaitsAndRetriesUntilItIsBack()
        {
            FollowScenes();
            Application.OverrideReachability(NetworkReachability.NotReachable);
            Open(Scenes.Loading);
            // Five seconds offline leave the no-internet message up and the scene unchanged; once
            // the network is reachable again, the message is gone within 3.1 s and the menu is
            // entered within 3 s more.
            Frames(5f);
            Assert.Equal("No internet connection. Please connect...", Find<TextMeshProUGUI>("LoadingText").text);
            Assert.Equal(Scenes.Loading, ActiveScene);

            Application.OverrideReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
            Frames(3.1f);
            Assert.NotEqual("No internet connection. Please connect...", Find<TextMeshProUGUI>("LoadingText").text);
            Frames(3f);
            Assert.Contains(Scenes.Menu, ScenesEntered);
        }

        [Fact]
        public void LodingManagerLoadsItsTargetTheSameWay()
        {
            FollowScenes();
            Application.OverrideReachability(NetworkReachability.NotReachable);
            UnityEngine.SceneManagement.SceneManager.SetFirstScene(Scenes.Loading);
            var root = Scenes.Root("Loading");
            var bar = Wire.Add<Slider>(root, "Bar");
            var text = Wire.Add<TextMeshProUGUI>(root, "Text");
            var manager = root.AddComponent<LodingManager>();
            Wire.Set(manager, "loadingBar", bar);
            Wire.Set(manager, "loadingScreen", root);
            Wire.Set(manager, "loadingText", text);
            Wire.Set(manager, "sceneName", Scenes.Menu);
            Scenes.Wake(root);
            // The hand-wired LodingManager must show the same offline message and, once online,
            // reach the same menu scene as the loading scene's own script.
            Frames(1f);
            Assert.Equal("No internet connection. Please connect...", text.text);

            Application.OverrideReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
            Frames(6f);
            Assert.Contains(Scenes.Menu, ScenesEntered);
        }

        [Fact]
        public void LoadingQuoteChangesToAnotherAfterItsInterval()
        {
            // Being offline keeps the loading scene in place while the quote is watched: it is
            // unchanged at 4.9 s and replaced by 5.1 s.
            Application.OverrideReachability(NetworkReachability.NotReachable);
            Open(Scenes.Loading);
            var quote = Find<TextMeshProUGUI>("Quote");
            string first = quote.text;
            Assert.False(string.IsNullOrEmpty(first));
            Frames(4.9f);
            Assert.Equal(first, quote.text);
            Frames(0.2f);
            Assert.NotEqual(first, quote.text);
        }

        [Fact]
        public void StartedWithADeepLinkInAnyCaseTheProgramGoesToTheViewerScene()
        {
            // The deep link goes through boot straight to the viewer, skipping the loading scene;
            // each scene is found by the "== Scene: name ==" header the program prints.
            string output = StartProgram.Run("WELLALIO3DV://open/Physics?scene=EP_mgh_Calc");
            Assert.Contains("== Scene: BootScene ==", output);
            Assert.Contains("== Scene: MasterSab3DViewer ==", output);
            Assert.DoesNotContain("== Scene: LoadingScene ==", output);
            // The viewer builds the scene key from the link and loads that scene.
            Assert.Contains("UrlDebugText: assetKey: Assets/Scenes/Physics/EP_mgh_Calc.unity", output);
            Assert.Contains("LoadingText: Loading... 100%", output);
            Assert.Contains("== Scene: EP_mgh_Calc ==", output);
            Assert.Contains("Result: E<sub>p</sub> = ?", output);
        }
    }

    /// <summary>Runs the start program's own executable in a child process and returns what it printed.</summary>
    internal static class StartProgram
    {
        public static string Run(params string[] args) => RunWith(new Dictionary<string, string>(), args);

        /// <summary>The same, with these environment variables set for the child.</summary>
        public static string RunWith(Dictionary<string, string> environment, params string[] args)
        {
            // The start executable sits beside the assembly that holds Program.
            string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            // The viewer ends every other process of its own name (never run it under dotnet): the
            // child is the start's executable copied under a name of this test run, whose only
            // namesakes are its own.
            string exe = Path.Combine(dir, "PhysicsAppStart-" + System.Environment.ProcessId);
            // Overwrite is on, so a copy left by an earlier run under the same process id does not
            // stop the test.
            File.Copy(Path.Combine(dir, "PhysicsAppStart"), exe, true);
            var info = new ProcessStartInfo(exe) { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var e in environment) info.Environment[e.Key] = e.Value;
            foreach (var a in args) info.ArgumentList.Add(a);
            string output;
            using (var process = Process.Start(info))
            {
                // The output is read to its end before waiting, so a child that fills the pipe
                // cannot block on a reader that is itself waiting for it to exit.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            File.Delete(exe);
            return output;
        }
    }
}
