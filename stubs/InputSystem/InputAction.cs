// Stand-in for the Input System package (UnityEngine.InputSystem): an action reads the control
// its binding path names, whose value the host feeds through InputControls, as a device would.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }

    public class InputAction
    {
        private readonly string binding;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.binding = binding;
        }

        public bool enabled { get; private set; }

        public void Enable() => enabled = true;

        public void Disable() => enabled = false;

        public TValue ReadValue<TValue>() where TValue : struct =>
            enabled && InputControls.TryGet(binding, out object value) && value is TValue typed ? typed : default;
    }

    /// <summary>Host control: the current value of each device control, by binding path.</summary>
    public static class InputControls
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static InputControls()
        {
            FrameLoop.Resetting += values.Clear;
        }

        public static void Set(string path, object value) => values[path] = value;

        internal static bool TryGet(string path, out object value)
        {
            value = null;
            return path != null && values.TryGetValue(path, out value);
        }
    }
}
