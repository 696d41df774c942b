using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps a slider in sync with the timeline position and seeks the timeline when the slider moves.
/// </summary>
public class TimeLineUI : MonoBehaviour
{
    public Slider timelineSlider; // Assign the UI Slider
    public TimeLineController timelineControl; // Assign the TimelineController script

    void Update()
    {
        // Continuously update the slider value based on timeline position
        timelineSlider.value = timelineControl.GetTimelinePosition();
    }

    public void OnSliderValueChanged()
    {
        // When the user drags the slider, update the timeline position
        timelineControl.SetTimelinePosition(timelineSlider.value);
    }
}
