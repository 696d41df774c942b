// Stand-in for TMPro.TMP_Dropdown (TextMesh Pro): its options and the chosen index, which
// fires onValueChanged only on a change.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;

            public OptionData() { }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        private int current;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public TMP_Text captionText;

        /// <summary>Shown while nothing is picked; with one, the value may be -1 (no selection).</summary>
        public Graphic placeholder;

        public int value
        {
            get => current;
            set => Set(value, true);
        }

        public void SetValueWithoutNotify(int input) => Set(input, false);

        private void Set(int input, bool notify)
        {
            // With an empty option list this stub sets the value to 0 and may notify; TextMesh
            // Pro's dropdown leaves the value unchanged and fires nothing.
            int v = options.Count == 0 ? 0 : Mathf.Clamp(input, placeholder != null ? -1 : 0, options.Count - 1);
            if (v == current) return;
            current = v;
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(v);
        }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = current >= 0 && options.Count > current ? options[current].text : "";
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> texts)
        {
            foreach (var t in texts) options.Add(new OptionData(t));
            RefreshShownValue();
        }
    }
}
