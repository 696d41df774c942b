/*
 * Wraps a pooled panel button and its label, so a caller can hook the button and retitle it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled right-panel button with its label.
/// </summary>
public class UIButtons : MonoBehaviour
{
    [Header("Button")]
    [SerializeField] private Button button;
    [SerializeField] private TextMeshProUGUI buttonText;

    public Button GetButton()
    {
        return button;
    }

    public void SetButtonText(string text)
    {
        buttonText.text = text;
    }
}
