/*
 * Wraps a PlayableDirector with play/pause toggling, seeking and a time readout, swapping the
 * button sprite between play and pause. Update writes the time every frame and pauses the director
 * once its time reaches the duration. Pressing play at the end rewinds to 0 first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Playables;
using TMPro;

public class TimeLineController : MonoBehaviour
{
    public PlayableDirector playableDirector;
    public Button toggleButton;
    public Sprite playSprite;
    public Sprite pauseSprite;
    public TextMeshProUGUI timeDisplay;

    private Image _buttonImage;

    void Start()
    {
        if (playableDirector)
        {
            // Resets the button to the play sprite whenever the director stops.
            playableDirector.stopped += OnTimelineStopped;
        }

        if (toggleButton)
        {
            _buttonImage = toggleButton.GetComponent<Image>();
        }
    }

    void Update()
    {
        UpdateTimeDisplay();

        // Pause when the timeline reaches the end
        if (playableDirector.state == PlayState.Playing && playableDirector.time >= playableDirector.duration)
        {
            playableDirector.Pause();
            UpdateButtonImage(false);
        }
    }

    public void TogglePlayPause()
    {
        if (!playableDirector) return;

        if (playableDirector.state == PlayState.Playing)
        {
            playableDirector.Pause();
            UpdateButtonImage(false);
        }
        else
        {
            // Example: with a duration of 10 and a time of 10, the director rewinds to 0 and
            // evaluates before Play.
            if (playableDirector.time >= playableDirector.duration)
            {
                playableDirector.time = 0;
                playableDirector.Evaluate(); // Ensures bindings reset properly
            }
            playableDirector.Play();
            UpdateButtonImage(true);
        }
    }

    public void SetTimelinePosition(float time)
    {
        if (!playableDirector) return;
        // The time is in seconds and is not clamped to the duration.
        playableDirector.time = time;
        playableDirector.Evaluate(); // Recalculate animation values
    }

    public float GetTimelinePosition()
    {
        // Returns 0 when no director is assigned.
        return playableDirector ? (float)playableDirector.time : 0;
    }

    private void UpdateButtonImage(bool isPlaying)
    {
        if (_buttonImage)
        {
            _buttonImage.sprite = isPlaying ? pauseSprite : playSprite;
        }
    }

    private void UpdateTimeDisplay()
    {
        if (timeDisplay && playableDirector)
        {
            // F2 gives two decimals: 3.14159 s shows as "3.14".
            timeDisplay.text = $"{playableDirector.time:F2}";
        }
    }

    private void OnTimelineStopped(PlayableDirector director)
    { 
        UpdateButtonImage(false);
    }
}
