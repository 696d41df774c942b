using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System; // Needed for Action 

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    // This class represents one physics variable (u, v, s, t, a) 
    // in the UI as a row containing an Input Field and a Slider.
    // - input: Field for entering data and displaying numeric text
    // - slider: Slider adjusts values within its range.
    // - value is hidden in the Inspector because it is shown through the input and slider.
    [System.Serializable]
    public class PhysicsProperty
    {
        /// <summary>
        /// Both input and slider must be assigned. Initialize returns early without binding any
        /// listeners if either is missing.
        /// </summary>
        public TMP_InputField input; // User input box (Displayed in text format)
        public Slider slider;  // Slider adjusts the value.

        [HideInInspector] // Hide field from Inspector to ensure UI consistency
        public float value; // Stores the actual value of the physics property.

        // Initialise property: Set default value, range and attach callback functions for UI events.
        public void Initialize(float initialValue, float min, float max, Action<float> onValueChanged)
        {
            // Skip if the UI references are not assigned in the Inspector.
            if (slider == null || input == null) return;

            // Configure the slider range
            slider.minValue = min;
            slider.maxValue = max;

            // Update the initial interface and data
            SetInternal(initialValue);

            // Remove old listeners and register new ones.
            // Binding event to Slider (when user drags the slider)
            slider.onValueChanged.RemoveAllListeners();
            slider.onValueChanged.AddListener((val) =>
            {
                // Dragging fires onValueChanged. The callback writes the shared val_* field, so
                // the solver sees the new value.
                value = val; // Update the variable data.
                onValueChanged?.Invoke(val); // Notify listener

                // Update Inputfield text with two decimals. 
                if (!input.isFocused) input.text = val.ToString("F2");
            });

            // Tie the event to the Input Field (when user finishes typing)
            input.onEndEdit.RemoveAllListeners();
            input.onEndEdit.AddListener((text) =>
            {
                if (float.TryParse(text, out float result))
                {
                    // If you enter a value out of range, the slider automatically extends its range 
                    // to accommodate that value.
                    if (result > slider.maxValue) slider.maxValue = result;
                    if (result < slider.minValue) slider.minValue = result;
                    // Synchronize slider visual
                    slider.value = result;
                    // Update data
                    value = result;
                    // Notify solvers to calculate
                    onValueChanged?.Invoke(result);
                }
                else input.text = value.ToString("F2"); // bad text: show the kept value
                // Update the input text to the correct format 
                if (float.TryParse(text, out float finalResult)) input.text = finalResult.ToString("F2");
            });
        }

        // Function to reset the values to the initial state.
        public void ResetTo(float resetValue)
        {
            // SetInternal raises the slider listener whenever the value changes, so the back-end
            // callback also receives resetValue.
            SetInternal(resetValue);
        }

        // Set the value calculated from the formula (Called from a solver).
        public void SetCalculatedValue(float result)
        {
            // Writing the slider from a solver re-enters onValueChanged. The callback then stores
            // the same value back into the field that the solver has just set.
            SetInternal(result);
        }

        // Function to set UI interactivity (Usually called when the user switches modes, solving for a different variable).
        public void SetInteractable(bool state, string overrideText = null)
        {
            // Update the UI interaction status
            if (input) input.interactable = state;
            // A null overrideText on an unlocked row redisplays value. Locking with no override
            // text leaves the text as it was.
            if (slider) slider.interactable = state;

            // Text handling
            if (!string.IsNullOrEmpty(overrideText))
            {
                // If overrideText exists, display it (e.g., "?" on a locked variable).
                if (input) input.text = overrideText;
            }
            else if (state)
            {
                // If in edit mode, display the current actual data.
                if (input) input.text = value.ToString("F2");
            }
        }

        // Internal function, updates the value and refreshes the UI.
        void SetInternal(float val)
        {
            value = val;
            if (slider)
            {
                // Extend the slider range if the value lies outside it 
                // so the value is not clamped by the slider.
                if (val > slider.maxValue) slider.maxValue = val;
                // The range only ever grows here, and nothing in this class shrinks it back. A
                // later Initialize call is the only thing that restores the configured min and
                // max.
                if (val < slider.minValue) slider.minValue = val;

                slider.value = val;
            }

            if (input) input.text = val.ToString("F2");
        }
    }
}
