/*
 * Turns the text typed into each bound TMP input field into a float and forwards it to that
 * binding's UnityEvent. Listeners are created per binding on enable, keyed by array index, and
 * removed on disable using the same delegate instances. Text that does not parse only logs a
 * warning.
 */
using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class InputFieldDataChangeController : MonoBehaviour
{
    [Serializable]
    public class FloatEvent : UnityEvent<float> { }

    [Serializable]
    public class FieldBinding
    {
        public TMP_InputField field;
        public FloatEvent onFloatChanged;
    }

    [SerializeField] private FieldBinding[] inputFieldBindings;
    /// <summary>
    /// Parallel to inputFieldBindings and null where a binding has no field. The delegates are kept
    /// because RemoveListener only matches the same instance; a fresh lambda would not be removed.
    /// </summary>
    private UnityAction<string>[] listeners;

    void OnEnable()
    {
        SubscribeAll();
    }

    void OnDisable()
    {
        UnsubscribeAll();
    }

    private void SubscribeAll()
    {
        if (inputFieldBindings == null) return;
        listeners = new UnityAction<string>[inputFieldBindings.Length];

        for (var i = 0; i < inputFieldBindings.Length; i++)
        {
            // Copied so each lambda captures its own index; a for-loop variable is shared across
            // iterations.
            var index = i;
            var b = inputFieldBindings[i];
            if (b?.field == null) continue;

            listeners[i] = newText => HandleChanged(index, newText);
            b.field.onValueChanged.AddListener(listeners[i]);
        }
    }

    private void UnsubscribeAll()
    {
        if (inputFieldBindings == null) return;

        // Relies on inputFieldBindings being unchanged since SubscribeAll, because listeners is
        // indexed by the same positions.
        for (var i = 0; i < inputFieldBindings.Length; i++)
        {
            var b = inputFieldBindings[i];
            if (b?.field == null) continue;

            // Removes only this component's listener; other components keep theirs.
            b.field.onValueChanged.RemoveListener(listeners[i]);
        }
    }

    private void HandleChanged(int index, string newText)
    {
        // Guards against the bindings array having shrunk after the listener was created.
        if (index < 0 || index >= inputFieldBindings.Length) return;

        if (!TryParseFloat(newText, out float f))
        {
            Debug.LogWarning($"Input[{index}] could not parse float from '{newText}'");
            return;
        }

        inputFieldBindings[index].onFloatChanged?.Invoke(f);
    }

    private static bool TryParseFloat(string s, out float result)
    {
        // Null is treated as empty text, which fails every parse below.
        s = (s ?? "").Trim();

        // The current culture is tried first, so "1,5" parses as 1.5 in a comma-decimal culture.
        if (float.TryParse(s, NumberStyles.Float,
            CultureInfo.CurrentCulture, out result))
            return true;

        if (float.TryParse(s, NumberStyles.Float,
            CultureInfo.InvariantCulture, out result))
            return true;

        // NumberStyles.Float does not allow group separators, so "1,5" fails under the invariant
        // culture; replacing the comma makes it "1.5".
        s = s.Replace(',', '.');
        return float.TryParse(s, NumberStyles.Float,
            CultureInfo.InvariantCulture, out result);
    }
}
