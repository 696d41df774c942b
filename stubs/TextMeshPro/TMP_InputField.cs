// Stand-in for TMPro.TMP_InputField (TextMesh Pro): onValueChanged fires on a change of text,
// onEndEdit only when invoked (as the host does when a person leaves the field), and the
// *WithoutNotify setter fires nothing. Focus is taken and left with Activate/DeactivateInputField.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        private string current = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public bool isFocused { get; private set; }

        public string text
        {
            get => current;
            set => Set(value, true);
        }

        public void SetTextWithoutNotify(string input) => Set(input, false);

        private void Set(string input, bool notify)
        {
            input ??= "";
            if (current == input) return;
            current = input;
            if (notify) onValueChanged.Invoke(input);
        }

        public void ActivateInputField() => isFocused = true;

        public void DeactivateInputField() => isFocused = false;

        /// <summary>Lets go of the field's text selection; the field is no longer being edited.</summary>
        public void ReleaseSelection() => isFocused = false;
    }
}
