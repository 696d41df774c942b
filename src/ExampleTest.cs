/*
 * Each button click starts a coroutine that loads the matching Addressables scene. It unloads the
 * scene it loaded last, downloads the scene's dependencies and loads it in Single mode. It then
 * downloads chunk assets in batches of at most maxConcurrentDownloads before hiding the panel.
 * Every stage drives the same eased progress bar. A failed download leaves its message on screen
 * and ends the coroutine with the panel still shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

public class ExampleTest : MonoBehaviour
{  
    public List<AssetReference> sceneList = new List<AssetReference>();
    public List<Button> buttonList = new List<Button>();

    public GameObject loadingUI;
    public Image loadingImage;
    public TextMeshProUGUI loadingText;

    public int maxConcurrentDownloads = 3;
    
    /// <summary>
    /// Null until this script loads a scene; HasValue decides whether the next load unloads first.
    /// </summary>
    private AsyncOperationHandle<SceneInstance>? _currentSceneHandle;
    private float lastUpdateTime;

    void Start()
    {
        for (int i = 0; i < buttonList.Count; i++)
        {
            // Copied per iteration so each listener loads its own scene rather than the value the
            // loop variable ends with.
            int index = i;
            buttonList[i].onClick.AddListener(() =>
                StartCoroutine(LoadSceneChunks(sceneList[index])));
        }
    }

    IEnumerator LoadSceneChunks(AssetReference sceneAsset)
    {
        ShowLoadingUI();
        lastUpdateTime = Time.time;

        if (_currentSceneHandle.HasValue)
        {
            yield return Addressables.UnloadSceneAsync(_currentSceneHandle.Value);
            _currentSceneHandle = null;
        }

        // Core scene; not auto-released, so its status can be read once done (released after).
        var coreHandle = Addressables.DownloadDependenciesAsync(sceneAsset, false);
        while (!coreHandle.IsDone)
        {
            UpdateProgress(coreHandle.PercentComplete);
            yield return null;
        }

        if (coreHandle.Status != AsyncOperationStatus.Succeeded)
        {
            Addressables.Release(coreHandle);
            loadingText.text = "Core scene download failed!";
            yield break;
        }
        Addressables.Release(coreHandle);

        var sceneHandle = Addressables.LoadSceneAsync(
            sceneAsset, LoadSceneMode.Single, true);
        _currentSceneHandle = sceneHandle;

        while (!sceneHandle.IsDone)
        {
            // Scene loading fills only up to 50%, leaving the rest to the chunk batches.
            UpdateProgress(sceneHandle.PercentComplete * 0.5f);
            yield return null;
        }

        // Chunks
        var chunkAssets = GetSceneChunks(sceneAsset);

        // Batches step by maxConcurrentDownloads. Seven chunks with a limit of 3 give batches of
        // 3, 3 and 1, since the last batch takes Min(3, 7 - 6).
        for (int i = 0; i < chunkAssets.Count; i += maxConcurrentDownloads)
        {
            int batchCount = Mathf.Min(
                maxConcurrentDownloads,
                chunkAssets.Count - i
            );

            var batchHandles = new List<AsyncOperationHandle>();

            for (int j = 0; j < batchCount; j++)
            {
                var handle =
                    Addressables.DownloadDependenciesAsync(
                        chunkAssets[i + j], false);
                batchHandles.Add(handle);
            }

            bool allDone = false;
            while (!allDone)
            {
                // The batch's mean progress maps to 50–100%: handles at 0.2, 0.6 and 1.0 average
                // 0.6, which gives 0.8. The loop waits until every handle in the batch is done.
                float batchProgress = 0f;
                allDone = true;

                foreach (var h in batchHandles)
                {
                    batchProgress += h.PercentComplete;
                    if (!h.IsDone) allDone = false;
                }

                UpdateProgress(
                    0.5f + (batchProgress / batchHandles.Count) * 0.5f
                );

                yield return null;
            }

            foreach (var h in batchHandles)
            {
                if (h.Status != AsyncOperationStatus.Succeeded)
                {
                    // Every handle in the batch is released before stopping, whether or not it
                    // succeeded.
                    batchHandles.ForEach(b => Addressables.Release(b));
                    loadingText.text = "Chunk download failed!";
                    yield break;
                }
            }
            batchHandles.ForEach(h => Addressables.Release(h));
        }

        loadingImage.fillAmount = 1f;
        loadingText.text = "Scene fully loaded!";
        yield return new WaitForSeconds(0.5f);
        HideLoadingUI();
    }

    List<AssetReference> GetSceneChunks(AssetReference sceneAsset)
    {
        return new List<AssetReference>();
    }

    void UpdateProgress(float progress)
    {
        // Each call closes a 3·deltaTime share of the gap, about 5% at 60 fps. The bar and text
        // therefore trail the real progress, and a stage can end before the bar reaches its
        // target.
        float smooth = Mathf.Lerp(
            loadingImage.fillAmount,
            progress,
            Time.deltaTime * 3f
        );
        loadingImage.fillAmount = smooth;
        loadingText.text = $"Progress: {smooth * 100f:F0}%";
    }

    void ShowLoadingUI()
    {
        loadingUI.SetActive(true);
        loadingImage.fillAmount = 0f;
        loadingText.text = "Initializing...";
    }

    void HideLoadingUI()
    {
        loadingUI.SetActive(false);
    }
}
