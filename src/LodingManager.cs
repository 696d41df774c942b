/*
 * Shows a loading screen with a timed progress bar, not a measured one, then loads the scene named
 * in sceneName. Start first checks reachability. While there is no connection it shows a warning
 * and polls every three seconds; once a poll sees a connection, the same path runs again. The bar
 * tweens to 0.75 over 0.6 s, then after 0.5 s to 1 over 0.2 s, then 1 s later the screen turns
 * portrait and the scene loads.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LodingManager : MonoBehaviour
{
    [SerializeField] private Slider loadingBar;
    [SerializeField] private GameObject loadingScreen;
    [SerializeField] private TextMeshProUGUI loadingText;

    [SerializeField] private string sceneName;

    private void Start()
    {
        CheckInternetAndLoadScene(sceneName);
    }

    private void CheckInternetAndLoadScene(string sceneName)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("No internet connection. Please connect to proceed.");
            ShowNoInternetWarning();
            // The first poll runs after 1 second. RetryConnection calls back in only once
            // reachability returns, so failed polls start nothing new.
            InvokeRepeating(nameof(RetryConnection), 1f, 3f); // Retry connection every 3 seconds
            return;
        }

        // When a retry succeeds, this cancel is what ends the polling started above.
        CancelInvoke(nameof(RetryConnection)); // Stop retrying if already connected
        LoadSceneWithProgress(sceneName);
    }

    private void ShowNoInternetWarning()
    {
        loadingScreen.SetActive(true);
        loadingText.text = "No internet connection. Please connect...";
        loadingBar.value = 0;
    }

    private void RetryConnection()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            Debug.Log("Internet connection restored. Proceeding with the loading process.");
            CheckInternetAndLoadScene(sceneName);
        }
    }


    private void LoadSceneWithProgress(string sceneName)
    {
        loadingScreen.SetActive(true);
        StartLoading(sceneName);
    }

    private void StartLoading(string sceneName)
    {
        DOTween.To(() => loadingBar.value, x => loadingBar.value = x, 0.75f, 0.6f)
            .OnUpdate(() => UpdateLoadingText(loadingBar.value))
            .OnComplete(() =>
            {
                DOTween.To(() => loadingBar.value, x => loadingBar.value = x, 1f, 0.2f)
                    .SetDelay(0.5f)
                    .OnUpdate(() => UpdateLoadingText(loadingBar.value))
                    .OnComplete(() =>
                    {
                        DOVirtual.DelayedCall(1f, () =>
                        {
                            Screen.orientation = ScreenOrientation.Portrait;
                            SceneManager.LoadScene(sceneName);
                            loadingScreen.SetActive(false);
                        });
                    });
            });
    }

    private void UpdateLoadingText(float value)
    {
        // For example, a bar value of 0.746 becomes 75%.
        int percentage = Mathf.RoundToInt(value * 100f);
        loadingText.text = percentage + "%";
    }

    private void OnDestroy()
    {
        // DOTween.KillAll stops every running tween, not only the ones started here.
        DOTween.KillAll();
    }
}
