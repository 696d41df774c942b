// Stand-in for UnityEngine.UIElements.Slider and ChangeEvent (Unity's UI Toolkit): the value is
// clamped to its range and a change sends a ChangeEvent<float> to the slider's callbacks.
namespace UnityEngine.UIElements
{
    public class ChangeEvent<T> : EventBase<ChangeEvent<T>>
    {
        public T newValue { get; set; }
    }

    public class Slider : VisualElement
    {
        private float current;

        /// <summary>The UXML's low-value and high-value (Unity's defaults: 0 and 10).</summary>
        public float lowValue { get; set; }

        public float highValue { get; set; } = 10f;

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, lowValue, highValue);
                if (v == current) return;
                var change = ChangeEvent<float>.GetPooled();
                change.newValue = v;
                current = v;
                SendEvent(change);
            }
        }
    }
}
