/*
 * Wraps a pooled panel slider together with its label and value texts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled right-panel slider: the slider with its label and value texts.
/// </summary>
public class UISliders : MonoBehaviour
{
    [Header("Slider")]
    [SerializeField] private Slider slider;
    [SerializeField] private TextMeshProUGUI labelText;
    [SerializeField] private TextMeshProUGUI valueText;

    public Slider GetSlider()
    {
        return slider;
    }

    public float GetSliderValue()
    {
        return slider.value;
    }

    /// <summary>
    /// Unity's Slider clamps its value on each range change. Afterwards the value lies within
    /// min..max, and it is rounded when wholeNumbers is on.
    /// </summary>
    public void SetSliderMinMaxValueNumType(float min, float max, bool wholeNumbers = false)
    {
        slider.wholeNumbers = wholeNumbers;
        slider.minValue = min;
        slider.maxValue = max;
    }

    /// <summary>
    /// The value text is written as given rather than read from the slider, so it does not change
    /// when the slider moves.
    /// </summary>
    public void SetSliderTexts(string label, string text)
    {
        labelText.text = label;
        valueText.text = text;
    }

    public void SetSliderInteractivity(bool interactable)
    {
        slider.interactable = interactable;
    }
}
