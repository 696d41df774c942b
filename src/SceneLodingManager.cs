/*
 * Routes scene changes through an intermediate scene named "LoadingScene". LoadScene stores the
 * target in a static field and opens that scene. There, OnEnable starts an async load of the
 * target, holds back activation until progress reaches 0.9, then activates it half a second later.
 * The static isLoading flag carries across scenes, so the instance in the destination scene hides
 * its UI half a second after starting and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLodingManager : MonoBehaviour
{
    [Header("Loading UI")]
    [SerializeField] private GameObject loadingUI;
    [SerializeField] private Slider progressBar;

    private static string nextSceneName;
    private static bool isLoading = false;

    void Start()
    {
        // Left shown while a load runs (OnEnable showed it in "LoadingScene").
        if (loadingUI != null && !isLoading)
        {
            loadingUI.SetActive(false);
        }

        // In the scene reached after loading, hides the UI after a short delay and clears the
        // flag. The loading scene's own instance keeps its UI up until the switch.
        if (isLoading && SceneManager.GetActiveScene().name != "LoadingScene")
        {
            StartCoroutine(WaitToHideLoading());
        }
    }

    private IEnumerator WaitToHideLoading()
    {
        yield return new WaitForSeconds(0.5f);

        if (loadingUI != null)
        {
            loadingUI.SetActive(false);
        }

        isLoading = false;
    }

    public static void LoadScene(string sceneName)
    {
        nextSceneName = sceneName;
        SceneManager.LoadScene("LoadingScene");
    }

    private void OnEnable()
    {
        if (SceneManager.GetActiveScene().name == "LoadingScene")
        {
            if (loadingUI != null)
            {
                loadingUI.SetActive(true);
            }

            StartCoroutine(LoadNextSceneAsync());
        }
    }

    private IEnumerator LoadNextSceneAsync()
    {
        isLoading = true;
        AsyncOperation operation = SceneManager.LoadSceneAsync(nextSceneName);
        operation.allowSceneActivation = false;

        while (!operation.isDone)
        {
            // Unity's progress stops at 0.9 until activation is allowed, so dividing by 0.9 maps
            // it to 0–1: 0.45 reads as 0.5.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);

            if (progressBar != null)
            {
                progressBar.value = progress;
            }

            if (operation.progress >= 0.9f)
            {
                yield return new WaitForSeconds(0.5f);
                operation.allowSceneActivation = true;
            }

            yield return null;
        }
    }
}
