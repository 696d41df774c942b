/*
 * Waits for a CanvasWebViewPrefab's web view to initialize, then keeps public fields in step with
 * its initial URL, current URL and title. On each URL change it compares the normalized current
 * URL with the initial one and loads the initial URL again when they differ. Start is the only
 * place that subscribes the event handlers. isInitialized gates the checking, reloading and
 * current-URL methods, so calls made before Start finishes return early or give empty or false
 * results.
 */
using UnityEngine;
using Vuplex.WebView;

/// <summary>
/// Attach this to the same GameObject as CanvasWebViewPrefab.
/// 
/// Purpose:
/// - Tracks the Vuplex WebView current URL
/// - Tracks the prefab InitialUrl
/// - Reloads InitialUrl when current URL no longer matches it
/// 
/// Does NOT modify Vuplex source code.
/// 
/// Important:
/// Disable Vuplex "Associate Url With History" on the CanvasWebViewPrefab,
/// otherwise back/forward navigation may push URLs into Web.History.
/// </summary>
public class VuplexCurrentUrlTracker : MonoBehaviour
{
    [Header("Vuplex Reference")]
    public CanvasWebViewPrefab webViewPrefab;

    [Header("Runtime Debug")]
    public string initialUrl = "";
    public string currentUrl = "";
    public string currentTitle = "";
    public bool isInitialized;
    /// <summary>
    /// Set when a reload is issued, and cleared only when a later check finds that the URLs match.
    /// </summary>
    public bool isReloadingToInitialUrl;

    [Header("Options")]
    public bool logUrlChanges = true;
    public bool logReloads = true;
    public bool compareIgnoringTrailingSlash = true;
    public bool compareIgnoringCase = true;
    public bool refreshInspectorEveryFrame = false;

    /// <summary>
    /// Stops the handlers from being added twice and tells OnDestroy whether there is anything to
    /// remove.
    /// </summary>
    private bool _subscribed;

    public string urlForEmbededYoutube;
    private async void Start()
    {
        if (webViewPrefab == null)
        {
            webViewPrefab = GetComponent<CanvasWebViewPrefab>();
        }

        if (webViewPrefab == null)
        {
            Debug.LogError("[VuplexUrlGuard] No CanvasWebViewPrefab assigned.");
            return;
        }

        // This runs before initialization is awaited, so the prefixed string is what initialUrl
        // records below and what each later restore loads.
        if(urlForEmbededYoutube != null)
            webViewPrefab.InitialUrl = urlForEmbededYoutube + webViewPrefab.InitialUrl;

        // Start is async void, so Unity does not wait here; other callbacks can run in the
        // meantime and still see isInitialized as false.
        await webViewPrefab.WaitUntilInitialized();

        if (webViewPrefab.WebView == null)
        {
            Debug.LogError("[VuplexUrlGuard] WebView is null after initialization.");
            return;
        }

        // This must be set before SubscribeEvents, because its IsWebViewReady check requires it;
        // otherwise no handlers would attach.
        isInitialized = true;

        initialUrl = webViewPrefab.InitialUrl ?? "";
        currentUrl = webViewPrefab.WebView.Url ?? "";
        currentTitle = webViewPrefab.WebView.Title ?? "";

        SubscribeEvents();

        if (logUrlChanges)
        {
            Debug.Log("[VuplexUrlGuard] Initialized. Initial URL: " + initialUrl);
            Debug.Log("[VuplexUrlGuard] Current URL: " + currentUrl);
        }
    }

    private void Update()
    {
        if (!refreshInspectorEveryFrame)
            return;

        if (!IsWebViewReady())
            return;

        currentUrl = webViewPrefab.WebView.Url ?? "";
        currentTitle = webViewPrefab.WebView.Title ?? "";
    }

    private void OnDestroy()
    {
        UnsubscribeEvents();
    }

    private void SubscribeEvents()
    {
        if (_subscribed)
            return;

        if (!IsWebViewReady())
            return;

        webViewPrefab.WebView.UrlChanged += OnUrlChanged;
        webViewPrefab.WebView.TitleChanged += OnTitleChanged;

        _subscribed = true;
    }

    private void UnsubscribeEvents()
    {
        if (!_subscribed)
            return;

        // If the web view is already gone, _subscribed stays true and nothing is removed.
        if (webViewPrefab == null || webViewPrefab.WebView == null)
            return;

        webViewPrefab.WebView.UrlChanged -= OnUrlChanged;
        webViewPrefab.WebView.TitleChanged -= OnTitleChanged;

        _subscribed = false;
    }

    private void OnUrlChanged(object sender, UrlChangedEventArgs e)
    {
        currentUrl = e.Url ?? "";

        if (logUrlChanges)
        {
            Debug.Log("[VuplexUrlGuard] URL changed: " + currentUrl);
        }

        // The check reads the URL from the web view again instead of using e.Url, and a mismatch
        // makes it call LoadUrl.
        CheckCurrentUrlAndRestoreInitialIfNeeded();
    }

    private void OnTitleChanged(object sender, EventArgs<string> e)
    {
        currentTitle = e.Value ?? "";
    }

