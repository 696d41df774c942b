/*
 * Loads chapter scenes from Addressables when chapter buttons are clicked, and drives a loading
 * panel throughout. Start initializes Addressables once. Each click then saves the chapter, book
 * and auth token and runs up to maxRetries attempts. Each attempt unloads the scene loaded before,
 * downloads dependencies only when the reported download size is positive, and loads the scene in
 * Single mode. Downloads fill 0–80% of the shared bar and scene loading fills 80–100%, eased
 * toward the real value. The _isLoading flag and the disabled buttons allow one load at a time,
 * and the token cancelled in OnDestroy stops pending work.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.RuntimePlatform;

/// <summary>
/// - nem vár internetre, ha már van elég helyi cache
/// - sikeres betöltés után eltűnik
/// - sikertelen: hibaüzenet + eltűnik
/// - NEM indít indulás közbeni letöltést indokolatlanul
/// </summary>
public class AddressableAndroidSceneManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance in Awake and cleared in OnDestroy only when that instance is the
    /// one being destroyed.
    /// </summary>
    public static AddressableAndroidSceneManager Instance { get; private set; }

    public List<AssetReference> sceneList = new List<AssetReference>();
    public List<Button> buttonList = new List<Button>();
    /// <summary>
    /// Parallel to sceneList: button i loads sceneList[i] and saves chapterIds[i].
    /// </summary>
    public List<int> chapterIds = new List<int>();
    public int bookId = 0;

    public GameObject loadingUI;
    public Image loadingImage;
    public TextMeshProUGUI loadingText;

    [Header("Desktop handoff")]
    [SerializeField] private string wellaLio3DViewerScene = "WellaLio3DViewer";
    private string pdfApiEndpoint = "https://api.bookportal.example/chaptertopics/list/withindex/by/chapterId?chapterId";

    [Header("Behavior")]
    [SerializeField] private bool forceLandscapeOnLoad = true;
    [SerializeField] private bool restorePortraitOnFailure = true;
    [SerializeField] private int maxRetries = 3;
    [SerializeField] private float internetWaitTimeoutSeconds = 20f;
    [SerializeField] private float successMessageDelaySeconds = 0.35f;
    [SerializeField] private float failureMessageDelaySeconds = 1.25f;

    [Header("UI Smoothing")]
    [SerializeField] private float progressMoveSpeed = 0.9f;
    [SerializeField] private float uiRefreshInterval = 0.12f;

    private string _savedAuthToken = string.Empty;
    /// <summary>
    /// Handle of the last scene this manager loaded. It stays default, and so invalid, until a load
    /// succeeds and again after that scene is unloaded, which is how UnloadCurrentSceneIfAnyAsync
    /// knows whether to unload.
    /// </summary>
    private AsyncOperationHandle<SceneInstance> _currentSceneHandle;

    private const float INTERNET_TIMEOUT = 20f;
    private const float SCENE_TIMEOUT = 60f;

    /// <summary>
    /// Kept so OnDestroy can release the initialization operation.
    /// </summary>
    private AsyncOperationHandle _initializeHandle = default;

    /// <summary>
    /// Created in Awake and cancelled in OnDestroy; every async step receives its token.
    /// </summary>
    private CancellationTokenSource _destroyCts;
    /// <summary>
    /// True from the start of a load until its finally block runs; both the click listeners and
    /// LoadChapterAsync check it.
    /// </summary>
    private bool _isLoading = false;
    private bool _initialized = false;
    /// <summary>
    /// The fraction shown in the bar, carried across the download and scene phases so the fill does
    /// not jump back between them.
    /// </summary>
    private float _visualProgress = 0f;
    private float _lastUiRefreshTime = 0f;

    private void Awake()
    {
        // A second copy destroys itself and returns before creating a token source, so its
        // OnDestroy finds _destroyCts null and leaves Instance alone.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        // Persisting matters because scenes loaded in Single mode would otherwise destroy this
        // object mid-load.
        DontDestroyOnLoad(gameObject);

        _destroyCts = new CancellationTokenSource();
    }

    private void Start()
    {
        _savedAuthToken = PlayerPrefs.GetString("SavedAuthToken", string.Empty);
        // Fire-and-forget; InitializeAsync catches its own exceptions.
        _ = InitializeAsync(_destroyCts.Token);
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }

        if (_destroyCts != null)
        {
            // Cancelling makes pending awaits on this token throw OperationCanceledException,
            // which the load methods catch without touching the UI.
            _destroyCts.Cancel();
            _destroyCts.Dispose();
            _destroyCts = null;
        }

        if (_initializeHandle.IsValid())
        {
            Addressables.Release(_initializeHandle);
        }
    }

    public void InitializeChapterButtons(List<Button> chapterCardList)
    {
        if (chapterCardList == null)
        {
            Debug.LogError("Chapter button list is null.");
            return;
        }

        // Extra scenes or IDs beyond the button count are allowed. Fewer are rejected, since every
        // button indexes both lists.
        if (chapterCardList.Count > sceneList.Count || chapterCardList.Count > chapterIds.Count)
        {
            Debug.LogError("Mismatch between buttons, scenes and chapter IDs.");
            return;
        }

        // Copied so later changes to the caller's list do not change which buttons
        // SetButtonsInteractable toggles.
        buttonList = new List<Button>(chapterCardList);

        for (int i = 0; i < buttonList.Count; i++)
        {
            // Copied per iteration so each lambda keeps its own index and chapter ID instead of
            // sharing the loop variable.
            int index = i;
            int chapterId = chapterIds[i];

            // A null entry is skipped but keeps its position, so later buttons still map to the
            // same index.
            if (buttonList[i] == null)
                continue;

            // Clearing first keeps repeated calls from stacking several load handlers on one
            // button.
            buttonList[i].onClick.RemoveAllListeners();
            buttonList[i].onClick.AddListener(() =>
            {
                if (_isLoading)
                    return;

                OnChapterClicked(index, chapterId);
            });
        }
    }

    private void OnChapterClicked(int index, int chapterId)
    {
        _ = LoadChapterAsync(index, chapterId, _destroyCts.Token);
    }

    private async Task InitializeAsync(CancellationToken token)
    {
        if (_initialized)
            return;

        // Not auto-released, so its status can be read after the await; OnDestroy releases it.
        var initializeHandle = Addressables.InitializeAsync(false);
        _initializeHandle = initializeHandle;

        try
        {
            ShowLoadingUI("Initializing...", 0f);
            await initializeHandle.Task;

            // On cancellation the panel is left as is and _initialized stays false.
            if (token.IsCancellationRequested)
                return;

            if (initializeHandle.IsValid())
            {
                if (initializeHandle.Status != AsyncOperationStatus.Succeeded)
                {
                    throw new Exception("Addressables initialization failed.");
                }
                _initialized = true;
                HideLoadingUI();
                return;
            }

            _initialized = true;
            HideLoadingUI();
        }
        catch (OperationCanceledException)
        {
            // szándékos / destroy közbeni lemondás
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            // The panel stays visible with this message. _initialized stays false, so clicks only
            // reach the "Please wait..." branch of LoadChapterAsync.
            UpdateLoadingMessage("Initialization failed. Please restart.");
        }
    }

    private async Task LoadChapterAsync(int index, int chapterId, CancellationToken token)
    {
        if (_isLoading)
            return;

        // The panel shown here is hidden when InitializeAsync succeeds.
        if (!_initialized)
        {
            // Ha valamiért még nincs kész, ne hangozzon el hibásan.
            ShowLoadingUI("Please wait...", 0f);
            return;
        }

        // These checks run before _isLoading is set, so a rejected click leaves the buttons
        // enabled.
        if (index < 0 || index >= sceneList.Count)
        {
            Debug.LogError($"Invalid scene index: {index}");
            return;
        }

        var selectedScene = sceneList[index];

        if (selectedScene == null || !selectedScene.RuntimeKeyIsValid())
        {
            Debug.LogError("Invalid Scene Reference.");
            return;
        }

        _isLoading = true;
        SetButtonsInteractable(false);
        ResetProgressVisual();

        try
        {
            // Read again here so that a token saved after Start is the one passed on.
            _savedAuthToken = PlayerPrefs.GetString("SavedAuthToken", string.Empty);
            // Saved before loading so the loaded scene can read the chapter, book and token.
            StoreUserPreferences(chapterId, _savedAuthToken, bookId);

            if (forceLandscapeOnLoad)
                Screen.orientation = ScreenOrientation.LandscapeLeft;

            await LoadSceneWithRetryAsync(selectedScene, maxRetries, token);
            await CompleteAndExitAsync(token);
        }
        catch (OperationCanceledException)
        {
            // app megy ki vagy objektum megsemmisül -> nincs további UI szemét
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            // The panel shows the exception message from the last attempt before hiding.
            await FailAndExitAsync(e.Message, token);
        }
        finally
        {
            // Runs after success, failure or cancellation, and re-enables whichever buttons still
            // exist.
            _isLoading = false;
            SetButtonsInteractable(true);
        }
    }

    private async Task LoadSceneWithRetryAsync(AssetReference sceneReference, int retries, CancellationToken token)
    {
        Exception lastException = null;

        // With retries = 3 the panel reads "Preparing...", then "Retrying... (2/3)" and
        // "Retrying... (3/3)". If retries is 0 or less, the loop is skipped and the generic
        // exception is thrown.
        for (int attempt = 1; attempt <= retries; attempt++)
        {
            token.ThrowIfCancellationRequested();

            try
            {
                ShowLoadingUI(
                    attempt == 1
                        ? "Preparing..."
                        : $"Retrying... ({attempt}/{retries})",
                    _visualProgress
                );

                await UnloadCurrentSceneIfAnyAsync(token);
                await DownloadDependenciesIfNeededAsync(sceneReference, token);
                await LoadSceneAsync(sceneReference, token);
                return;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown at once rather than counted as a failed attempt.
                throw;
            }
            catch (Exception e)
            {
                lastException = e;

                Debug.LogWarning(
                    $"Load attempt {attempt}/{retries} failed: {e.Message}");

                // The 0.8 s pause runs only between attempts, not after the last one.
                if (attempt < retries)
                {
                    UpdateLoadingMessage($"Retry {attempt}/{retries} failed...");
                    await SafeDelaySeconds(0.8f, token);
                }
            }
        }

        throw lastException ?? new Exception("Scene load failed.");
    }

    private async Task UnloadCurrentSceneIfAnyAsync(CancellationToken token)
    {
        if (!_currentSceneHandle.IsValid())
            return;

        try
        {
            await Addressables.UnloadSceneAsync(_currentSceneHandle).Task;
            // Resetting to default makes IsValid false, so a later attempt does not unload the
            // same scene twice.
            _currentSceneHandle = default;

            AsyncOperation unloadOp = Resources.UnloadUnusedAssets();
            // Polled once per yield because Resources.UnloadUnusedAssets returns a Unity
            // AsyncOperation rather than a Task.
            while (!unloadOp.isDone)
            {
                await Task.Yield();
            }

            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();

            await Task.Delay(100, token);
        }
        catch (Exception e)
        {
            // Unload errors are only logged so the attempt can continue. This also absorbs a
            // cancelled delay, leaving the next token check in the caller to stop the load.
            Debug.LogWarning($"Unloading error: {e.Message}");
        }
    }

    private async Task DownloadDependenciesIfNeededAsync(
        AssetReference sceneReference,
        CancellationToken token)
    {
        AsyncOperationHandle<long> sizeHandle = default;
        AsyncOperationHandle downloadHandle = default;

        try
        {
            sizeHandle = Addressables.GetDownloadSizeAsync(sceneReference);
            await sizeHandle.Task;

            token.ThrowIfCancellationRequested();

            if (sizeHandle.Status != AsyncOperationStatus.Succeeded)
                throw new Exception("Could not check download size.");

            // A size of zero means every bundle is already cached, so there is no internet wait or
            // download and the bar jumps to 20%.
            if (sizeHandle.Result <= 0)
            {
                UpdateVisualProgress(0.2f, "Preparing local assets...");
                return;
            }

            await WaitForInternetAsync(token);

            float downloadStartTime = Time.unscaledTime;
            // Not auto-released, so Status can still be read after the loop; the finally block
            // releases both handles on every path.
            downloadHandle = Addressables.DownloadDependenciesAsync(sceneReference, autoReleaseHandle: false);

            while (!downloadHandle.IsDone)
            {
                token.ThrowIfCancellationRequested();

                var status = downloadHandle.GetDownloadStatus();
                // The download fills at most 80% of the bar: Percent 0.5 gives 0.4.
                float realProgress = Mathf.Clamp01(status.Percent * 0.8f);

                UpdateSmoothProgress(realProgress);

                // The text refresh is throttled, while the bar eases every frame.
                if (ShouldRefreshUi())
                {
                    UpdateDownloadStats(status, downloadStartTime, _visualProgress);
                }

                await NextFrame(token);
            }

            if (downloadHandle.Status != AsyncOperationStatus.Succeeded)
                throw new Exception("Dependency download failed.");
        }
        finally
        {
            if (sizeHandle.IsValid())
                Addressables.Release(sizeHandle);

            if (downloadHandle.IsValid())
                Addressables.Release(downloadHandle);
        }
    }

    private async Task WaitForInternetAsync(CancellationToken token)
    {
        float startTime = Time.unscaledTime;

        // Returns at once when reachable. Otherwise it rechecks every second until
        // internetWaitTimeoutSeconds of unscaled time pass (20 s by default), then throws, which
        // counts as a failed attempt.
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            token.ThrowIfCancellationRequested();

            if (Time.unscaledTime - startTime > internetWaitTimeoutSeconds)
                throw new Exception("No internet connection.");

            UpdateLoadingMessage("Waiting for internet...");
            await SafeDelaySeconds(1f, token);
        }
    }

    private async Task LoadSceneAsync(AssetReference sceneReference, CancellationToken token)
    {
        // After a cached skip (20%) or an eased download still short of 80%, the bar jumps to 80%
        // before scene progress starts.
        _visualProgress = Mathf.Max(_visualProgress, 0.8f);
        ShowLoadingUI("Loading scene...", _visualProgress);

        // Single mode replaces the open scenes; this object survives through DontDestroyOnLoad.
        var sceneHandle = Addressables.LoadSceneAsync(sceneReference, LoadSceneMode.Single);

        try
        {
            while (!sceneHandle.IsDone)
            {
                token.ThrowIfCancellationRequested();

                if (sceneHandle.IsValid())
                {
                    // Scene progress fills the last 20%: PercentComplete 0.5 gives 0.8 + 0.1 =
                    // 0.9.
                    float realSceneProgress = 0.8f + Mathf.Clamp01(sceneHandle.PercentComplete) * 0.2f;
                    UpdateSmoothProgress(realSceneProgress);

                    if (ShouldRefreshUi())
                    {
                        UpdateProgress(_visualProgress, "Loading scene...");
                    }
                }

                await Task.Yield();
            }

            if (!sceneHandle.IsValid() || sceneHandle.Status != AsyncOperationStatus.Succeeded)
            {
                throw new Exception("Scene load failed or handle became invalid.");
            }

            // Stored so the unload step of the next load can release this scene.
            _currentSceneHandle = sceneHandle;
            _visualProgress = 1f;
            UpdateProgress(_visualProgress, "Scene ready");
        }
        catch
        {
            // On any failure, including cancellation, the handle is released before rethrowing, so
            // _currentSceneHandle only ever holds a successful load.
            if (sceneHandle.IsValid())
                Addressables.Release(sceneHandle);
            throw;
        }
    }

    private void ResetProgressVisual()
    {
        _visualProgress = 0f;
        // Set far in the past so the first ShouldRefreshUi call after a reset returns true.
        _lastUiRefreshTime = -999f;
    }

    private bool ShouldRefreshUi()
    {
        // Records the time only when it returns true. With the 0.12 s default, the text updates at
        // most about eight times a second.
        if (Time.unscaledTime - _lastUiRefreshTime < uiRefreshInterval)
            return false;

        _lastUiRefreshTime = Time.unscaledTime;
        return true;
    }

    private void UpdateSmoothProgress(float targetProgress)
    {
        // Moves at most progressMoveSpeed per second toward the target without overshooting. At
        // 0.9 and 60 fps that is 0.015 per frame, so going from 0 to 0.8 takes about 0.9 s.
        _visualProgress = Mathf.MoveTowards(
            _visualProgress,
            targetProgress,
            progressMoveSpeed * Time.unscaledDeltaTime
        );
    }

    private void UpdateVisualProgress(float targetProgress, string message)
    {
        _visualProgress = Mathf.Clamp01(targetProgress);
        UpdateProgress(_visualProgress, message);
    }

    private void ShowLoadingUI(string message, float progress)
    {
        // Unlike UpdateProgress and UpdateLoadingMessage, this also activates the panel.
        if (loadingUI != null && !loadingUI.activeSelf)
            loadingUI.SetActive(true);

        if (loadingImage != null)
            loadingImage.fillAmount = Mathf.Clamp01(progress);

        if (loadingText != null)
            loadingText.text = message;
    }

    private void HideLoadingUI()
    {
        if (loadingUI != null)
            loadingUI.SetActive(false);
    }

    private void UpdateProgress(float progress, string prefix)
    {
        if (loadingImage != null)
            loadingImage.fillAmount = Mathf.Clamp01(progress);

        if (loadingText != null)
            loadingText.text = $"{prefix} {Mathf.Clamp01(progress) * 100f:F0}%";
    }

    private void UpdateLoadingMessage(string message)
    {
        if (loadingText != null)
            loadingText.text = message;
    }

    private void UpdateDownloadStats(DownloadStatus status, float startTime, float visualProgress)
    {
        if (loadingImage != null)
            loadingImage.fillAmount = Mathf.Clamp01(visualProgress);

        if (loadingText == null)
            return;

        float downloadedMB = status.DownloadedBytes / (1024f * 1024f);
        float totalMB = status.TotalBytes / (1024f * 1024f);

        // At least 0.01 s, so the speed division never divides by zero.
        float elapsed = Mathf.Max(0.01f, Time.unscaledTime - startTime);
        float speedMB = downloadedMB / elapsed;
        float remainingMB = Mathf.Max(0f, totalMB - downloadedMB);
        // Example: 30 of 50 MB in 10 s is 3 MB/s, which leaves 20 MB, about 6.7 s, shown as
        // "00:06". Speeds at or below 0.01 MB/s show "00:00".
        float secondsLeft = speedMB > 0.01f ? (remainingMB / speedMB) : 0f;

        // Below 1 MB/s the speed is shown in KB/s, so 0.5 MB/s shows as "512.0 KB/s".
        string speedText = speedMB >= 1f
            ? $"{speedMB:F1} MB/s"
            : $"{speedMB * 1024f:F1} KB/s";

        // Whole seconds shown as mm:ss, so 125 s shows "02:05".
        string timeText = secondsLeft > 0f
            ? $"{(int)secondsLeft / 60:D2}:{(int)secondsLeft % 60:D2}"
            : "00:00";

        loadingText.text =
            $"Downloading: {downloadedMB:F2} / {totalMB:F2} MB\n" +
            $"Speed: {speedText}   Left: {timeText}\n" +
            $"Progress: {Mathf.Clamp01(visualProgress) * 100f:F0}%";
    }

    private async Task CompleteAndExitAsync(CancellationToken token)
    {
        // Holds the 100% message for successMessageDelaySeconds before hiding the panel.
        UpdateProgress(1f, "Loading complete");
        await SafeDelaySeconds(successMessageDelaySeconds, token);
        HideLoadingUI();
    }

    private async Task FailAndExitAsync(string message, CancellationToken token)
    {
        Debug.LogError(message);
        UpdateLoadingMessage(message);

        // When enabled, this undoes the landscape switch made before loading.
        if (restorePortraitOnFailure)
            Screen.orientation = ScreenOrientation.Portrait;

        await SafeDelaySeconds(failureMessageDelaySeconds, token);
        HideLoadingUI();
    }

    private void SetButtonsInteractable(bool interactable)
    {
        if (buttonList == null)
            return;

        for (int i = 0; i < buttonList.Count; i++)
        {
            // Unity's null check also skips buttons destroyed by a scene change.
            if (buttonList[i] != null)
                buttonList[i].interactable = interactable;
        }
    }

    // Biztos hogy ne crashölje ha par ok miat problema van a tarolasal
    private void StoreUserPreferences(int chapterId, string authToken, int selectedBookId)
    {
        // The four values are saved in order, so a throw leaves the later ones unsaved.
        try
        {
            UserPreferences.SaveApiEndPoint(pdfApiEndpoint);
            UserPreferences.SaveAuthToken(authToken);
            UserPreferences.SaveChapterId(chapterId);
            UserPreferences.SaveBookId(selectedBookId);
        }
        catch (Exception e)
        {
            Debug.LogError($"Preference Save Error: {e.Message}");
        }
    }

    private static async Task NextFrame(CancellationToken token)
    {
        // In Unity the continuation is posted back to the main thread, usually on a later frame,
        // and cancellation is checked after it resumes.
        await Task.Yield();
        token.ThrowIfCancellationRequested();
    }

    private static async Task SafeDelaySeconds(float seconds, CancellationToken token)
    {
        // Whole milliseconds, at least 1: 0.35 s becomes 350 ms, and 0 or a negative value becomes
        // 1 ms. Cancellation throws TaskCanceledException, which is an OperationCanceledException.
        await Task.Delay(Mathf.Max(1, Mathf.RoundToInt(seconds * 1000f)), token);
    }
}
