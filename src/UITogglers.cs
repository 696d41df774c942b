/*
 * Gives callers the serialized Toggle itself, so they can read it or hook its events, and writes
 * any label text straight into the TextMeshPro label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled right-panel toggle with its label.
/// </summary>
public class UITogglers : MonoBehaviour
{
    [Header("Toggle")]
    [SerializeField] private Toggle toggle;
    [SerializeField] private TextMeshProUGUI togglerText;

    public Toggle GetToggler()
    {
        return toggle;
    }

    public void SetTogglerText(string text)
    {
        togglerText.text = text;
    }
}
