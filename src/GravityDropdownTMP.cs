/*
 * Takes a gravity value from the selected dropdown label and writes it into the lab controller,
 * then asks the controller to refresh its info text. The listener is added on enable and the
 * current selection is applied at once. It is removed on disable, so re-enabling does not stack
 * duplicate listeners.
 */
using TMPro;
using UnityEngine;
using System.Text.RegularExpressions;
using System.Globalization;

public class GravityDropdownTMP : MonoBehaviour
{
    [SerializeField] private TMP_Dropdown dropdown;
    [SerializeField] private PhysicsLabController physicsLabController;
    /// <summary>
    /// Captures the first signed decimal inside parentheses, so "Moon (1.62)" yields 1.62.
    /// </summary>
    static readonly Regex NumberInParens = new Regex(@"\(([-+]?\d*\.?\d+)\)", RegexOptions.Compiled);

    void Awake()
    {
        if (dropdown == null) dropdown = GetComponent<TMP_Dropdown>();
    }

    void OnEnable()
    {
        dropdown.onValueChanged.AddListener(OnDropdownChanged);
        // Fire once at start to use current selection
        OnDropdownChanged(dropdown.value);
    }

    void OnDisable()
    {
        dropdown.onValueChanged.RemoveListener(OnDropdownChanged);
    }

    void OnDropdownChanged(int _)
    {
        string label = dropdown.options[dropdown.value].text;
        float g = ExtractFloatFromParen(label);
        physicsLabController.earthGravity = g;
        physicsLabController.UpdateInfoText();
    }

    float ExtractFloatFromParen(string s)
    {
        var m = NumberInParens.Match(s);
        // A label without a parenthesized number, or one that fails to parse, sets gravity to 0.
        if (!m.Success) return 0f;

        // Parse with invariant culture (use '.' as decimal separator)
        string number = m.Groups[1].Value;
        if (float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            return value;

        return 0f;
    }
}
