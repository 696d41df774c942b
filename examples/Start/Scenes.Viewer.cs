using System;
using System.IO;
using System.Linq;
using Servers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The desktop 3D viewer, which BootRouter opens for a deep link.</summary>
        public const string Viewer = "MasterSab3DViewer";

        private static UpdateServer updateHost;

        [Scene(Viewer)]
        public static void BuildViewer()
        {
            // One persistent root: the viewer keeps it through the scene it loads, updater included.
            var root = Root("3DViewer");
            var viewer = root.AddComponent<AddressableSceneManager3DViewer>();
            LoadingOverlay(viewer);
            viewer.urlDebugText = Wire.Add<TextMeshProUGUI>(root, "UrlDebugText");

            // --update-manifest=<url> names the update host; else one is started on the shipped Updates folder.
            string manifestUrl = Environment.GetCommandLineArgs()
                .Where(a => a.StartsWith("--update-manifest=")).Select(a => a.Substring(18)).FirstOrDefault();
            if (manifestUrl == null)
            {
                updateHost ??= new UpdateServer(Path.Combine(AppContext.BaseDirectory, "Updates"));
                manifestUrl = updateHost.ManifestUrl;
            }
            BuildUpdater(root, manifestUrl).gameObject.AddComponent<UpdateTaker>();
            Wake(root);
        }

        /// <summary>The auto-updater with its popup and progress panel, asking the given manifest.</summary>
        public static AutoUpdater BuildUpdater(GameObject parent, string manifestUrl)
        {
            var canvas = Wire.Child(parent, "UpdateCanvas");
            var updater = canvas.AddComponent<AutoUpdater>();
            Wire.Set(updater, "versionManifestUrl", manifestUrl);
            Wire.Set(updater, "networkTimeoutSeconds", 5f);
            var blocker = Wire.Child(canvas, "ClickBlocker");
            var panel = Wire.Child(canvas, "UpdatePanel");
            var content = Wire.Child(panel, "UpdateContent");
            Wire.Set(updater, "clickBlocker", blocker);
            Wire.Set(updater, "updatePanel", panel);
            Wire.Set(updater, "updateContent", content);
            Wire.Set(updater, "releaseNotesText", Wire.Add<TextMeshProUGUI>(content, "ReleaseNotesText"));
            Wire.Set(updater, "downloadButton", Wire.Add<Button>(content, "DownloadButton"));
            Wire.Set(updater, "laterButton", Wire.Add<Button>(content, "LaterButton"));
            var progress = Wire.Child(panel, "ProgressPanel");
            Wire.Set(updater, "progressPanel", progress);
            Wire.Set(updater, "progressBar", Wire.Add<Slider>(progress, "ProgressBar"));
            Wire.Set(updater, "progressText", Wire.Add<TextMeshProUGUI>(progress, "ProgressText"));
            Wire.Set(updater, "retryButton", Wire.Add<Button>(progress, "RetryButton"));
            Wire.Set(updater, "closeProgressButton", Wire.Add<Button>(progress, "CloseProgressButton"));
            return updater;
        }

        /// <summary>The person at the desktop: reads an offered update for a second, then clicks Download once.</summary>
        private sealed class UpdateTaker : MonoBehaviour
        {
            private float shownFor;

            private void Update()
            {
                var download = transform.Find("UpdatePanel/UpdateContent/DownloadButton")?.GetComponent<Button>();
                if (shownFor < 0f || download == null || !download.gameObject.activeInHierarchy || !download.interactable) return;
                shownFor += Time.unscaledDeltaTime;
                if (shownFor < 1f) return;
                shownFor = -1f;
                Console.WriteLine("  (clicks Download)");
                download.onClick.Invoke();
            }
        }
    }
}
