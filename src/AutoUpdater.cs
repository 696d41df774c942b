/*
 * Checks a remote JSON manifest at startup and, when it lists a newer version, lets the user
 * download, verify and run an installer, after which the application exits. Start hides the UI,
 * binds the four buttons and runs CheckForUpdate, which fills _manifest and calls ShowUpdatePopup,
 * hiding the Later button when the update is forced. The download button starts DownloadInstaller,
 * which streams the file into a temp folder, checks its size and SHA-256, and hands off to
 * LaunchInstallerAndQuit. Every download failure goes through FailDownload, which clears
 * _isDownloading and shows Retry. A named mutex taken in Awake is held until quit.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// An order of -100 runs this Awake before scripts at the default order 0, so the mutex is claimed
/// early in startup.
/// </summary>
[DefaultExecutionOrder(-100)]
public class AutoUpdater : MonoBehaviour
{
    [Header("Configuration")]
    [SerializeField] private string versionManifestUrl = "https://updates.example/versioncontrol/version.json";
    /// <summary>
    /// Applies only to the manifest request and is rounded up to whole seconds, so 2.5 becomes 3.
    /// </summary>
    [SerializeField] private float networkTimeoutSeconds = 15f;
    [SerializeField] private string mutexName = "WellaLio3DV_SingleInstance";

    [Header("Update Popup")]
    [SerializeField] private GameObject updatePanel;
    [SerializeField] private GameObject updateContent;
    /// <summary>
    /// Unlike the other references, this one is used without null checks, so it must be assigned in
    /// the Inspector.
    /// </summary>
    [SerializeField] private GameObject clickBlocker;
    [SerializeField] private TextMeshProUGUI releaseNotesText;
    [SerializeField] private Button downloadButton;
    [SerializeField] private Button laterButton;

    [Header("Progress Panel")]
    [SerializeField] private GameObject progressPanel;
    [SerializeField] private Slider progressBar;
    [SerializeField] private TextMeshProUGUI progressText;
    [SerializeField] private Button retryButton;
    [SerializeField] private Button closeProgressButton;

    /// <summary>
    /// Set by CheckForUpdate and read by the popup, download, progress and failure code; it stays
    /// null when the version check fails.
    /// </summary>
    private VersionManifest _manifest;
    private string _downloadedInstallerPath;
    /// <summary>
    /// Blocks a second concurrent DownloadInstaller; only FailDownload clears it, because a
    /// successful download ends with the application quitting.
    /// </summary>
    private bool _isDownloading;
    private bool _isQuitting;
    /// <summary>
    /// Static, so every instance shares one handle; it is held from Awake until ReleaseMutex.
    /// </summary>
    private static Mutex _appMutex;

    /// <summary>
    /// Fixed subfolder of the user temp path; DownloadInstaller deletes and recreates it before
    /// each attempt.
    /// </summary>
    private string UpdateFolder => Path.Combine(Path.GetTempPath(), "WellaLio3DVUpdate");

    private void Awake()
    {
        try
        {
            // When the name already exists, created is false; the warning is logged and startup
            // continues as normal.
            _appMutex = new Mutex(true, mutexName, out bool created);
            if (!created)
            {
                Debug.LogWarning("[AutoUpdater] Another instance is already running.");
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning($"[AutoUpdater] Mutex error: {ex.Message}");
        }
    }

    private void Start()
    {
        HideAllUI();
        WireButton(downloadButton, OnDownloadButtonClicked);
        WireButton(laterButton, OnLaterButtonClicked);
        WireButton(retryButton, OnRetryButtonClicked);
        WireButton(closeProgressButton, OnCloseProgressButtonClicked);
        StartCoroutine(CheckForUpdate());
    }

    private static void WireButton(Button b, UnityEngine.Events.UnityAction action)
    {
        if (b == null) return;
        // Clearing first keeps exactly one handler, and it also drops any listeners assigned in
        // the Inspector.
        b.onClick.RemoveAllListeners();
        b.onClick.AddListener(action);
    }

    private void HideAllUI()
    {
        if (updatePanel != null) updatePanel.SetActive(false);
        if (progressPanel != null) progressPanel.SetActive(false);
        if (retryButton != null) retryButton.gameObject.SetActive(false);
        if (closeProgressButton != null) closeProgressButton.gameObject.SetActive(false);
        clickBlocker.SetActive(false);
    }

    private void OnApplicationQuit()
    {
        ReleaseMutex();
    }

    private void ReleaseMutex()
    {
        if (_appMutex == null) return;
        // Each call is wrapped separately, so a failing ReleaseMutex (for example on a thread that
        // does not own it) does not skip Close.
        try { _appMutex.ReleaseMutex(); } catch { }
        try { _appMutex.Close(); } catch { }
        // Nulling the field makes later calls no-ops, so both the quit path and OnApplicationQuit
        // can call this.
        _appMutex = null;
    }

    private IEnumerator CheckForUpdate()
    {
        // The tick value changes on every call, so each request URL is distinct and no cache can
        // return an old manifest.
        string url = versionManifestUrl + "?t=" + DateTime.UtcNow.Ticks;

        using UnityWebRequest request = UnityWebRequest.Get(url);
        request.timeout = Mathf.CeilToInt(networkTimeoutSeconds);

        yield return request.SendWebRequest();

        // A failed or timed-out check only logs, and no popup is shown.
        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.LogWarning($"[AutoUpdater] Version check failed: {request.error}");
            yield break;
        }

        try
        {
            _manifest = JsonUtility.FromJson<VersionManifest>(request.downloadHandler.text);
        }
        catch (Exception ex)
        {
            Debug.LogError($"[AutoUpdater] Manifest parse error: {ex.Message}");
            yield break;
        }

        if (_manifest == null || string.IsNullOrEmpty(_manifest.latestVersion))
        {
            Debug.LogWarning("[AutoUpdater] Invalid manifest.");
            yield break;
        }

        string currentVersion = Application.version;
        Debug.Log($"[AutoUpdater] Current: {currentVersion}, Latest: {_manifest.latestVersion}");

        bool updateAvailable = IsNewerVersion(_manifest.latestVersion, currentVersion);
        // Forced when the manifest says mandatory, or when the current version is below the
        // minimum: with a minimum of 1.3 and a current version of 1.2, the Later button is hidden.
        bool forced = _manifest.mandatory
            || (!string.IsNullOrEmpty(_manifest.minimumSupportedVersion) && IsNewerVersion(_manifest.minimumSupportedVersion, currentVersion));

        if (updateAvailable)
        {
            ShowUpdatePopup(forced);
        }
        else
        {
            Debug.Log("[AutoUpdater] App is up to date.");
        }
    }

    private void ShowUpdatePopup(bool forced)
    {
        if (updatePanel != null) updatePanel.SetActive(true);
        if (updateContent != null) updateContent.SetActive(true);

        if (releaseNotesText != null)
        {
            string header = forced
                ? $"Required Update - Version {_manifest.latestVersion}"
                : $"New Update Available - Version {_manifest.latestVersion}";
            releaseNotesText.text = $"{header}\n\n{_manifest.releaseNotes}";
        }

        if (laterButton != null) laterButton.gameObject.SetActive(!forced);
        if (downloadButton != null) downloadButton.interactable = true;
    }

    private void OnLaterButtonClicked()
    {
        if (updatePanel != null) updatePanel.SetActive(false);
    }

    public void OnDownloadButtonClicked()
    {
        if (_isDownloading) return;

        _isDownloading = true;
        clickBlocker.SetActive(true);
        if (downloadButton != null) downloadButton.interactable = false;

        // Swaps the notes for the progress panel inside the same popup, while the click blocker
        // stops input elsewhere.
        if (updateContent != null) updateContent.SetActive(false);
        if (progressPanel != null) progressPanel.SetActive(true);
        if (retryButton != null) retryButton.gameObject.SetActive(false);
        if (closeProgressButton != null) closeProgressButton.gameObject.SetActive(false);

        if (progressBar != null) progressBar.value = 0f;
        if (progressText != null) progressText.text = "Preparing download...";

        StartCoroutine(DownloadInstaller());
    }

    private void OnRetryButtonClicked()
    {
        if (_isDownloading) return;

        _isDownloading = true;
        if (retryButton != null) retryButton.gameObject.SetActive(false);
        if (closeProgressButton != null) closeProgressButton.gameObject.SetActive(false);
        if (progressBar != null) progressBar.value = 0f;

        StartCoroutine(DownloadInstaller());
    }

    private void OnCloseProgressButtonClicked()
    {
        if (progressPanel != null) progressPanel.SetActive(false);
        clickBlocker.SetActive(false);
    }

    private IEnumerator DownloadInstaller()
    {
        // Retry also enters here, so the URL is checked again on each attempt.
        if (_manifest == null || string.IsNullOrEmpty(_manifest.installerUrl))
        {
            FailDownload("Installer URL missing.");
            yield break;
        }

        try
        {
            // Removing the whole folder clears partial or stale files from earlier attempts.
            if (Directory.Exists(UpdateFolder)) Directory.Delete(UpdateFolder, true);
            Directory.CreateDirectory(UpdateFolder);
        }
        catch (Exception ex)
        {
            FailDownload($"Temp folder error: {ex.Message}");
            yield break;
        }

        string fileName = "WellaLio3DViewerInstaller.exe";
        try
        {
            // Uses the last path segment without the query, so ".../files/Setup_1.4.exe?x=1" gives
            // "Setup_1.4.exe". A URL ending in "/" gives an empty name, and an invalid URI throws;
            // both keep the default name.
            string fromUrl = Path.GetFileName(new Uri(_manifest.installerUrl).LocalPath);
            if (!string.IsNullOrEmpty(fromUrl)) fileName = fromUrl;
        }
        catch { }

        _downloadedInstallerPath = Path.Combine(UpdateFolder, fileName);

        using (UnityWebRequest request = UnityWebRequest.Get(_manifest.installerUrl))
        {
            // The file handler writes straight to disk and deletes the partial file if the request
            // is aborted.
            request.downloadHandler = new DownloadHandlerFile(_downloadedInstallerPath) { removeFileOnAbort = true };
            UnityWebRequestAsyncOperation op = request.SendWebRequest();

            // Polls once per frame so the progress UI updates while the request runs.
            while (!op.isDone)
            {
                UpdateProgressUI(request.downloadProgress, request.downloadedBytes);
                yield return null;
            }

            if (request.result != UnityWebRequest.Result.Success)
            {
                FailDownload($"Download failed: {request.error}");
                yield break;
            }
        }

        if (progressBar) progressBar.value = 1f;
        if (progressText) progressText.text = "Download complete (100%). Verifying...";
        // Realtime waits ignore Time.timeScale, so a paused game still gets through this step.
        yield return new WaitForSecondsRealtime(0.5f);

        if (!File.Exists(_downloadedInstallerPath))
        {
            FailDownload("Downloaded installer not found.");
            yield break;
        }

        if (new FileInfo(_downloadedInstallerPath).Length <= 0)
        {
            FailDownload("Downloaded installer is empty. Please retry.");
            yield break;
        }

        // The result is captured outside the try because C# does not allow yield return inside a
        // try that has a catch.
        bool checksumOk;
        try
        {
            checksumOk = VerifyChecksum(_downloadedInstallerPath, _manifest.sha256);
        }
        catch (Exception ex)
        {
            FailDownload($"Checksum error: {ex.Message}");
            yield break;
        }

        if (!checksumOk)
        {
            FailDownload("File verification failed. The download may be corrupt. Please retry.");
            yield break;
        }

        if (progressText != null) progressText.text = "Installing update...";
        yield return new WaitForSecondsRealtime(0.4f);

        LaunchInstallerAndQuit();
    }

    private void UpdateProgressUI(float progress, ulong downloadedBytes)
    {
        float p = Mathf.Clamp01(progress);
        float mbDone = downloadedBytes / (1024f * 1024f);

        if (_manifest != null && _manifest.fileSizeBytes > 0)
        {
            // The byte ratio is used when the manifest gives a size; the larger of the two values
            // is shown. For a 52428800-byte file with 26214400 bytes received and a reported
            // progress of 0.4, the display reads "25.0 / 50.0 MB (50%)".
            float byteP = Mathf.Clamp01((float)downloadedBytes / _manifest.fileSizeBytes);
            p = Mathf.Max(p, byteP);

            float mbTotal = _manifest.fileSizeBytes / (1024f * 1024f);
            if (progressText) progressText.text = $"Downloading... {mbDone:F1} / {mbTotal:F1} MB ({p * 100f:F0}%)";
        }
        else if (progressText)
        {
            progressText.text = $"Downloading... {mbDone:F1} MB ({p * 100f:F0}%)";
        }

        if (progressBar != null) progressBar.value = p;
    }

    private bool VerifyChecksum(string filePath, string expectedSha256)
    {
        // A missing or blank expected hash always fails, so a manifest without sha256 can never be
        // installed.
        if (string.IsNullOrWhiteSpace(expectedSha256)) return false;

        using (SHA256 sha256 = SHA256.Create())
        using (FileStream stream = File.OpenRead(filePath))
        {
            // BitConverter gives "AB-CD-..."; removing the dashes and lowercasing gives plain hex
            // that can be compared with the trimmed, lowercased expected value.
            string actual = BitConverter.ToString(sha256.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            string expected = expectedSha256.Trim().ToLowerInvariant();

            if (actual == expected) return true;

            Debug.LogError($"[AutoUpdater] SHA256 mismatch. Expected {expected}, got {actual}");
            return false;
        }
    }

    private void LaunchInstallerAndQuit()
    {
        // Stops a second launch if this is reached again during shutdown.
        if (_isQuitting) return;
        _isQuitting = true;

        try
        {
            // The arguments are passed to the installer unchanged; shell execute launches the file
            // through the operating system shell, with the update folder as its working directory.
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = _downloadedInstallerPath,
                Arguments = "/SILENT /SUPPRESSMSGBOXES /NORESTART /CLOSEAPPLICATIONS",
                UseShellExecute = true,
                WorkingDirectory = UpdateFolder
            };
            Process.Start(psi);
            Debug.Log("[AutoUpdater] Installer started. Quitting app now.");
        }
        catch (Exception ex)
        {
            // Cleared so that Retry can reach the launch again after FailDownload.
            _isQuitting = false;
            FailDownload($"Could not start installer: {ex.Message}");
            return;
        }

        // Released before exiting so the installer or a new instance can take the name.
        ReleaseMutex();
        Application.Quit();
        // Application.Quit only requests an exit, and it is ignored in the editor; killing the
        // process ends it at once.
        Process.GetCurrentProcess().Kill();
    }

    private void FailDownload(string message)
    {
        Debug.LogError($"[AutoUpdater] {message}");
        _isDownloading = false;

        if (progressBar != null) progressBar.value = 0f;
        if (progressText != null) progressText.text = message;
        if (retryButton != null) retryButton.gameObject.SetActive(true);

        // Only the mandatory flag hides Close here; the minimum-version check is not applied on
        // this path.
        bool forced = _manifest != null && _manifest.mandatory;
        if (closeProgressButton != null) closeProgressButton.gameObject.SetActive(!forced);
        if (downloadButton != null) downloadButton.interactable = true;
    }

    private static bool IsNewerVersion(string remote, string local)
    {
        try
        {
            // Compares numerically, part by part, so "1.10" is newer than "1.2".
            return ParseVersion(remote) > ParseVersion(local);
        }
        catch
        {
            // When parsing throws, for example on "1.0-beta", any string that differs ignoring
            // case counts as newer.
            return !string.Equals(remote, local, StringComparison.OrdinalIgnoreCase);
        }
    }

    private static Version ParseVersion(string raw)
    {
        // A leading v is stripped and single-part versions are padded, so "v2" becomes "2.0",
        // which Version can parse.
        raw = raw.Trim().TrimStart('v', 'V');
        while (raw.Split('.').Length < 2) raw += ".0";
        return new Version(raw);
    }
}
