/*
 * Checks the scene loader and the timed activation gate. The loader test builds the loading scene
 * by hand as it loads, wiring the manager's private fields, then watches the app pass through it
 * to the target. The gate tests put ActivateAfterDateTimeAP on a new root with a child to show,
 * point it at a local time server or an unused port, and wait in real time for its check.
 */
using System;
using Servers;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LoadingAndActivationTests : EngineTest
    {
        private const string Target = "ChapterScene";

        [Fact]
        public void SceneLodingManagerGoesThroughTheLoadingSceneWithItsBarToTheTarget()
        {
            GameObject ui = null;
            Slider bar = null;
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                // Only the loading scene is wired here; other scenes load bare.
                if (scene.name != Scenes.Loading) return;
                var root = Scenes.Root("Loader");
                ui = Wire.Child(root, "LoadingUI");
                bar = Wire.Add<Slider>(ui, "ProgressBar");
                var loader = root.AddComponent<SceneLodingManager>();
                Wire.Set(loader, "loadingUI", ui);
                Wire.Set(loader, "progressBar", bar);
                Scenes.Wake(root);
            };
            SceneManager.SetFirstScene(Scenes.Menu);
            SceneLodingManager.LoadScene(Target);
            Frames(0.1f);
            // After 0.1 s the loading scene is active, its UI shown and the bar already full.
            Assert.Equal(Scenes.Loading, ActiveScene);
            Assert.True(ui.activeSelf);
            Assert.Equal(1f, bar.value);
            Frames(0.6f);
            // 0.6 s more reaches the target.
            Assert.Equal(Target, ActiveScene);
            Frames(0.5f);
        }

        private static GameObject Gate(string target, params string[] urls)
        {
            var root = Scenes.Root("Gate");
            var shown = Wire.Child(root, "NewChapter");
            var gate = root.AddComponent<ActivateAfterDateTimeAP>();
            // Fields are set before Wake so the component's Awake reads them; the returned child
            // is what the gate shows.
            gate.objectToActivate = shown;
            gate.targetDateTime = target;
            gate.internetTimeUrls = urls;
            Scenes.Wake(root);
            return shown;
        }

        [Fact]
        public void APassedDateShowsTheObjectAtTheFirstCheck()
        {
            using var server = new TimeServer();
            var shown = Gate("2026-03-01 12:00:00", server.Url);
            Assert.False(shown.activeSelf);
            // A past target shows the child on the first answer.
            Assert.True(Until(() => shown.activeSelf, 20f));
            // One request is enough; the gate does not ask again.
            Assert.Equal(1, server.Requests);
        }

        [Fact]
        public void AComingDateKeepsTheObjectHidden()
        {
            using var server = new TimeServer();
            // The target is a day ahead in UTC.
            var shown = Gate(DateTime.UtcNow.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), server.Url);
            Assert.True(Until(() => server.Requests == 1, 20f));
            Frames(6f);
            // After the first answer and six more seconds the child is still hidden.
            Assert.False(shown.activeSelf);
        }

        [Fact]
        public void AnUnreachableTimeServerFallsToTheNextOne()
        {
            using var server = new TimeServer();
            // The first address is a free loopback port with nothing listening, so its request
            // fails and the gate asks the next server.
            var shown = Gate("2026-03-01 12:00:00", "http://127.0.0.1:" + LoopbackServer.FreePort() + "/", server.Url);
            Assert.True(Until(() => shown.activeSelf, 20f));
            Assert.Equal(1, server.Requests);
        }

        [Fact]
        public void ABadlyFormattedDateThrowsInAwake()
        {
            // A day-first date does not match the expected format and no server is given; Awake
            // throws and the exception text reaches the log.
            var shown = Gate("01/03/2026 12:00");
            Assert.True(Logged("Invalid targetDateTime. Use format yyyy-MM-dd HH:mm:ss"));
            // The child stays hidden after the failed Awake.
            Assert.False(shown.activeSelf);
        }
    }
}