    /// <summary>
    /// Checks whether currentUrl still matches the original InitialUrl.
    /// If not, loads InitialUrl again.
    /// </summary>
    public void CheckCurrentUrlAndRestoreInitialIfNeeded()
    {
        if (!IsWebViewReady())
            return;

        initialUrl = webViewPrefab.InitialUrl ?? "";
        currentUrl = webViewPrefab.WebView.Url ?? "";

        // With an empty target, every page would count as different and the view would be sent to
        // a blank URL, so the check stops here.
        if (string.IsNullOrWhiteSpace(initialUrl))
        {
            Debug.LogWarning("[VuplexUrlGuard] InitialUrl is empty, so restore check was skipped.");
            return;
        }

        if (AreUrlsSame(initialUrl, currentUrl))
        {
            isReloadingToInitialUrl = false;
            return;
        }

        isReloadingToInitialUrl = true;

        if (logReloads)
        {
            Debug.Log(
                "[VuplexUrlGuard] Current URL differs from InitialUrl. Reloading InitialUrl.\n" +
                "Initial: " + initialUrl + "\n" +
                "Current: " + currentUrl
            );
        }

        // Loading is not awaited; any URL change it causes comes back through OnUrlChanged and
        // runs this check again.
        webViewPrefab.WebView.LoadUrl(initialUrl);
    }

    /// <summary>
    /// Public method for checking without reloading.
    /// </summary>
    public bool IsCurrentUrlSameAsInitialUrl()
    {
        if (!IsWebViewReady())
            return false;

        initialUrl = webViewPrefab.InitialUrl ?? "";
        currentUrl = webViewPrefab.WebView.Url ?? "";

        // Although it only reports, this still overwrites initialUrl and currentUrl.
        return AreUrlsSame(initialUrl, currentUrl);
    }

    /// <summary>
    /// Returns current WebView URL.
    /// </summary>
    public string GetCurrentUrl()
    {
        if (!IsWebViewReady())
            return "";

        return webViewPrefab.WebView.Url ?? "";
    }

    /// <summary>
    /// Returns prefab InitialUrl.
    /// </summary>
    public string GetInitialUrl()
    {
        if (webViewPrefab == null)
            return "";

        return webViewPrefab.InitialUrl ?? "";
    }

    /// <summary>
    /// Force load the original InitialUrl.
    /// </summary>
    public void ForceLoadInitialUrl()
    {
        if (!IsWebViewReady())
            return;

        initialUrl = webViewPrefab.InitialUrl ?? "";

        if (string.IsNullOrWhiteSpace(initialUrl))
        {
            Debug.LogWarning("[VuplexUrlGuard] Cannot force load because InitialUrl is empty.");
            return;
        }

        // Unlike the check, this sets the flag even when the page already shows the initial URL.
        isReloadingToInitialUrl = true;

        if (logReloads)
        {
            Debug.Log("[VuplexUrlGuard] Force loading InitialUrl: " + initialUrl);
        }

        webViewPrefab.WebView.LoadUrl(initialUrl);
    }

    /// <summary>
    /// Refresh runtime fields manually.
    /// Useful for inspector debugging.
    /// </summary>
    public void RefreshRuntimeFields()
    {
        // Unlike Start, this can set isInitialized to true without subscribing any events. The
        // manual check and force-load then work, but URL changes still trigger no automatic check.
        if (webViewPrefab == null)
        {
            initialUrl = "";
            currentUrl = "";
            currentTitle = "";
            isInitialized = false;
            return;
        }

        initialUrl = webViewPrefab.InitialUrl ?? "";

        if (webViewPrefab.WebView != null)
        {
            currentUrl = webViewPrefab.WebView.Url ?? "";
            currentTitle = webViewPrefab.WebView.Title ?? "";
            isInitialized = true;
        }
        else
        {
            currentUrl = "";
            currentTitle = "";
            isInitialized = false;
        }
    }

    /// <summary>
    /// ContextMenu adds these entries to the component's inspector menu, and each one calls a
    /// public method directly.
    /// </summary>
    [ContextMenu("Check URL And Restore Initial If Needed")]
    public void ContextCheckAndRestore()
    {
        CheckCurrentUrlAndRestoreInitialIfNeeded();
    }

    [ContextMenu("Force Load Initial URL")]
    public void ContextForceLoadInitial()
    {
        ForceLoadInitialUrl();
    }

    [ContextMenu("Refresh Runtime Fields")]
    public void ContextRefreshFields()
    {
        RefreshRuntimeFields();
    }

    private bool IsWebViewReady()
    {
        // All three must hold; isInitialized is set only by Start after initialization or by
        // RefreshRuntimeFields.
        return webViewPrefab != null
            && webViewPrefab.WebView != null
            && isInitialized;
    }

    private bool AreUrlsSame(string a, string b)
    {
        a = NormalizeUrlForComparison(a);
        b = NormalizeUrlForComparison(b);

        if (compareIgnoringCase)
        {
            return string.Equals(a, b, System.StringComparison.OrdinalIgnoreCase);
        }

        return a == b;
    }

    private string NormalizeUrlForComparison(string url)
    {
        // Null and whitespace both normalize to empty, so two blank URLs count as equal.
        if (string.IsNullOrWhiteSpace(url))
            return "";

        url = url.Trim();

        if (compareIgnoringTrailingSlash && url.Length > 1)
        {
            url = url.TrimEnd('/');
        }

        return url;
    }
}
