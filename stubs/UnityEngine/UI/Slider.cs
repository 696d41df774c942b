// Stand-in for UnityEngine.UI.Slider (Unity's UI package): the value is clamped to its range
// (and rounded when whole numbers are asked for) and onValueChanged fires only on a change.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        private float min;
        private float max = 1f;
        private float current;
        private bool whole;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get => min;
            set { min = value; Set(current, true); }
        }

        public float maxValue
        {
            get => max;
            set { max = value; Set(current, true); }
        }

        public bool wholeNumbers
        {
            get => whole;
            set { whole = value; Set(current, true); }
        }

        public float value
        {
            get => current;
            set => Set(value, true);
        }


        public void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, min, max);
            if (whole) v = Mathf.Round(v);
            if (current == v) return;
            current = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }
}
