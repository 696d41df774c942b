/*
 * Checks the desktop viewer's hand-off of a launch request and its auto-updater against a local
 * update server. The constructor starts the server on a temporary folder and writes a 1.5 MiB
 * installer there. Manifest then writes the version.json each test wants, and OpenUpdater builds
 * an updater against its URL. Most tests wait for the update panel and read its texts and buttons.
 * The last two run the start program with a stub file opener on the path and read both its output
 * and the file that stub writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Servers;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The desktop 3D viewer, its hand-off and its auto-updater. The viewer and the updater's
    /// installer start end processes, so they run only in the start program's own process.
    /// </summary>
    public class DesktopViewerTests : EngineTest, IDisposable
    {
        /// <summary>
        /// Temporary folder served by the update server; both the installer and the manifest are
        /// written into it.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("updates").FullName;
        private readonly UpdateServer host;
        /// <summary>
        /// 1536 × 1024 = 1,572,864 bytes, which the progress text rounds to 1.5 MB; each byte is
        /// its index cut to 8 bits.
        /// </summary>
        private readonly byte[] installer = Enumerable.Range(0, 1536 * 1024).Select(i => (byte)i).ToArray();

        public DesktopViewerTests()
        {
            host = new UpdateServer(folder);
            File.WriteAllBytes(Path.Combine(folder, "setup.exe"), installer);
        }

        /// <summary>
        /// Stops the update server before the base class cleanup runs.
        /// </summary>
        public new void Dispose()
        {
            host.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Writes the manifest the server hands out. An omitted minimum or checksum is written as
        /// an empty string, the installer URL points at setup.exe on the same server, and the size
        /// is the real installer's length.
        /// </summary>
        private void Manifest(string latest, bool mandatory = false, string minimum = "", string sha256 = "")
        {
            var manifest = new VersionManifest
            {
                latestVersion = latest,
                minimumSupportedVersion = minimum,
                mandatory = mandatory,
                releaseNotes = "Faster models.",
                installerUrl = host.Url + "setup.exe",
                sha256 = sha256,
                fileSizeBytes = installer.Length
            };
            File.WriteAllText(Path.Combine(folder, "version.json"), JsonUtility.ToJson(manifest));
        }

        /// <summary>
        /// Builds and wakes an updater under a fresh root that checks the given manifest URL, then
        /// runs frames so the check can begin.
        /// </summary>
        private static void OpenUpdater(string manifestUrl)
        {
            var root = Scenes.Root("UpdaterRoot");
            Scenes.BuildUpdater(root, manifestUrl);
            Scenes.Wake(root);
            Frames(0.02f);
        }

        private static GameObject Panel => Find<Transform>("UpdatePanel").gameObject;

        /// <summary>
        /// Runs frames until the condition holds and reports whether it did so within the bound
        /// passed in.
        /// </summary>
        private static bool Waited(Func<bool> condition) => FrameLoop.RunUntil(condition, 5f, 1f / 30f, true);

        [Fact]
        public void ADesktopMenuRequestIsHandedOverOnce()
        {
            // The request is stored once, and the first consume returns every field as it was
            // given.
            ViewerLaunchRequest.SetFromDesktopMenu(new AssetReference("Assets/Scenes/Physics/Chapter2.unity"), "http://127.0.0.1:9/topics", "token-7", 102, 24);
            Assert.True(ViewerLaunchRequest.TryConsumeDesktopMenuRequest(out string scene, out string api, out string token, out int chapter, out int book));
            Assert.Equal(("Assets/Scenes/Physics/Chapter2.unity", "http://127.0.0.1:9/topics", "token-7", 102, 24), (scene, api, token, chapter, book));
            // A second consume finds nothing and leaves the scene string empty.
            Assert.False(ViewerLaunchRequest.TryConsumeDesktopMenuRequest(out scene, out _, out _, out _, out _));
            Assert.Equal("", scene);
        }

        [Fact]
        public void TheSameVersionShowsNoPopup()
        {
            // A latest version of 1.0.0 counts as up to date, so the panel stays hidden.
            Manifest("1.0.0");
            OpenUpdater(host.ManifestUrl);
            Assert.True(Waited(() => Logged("App is up to date.")));
            Assert.False(Panel.activeSelf);
        }

        [Fact]
        public void AnUnreachableUpdateHostShowsNoPopup()
        {
            // Nothing listens on a free port, so the check fails and the updater only logs it.
            OpenUpdater("http://127.0.0.1:" + LoopbackServer.FreePort() + "/version.json");
            Assert.True(Waited(() => Logged("[AutoUpdater] Version check failed")));
            Assert.False(Panel.activeSelf);
        }

        [Fact]
        public void ANewerVersionOffersTheUpdateWithItsNotesAndLater()
        {
            Manifest("1.2.0");
            OpenUpdater(host.ManifestUrl);
            Assert.True(Waited(() => Panel.activeSelf));
            // The notes text joins the heading and the manifest's release notes with a blank line.
            Assert.Equal("New Update Available - Version 1.2.0\n\nFaster models.", Find<TextMeshProUGUI>("ReleaseNotesText").text);
            var later = Find<Button>("LaterButton");
            Assert.True(later.gameObject.activeSelf);
            later.onClick.Invoke();
            Assert.False(Panel.activeSelf);
        }

        [Fact]
        public void AMandatoryUpdateIsRequiredWithoutLater()
        {
            Manifest("1.2.0", mandatory: true);
            OpenUpdater(host.ManifestUrl);
            Assert.True(Waited(() => Panel.activeSelf));
            Assert.StartsWith("Required Update - Version 1.2.0", Find<TextMeshProUGUI>("ReleaseNotesText").text);
            Assert.False(Find<Button>("LaterButton").gameObject.activeSelf);
        }

        [Fact]
        public void ACurrentVersionBelowTheMinimumIsRequiredToo()
        {
            // The update is not marked mandatory, but a minimum of 1.1 above the running version
            // still makes it required.
            Manifest("1.2.0", minimum: "1.1");
            OpenUpdater(host.ManifestUrl);
            Assert.True(Waited(() => Panel.activeSelf));
            Assert.StartsWith("Required Update - Version 1.2.0", Find<TextMeshProUGUI>("ReleaseNotesText").text);
        }

        [Fact]
        public void AnInstallerThatFailsItsChecksumIsRefusedWithRetry()
        {
            // Sixty-four zeros cannot match the installer's hash, so the whole file downloads and
            // then fails verification.
            Manifest("1.2.0", sha256: new string('0', 64));
            OpenUpdater(host.ManifestUrl);
            Assert.True(Waited(() => Panel.activeSelf));
            Find<Button>("DownloadButton").onClick.Invoke();
            var text = Find<TextMeshProUGUI>("ProgressText");
            var seen = new List<string>();
            // Each frame's progress text is recorded until Retry appears, so the in-flight
            // download line can be matched afterwards.
            Assert.True(Waited(() => { seen.Add(text.text); return Find<Button>("RetryButton").gameObject.activeSelf; }));
            Assert.Contains(seen, t => Regex.IsMatch(t, @"^Downloading\.\.\. \d\.\d / 1\.5 MB \(\d+%\)$"));
            Assert.Equal("File verification failed. The download may be corrupt. Please retry.", text.text);
            // The rejected file is left at full size in the update folder under the temp path.
            Assert.Equal(installer.Length, new FileInfo(Path.Combine(Path.GetTempPath(), "WellaLio3DVUpdate", "setup.exe")).Length);
        }

        [Fact]
        public void ClosingAFailedDownloadGivesTheUiBack()
        {
            // The checksum is right but the installer is deleted, so the download itself fails.
            Manifest("1.2.0", sha256: Convert.ToHexString(SHA256.HashData(installer)));
            File.Delete(Path.Combine(folder, "setup.exe"));
            OpenUpdater(host.ManifestUrl);
            Assert.True(Waited(() => Panel.activeSelf));
            Find<Button>("DownloadButton").onClick.Invoke();
            var close = Find<Button>("CloseProgressButton");
            Assert.True(Waited(() => close.gameObject.activeSelf));
            Assert.StartsWith("Download failed:", Find<TextMeshProUGUI>("ProgressText").text);
            close.onClick.Invoke();
            // Closing the error hides the blocker that covered the rest of the UI during the
            // download.
            Assert.False(Find<Transform>("ClickBlocker").gameObject.activeSelf);
        }

        /// <summary>Runs the viewer with an update host; the desktop's file opener, which starts the
        /// downloaded installer, notes what it opened in the folder it gives back.</summary>
        private string RunViewer(out string opener)
        {
            // The stub stands in for xdg-open on the PATH and writes its first argument to
            // opened.txt beside itself. Setting TMPDIR to the same folder sends the download there
            // too, because .NET's temp path follows TMPDIR on Unix.
            opener = Directory.CreateTempSubdirectory("opener").FullName;
            File.WriteAllText(Path.Combine(opener, "xdg-open"), "#!/bin/sh\necho \"$1\" > \"$(dirname \"$0\")/opened.txt\"\n");
            File.SetUnixFileMode(Path.Combine(opener, "xdg-open"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            var environment = new Dictionary<string, string>
            {
                ["PATH"] = opener + ":" + Environment.GetEnvironmentVariable("PATH"),
                ["TMPDIR"] = opener
            };
            // Passes a launch link and a flag that points the updater at the local manifest; the
            // returned text is the run's log.
            return StartProgram.RunWith(environment, "wellalio3dv://open/Physics?scene=Demo", "--update-manifest=" + host.ManifestUrl);
        }

        [Fact]
        public void AVerifiedInstallerIsStartedAndTheViewerQuits()
        {
            // With a matching hash, the installer is opened from the temp update folder and the
            // viewer quits without stopping early.
            Manifest("1.2.0", mandatory: true, sha256: Convert.ToHexString(SHA256.HashData(installer)));
            string output = RunViewer(out string opener);
            Assert.Contains("ReleaseNotesText: Required Update - Version 1.2.0", output);
            Assert.Contains("(clicks Download)", output);
            Assert.Contains("Application.Quit", output);
            Assert.DoesNotContain("== Stopped at", output);
            Assert.Equal(Path.Combine(opener, "WellaLio3DVUpdate", "setup.exe"), File.ReadAllText(Path.Combine(opener, "opened.txt")).Trim());
        }

        [Fact]
        public void AnInstallerWithoutAChecksumIsNotStarted()
        {
            // An empty checksum counts as a failed verification, so nothing is opened and the
            // viewer keeps running.
            Manifest("1.2.0", mandatory: true);
            string output = RunViewer(out string opener);
            Assert.Contains("(clicks Download)", output);
            Assert.Contains("ProgressText: File verification failed. The download may be corrupt. Please retry.", output);
            Assert.DoesNotContain("Application.Quit", output);
            Assert.False(File.Exists(Path.Combine(opener, "opened.txt")));
        }
    }
}
