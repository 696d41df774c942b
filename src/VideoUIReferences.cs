/*
 * Connects a button to VideoManager. A click toggles the video panel and tints the button by the
 * new state. Availability events show or hide the button, and toggle events recolor it.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]

public class VideoUIReferences : MonoBehaviour
{
    [Header("UI Elements")]
    public Button videoBtn;
    public Image videoBtnImage;

    [Header("External Components")]
    public VideoManager VideoManager;

    [Header("Colors")]
    public Color activeColor = Color.green;
    public Color inactiveColor = Color.white;

    private void Start()
    {
        // Handlers attach in Start, so availability that SetVideoUrl reports before this runs is
        // not seen, and the button keeps its scene state.
        VideoManager.OnVideoAvailablilityCheck += VideoManager_OnVideoAvailablilityCheck;
        VideoManager.OnyoutubePlayerActiveDeactive += VideoManager_OnyoutubePlayerActiveDeactive;

        videoBtn.onClick.AddListener(() =>
        {
            VideoManager.ToggleVideo();
            SetButtonColor(VideoManager.VideoActiveStatus() ? activeColor : inactiveColor);
        });

        // Set initial color
        SetButtonColor(inactiveColor);
    }

    private void VideoManager_OnyoutubePlayerActiveDeactive()
    {
        SetButtonColor(VideoManager.VideoActiveStatus() ? activeColor : inactiveColor);
    }

    private void VideoManager_OnVideoAvailablilityCheck(bool isAvailable)
    {
        videoBtn.gameObject.SetActive(isAvailable);
    }

    private void SetButtonColor(Color color)
    {
        // With no image assigned, only coloring is skipped; the click and visibility behavior
        // still work.
        if (videoBtnImage != null)
            videoBtnImage.color = color;
    }
}
