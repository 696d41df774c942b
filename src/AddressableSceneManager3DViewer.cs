using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

public class AddressableSceneManager3DViewer : MonoBehaviour
{
    public GameObject loadingUI; // Loading UI to enable during scene transition
    public UnityEngine.UI.Image loadingImage; // Loading UI to enable during scene transition
    public TMPro.TextMeshProUGUI loadingText; // Loading UI to enable during scene transition
    public TMPro.TextMeshProUGUI urlDebugText; // DebugText to display urls
    private AsyncOperationHandle<SceneInstance>? _currentSceneHandle = null;
    public string assetKey;
    
    public string pathFormat = "Assets/Scenes{0}/{1}.unity";

    private void Awake()
    {
        TerminateProcess(); // Only one instance can run at a time.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        var args = Environment.GetCommandLineArgs();
        // Extract Asset Key form Path
        foreach (var arg in args)
        {
            if (arg.StartsWith("wellalio3dv:", StringComparison.OrdinalIgnoreCase))
            {
                Uri uri = new Uri(arg);

                string query = uri.Query;

                assetKey = string.Format(pathFormat, uri.AbsolutePath, query.Substring(query.IndexOf("=") + 1));

                urlDebugText.text = $"assetKey: {assetKey}";
            }

        }

        if (!string.IsNullOrEmpty(assetKey))
        {
            LoadScene(new AssetReference(assetKey));
        }
        else
        {
            Debug.LogError("Invalid Asset Key: Scene loading skipped!");
        }
    }

    private void LoadScene(AssetReference scene)
    {
        ShowLoadingUI();
        StartCoroutine(LoadSceneWithSmoothProgress(scene));
    }

    private IEnumerator LoadSceneWithSmoothProgress(AssetReference sceneAsset)
    {
        // Release previous scene
        if (_currentSceneHandle != null)
        {
            yield return Addressables.UnloadSceneAsync(_currentSceneHandle.Value);
            _currentSceneHandle = null;
        }

        // Load the new scene
        var sceneHandle = Addressables.LoadSceneAsync(sceneAsset, LoadSceneMode.Single, true, 100);
        _currentSceneHandle = sceneHandle;
        float displayedProgress = 0f; // Visual progress value
        while (!sceneHandle.IsDone)
        {
            float targetProgress = sceneHandle.PercentComplete; // Actual progress
            float elapsedTime = 0f; // Time counter for smoothing
            float smoothingDuration = 0.5f; // Duration for smoothing
            
            // Add a smooth delay
            while (elapsedTime < smoothingDuration)
            {
                elapsedTime += Time.deltaTime;
                float t = elapsedTime / smoothingDuration; // Normalized time
                displayedProgress = Mathf.Lerp(displayedProgress, targetProgress, t); // Smooth interpolation
                UpdateLoadingUI(displayedProgress); // Update UI with smoothed progress
                yield return null; // Wait for next frame
                
            }
            // Ensure the displayed progress catches up to the actual target progress
            displayedProgress = targetProgress;
        }

        UpdateLoadingUI(1f); // Ensure it reaches 100%
        yield return new WaitForSeconds(0.5f); // Optional: Add a slight delay before hiding the loading UI
        HideLoadingUI();
    }

    private void ShowLoadingUI()
    {
        loadingUI.SetActive(true);
        loadingImage.fillAmount = 0f;
        loadingText.text = "Loading... 0%";
    }

    private void HideLoadingUI()
    {
        loadingUI.SetActive(false);
    }

    private void UpdateLoadingUI(float progress)
    {
        loadingImage.fillAmount = progress;
        loadingText.text = $"Loading... {progress * 100:F0}%";
    }

    private void TerminateProcess()
    {
        Process currentProcess = Process.GetCurrentProcess();

        foreach (Process process in Process.GetProcessesByName(currentProcess.ProcessName))
        {
            if (process.Id != currentProcess.Id)
            {
                KillProcess(process);
            }
        }
    }

    private static void KillProcess(Process process)
    {
        try
        {
            process.Kill(); // Terminate the process
            process.WaitForExit(); // Ensure it exits before continuing
        }
        catch
        {
            Debug.LogWarning("Failed to terminate the instance.");
        }
    }

    private void OnDestroy()
    {
        // Unload unused resources
        Resources.UnloadUnusedAssets();

        // Force garbage collection
        GC.Collect();

        Debug.Log("Scene destroyed. Resources cleaned.");

        KillProcess(Process.GetCurrentProcess());
    }

    private void OnApplicationQuit()
    {
        // Ensure the Addressable scene is properly unloaded
        if (_currentSceneHandle != null)
        {
            Addressables.Release(_currentSceneHandle.Value);
        }

        KillProcess(Process.GetCurrentProcess());
    }
}
