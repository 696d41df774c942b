/*
 * Spawns one CanvasWebViewPrefab under a parent when the component is enabled or on request, gives
 * it a start URL, and can later retarget or destroy it. instantiatedPrefab and _isSpawned together
 * track the live instance. The spawn method refuses a second spawn while both report one, and
 * destroying clears the reference so a later spawn can go ahead. The URL setters write the
 * prefab's InitialUrl and also load the page directly once its WebView exists.
 */
using UnityEngine;
using Vuplex.WebView;

public class VuplexPlatformPrefabLoader : MonoBehaviour
{
    [Header("Prefabs")]
    public CanvasWebViewPrefab mobilePrefab;
    public CanvasWebViewPrefab desktopPrefab;

    [Header("Initial URL")]
    public string initialUrl = "https://www.youtube.com";

    [Header("Parent (optional)")]
    public Transform parentForInstance;

    public CanvasWebViewPrefab instantiatedPrefab;
    [Header("Runtime Debug")]
    public string selectedPlatform = "";

    public bool autoLoadOnEnable = true;

    /// <summary>
    /// Set on spawn and cleared only by DestroyCurrentInstance. The spawn guard also checks the
    /// reference, so once the object is destroyed a new spawn goes through even while this stays
    /// true.
    /// </summary>
    private bool _isSpawned = false;
    public GameObject DisableObject;

    private void OnEnable()
    {
        if (autoLoadOnEnable)
        {
            InstantiateForCurrentPlatform();
        }
    }

    [ContextMenu("Destroy Instantiated Prefab")]
    public void DestroyWebTab()
    {
        if (instantiatedPrefab != null)
        {
            // Destroys the spawned object with its view; the reference then reads as null, so the
            // next OnEnable spawns a fresh one.
            Destroy(instantiatedPrefab.gameObject);
            DisableObject.gameObject.SetActive(false);
        }
    }

    [ContextMenu("Instantiate For Current Platform")]
    public void InstantiateForCurrentPlatform()
    {
        if (_isSpawned && instantiatedPrefab != null)
        {
            Debug.LogWarning("[VuplexPlatformPrefabLoader] A prefab is already instantiated.");
            return;
        }

        CanvasWebViewPrefab prefabToUse = GetPrefabForCurrentPlatform();

        if (prefabToUse == null)
        {
            Debug.LogError("[VuplexPlatformPrefabLoader] No matching prefab assigned for this platform.");
            return;
        }

        instantiatedPrefab = Instantiate(prefabToUse, GetParent());
        instantiatedPrefab.name = prefabToUse.name + "_Runtime";
        // Index 1 makes it the parent's second child, and that sibling order sets its draw order
        // inside a Canvas, where later siblings draw over earlier ones.
        instantiatedPrefab.transform.SetSiblingIndex(1);

        // A blank or whitespace initialUrl leaves the InitialUrl the prefab asset already carries.
        if (!string.IsNullOrWhiteSpace(initialUrl))
        {
            instantiatedPrefab.InitialUrl = initialUrl;
        }

        selectedPlatform = GetPlatformLabel();
        _isSpawned = true;

        Debug.Log("[VuplexPlatformPrefabLoader] Instantiated: " + instantiatedPrefab.name +
                  "\nPlatform: " + selectedPlatform +
                  "\nInitialUrl: " + instantiatedPrefab.InitialUrl);
    }

    [ContextMenu("Destroy Current Instance")]
    public void DestroyCurrentInstance()
    {
        if (instantiatedPrefab == null)
            return;

        Destroy(instantiatedPrefab.gameObject);
        instantiatedPrefab = null;
        _isSpawned = false;
        selectedPlatform = "";
    }

    [ContextMenu("Reload Initial URL On Current Instance")]
    public void ReloadInitialUrlOnCurrentInstance()
    {
        if (instantiatedPrefab == null)
        {
            Debug.LogWarning("[VuplexPlatformPrefabLoader] No instantiated prefab found.");
            return;
        }

        if (string.IsNullOrWhiteSpace(initialUrl))
        {
            Debug.LogWarning("[VuplexPlatformPrefabLoader] initialUrl is empty.");
            return;
        }

        instantiatedPrefab.InitialUrl = initialUrl;

        // Without a WebView yet, only InitialUrl is updated here.
        if (instantiatedPrefab.WebView != null)
        {
            instantiatedPrefab.WebView.LoadUrl(initialUrl);
        }

        Debug.Log("[VuplexPlatformPrefabLoader] Reloaded URL: " + initialUrl);
    }

    public CanvasWebViewPrefab GetCurrentInstance()
    {
        return instantiatedPrefab;
    }

    public bool HasInstance()
    {
        return instantiatedPrefab != null;
    }

    public void SetInitialUrl(string url)
    {
        // Unlike ReloadInitialUrlOnCurrentInstance, this stores and applies null or blank values
        // without checking.
        initialUrl = url;

        if (instantiatedPrefab != null)
        {
            instantiatedPrefab.InitialUrl = initialUrl;

            if (instantiatedPrefab.WebView != null)
            {
                instantiatedPrefab.WebView.LoadUrl(initialUrl);
            }
        }
    }

    private CanvasWebViewPrefab GetPrefabForCurrentPlatform()
    {
        // Returns the desktop prefab whatever the running platform is, in line with the fixed
        // "Windows" label below.
        return desktopPrefab;
    }

    private Transform GetParent()
    {
        // Falls back to this component's own transform when no parent is set.
        return parentForInstance != null ? parentForInstance : transform;
    }

    private string GetPlatformLabel()
    {
        return "Windows";
    }
}
