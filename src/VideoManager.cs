/*
 * Decides whether a section has a video and passes a usable URL to the platform prefab loader. It
 * shows or hides the video panel on each toggle call. Listeners learn about availability and about
 * each toggle through two events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Vuplex.WebView;

public class VideoManager : MonoBehaviour
{
    private bool _isActive = false;
    public GameObject youtubePanel;


    [SerializeField] private Button closeButton;
    public VuplexPlatformPrefabLoader VuplexPlatformPrefabLoader;

    private bool _isCurrentChapterVideoAvailable;

    public event Action<bool> OnVideoAvailablilityCheck;
    public event Action OnyoutubePlayerActiveDeactive;



    private void Start()
    {

    }

    public void SetVideoUrl(string videoUrl, int sectionIndex)
    {

        // Blank input, or the word null in any case with spaces around it, counts as missing; "
        // NULL " reports unavailable, and the loader keeps its previous URL.
        if (string.IsNullOrEmpty(videoUrl) || videoUrl.Trim().ToLower() == "null")
        {
            Debug.Log(sectionIndex + ": Coming Soon");
            OnVideoAvailablilityCheck?.Invoke(_isCurrentChapterVideoAvailable = false);
            return;
        }
        else
        {
            OnVideoAvailablilityCheck?.Invoke(_isCurrentChapterVideoAvailable = true);
            VuplexPlatformPrefabLoader.initialUrl = videoUrl;
        }
    }


    public void ToggleVideo()
    {
        _isActive = !_isActive;
        youtubePanel.SetActive(_isActive);

        OnyoutubePlayerActiveDeactive?.Invoke();
    }

    public bool VideoActiveStatus()
    {
        return _isActive;
    }



}
