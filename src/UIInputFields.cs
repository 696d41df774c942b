using TMPro;
using UnityEngine;

/// <summary>
/// Pooled right-panel input field with its title.
/// </summary>
public class UIInputFields : MonoBehaviour
{
    [Header("Input Field")]
    [SerializeField] private TMP_InputField inputField;
    [SerializeField] private TextMeshProUGUI titleText;

    public TMP_InputField GetInputField()
    {
        return inputField;
    }

    public void SetTitle(string title)
    {
        titleText.text = title;
    }
}
