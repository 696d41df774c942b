using UnityEngine;

/// <summary>
/// Pooled right-panel text: a TEXDraw field on the item itself, so hiding the field hides the item.
/// </summary>
public class UITMPTextGUIs : MonoBehaviour
{
    [Header("Text")]
    [SerializeField] private TexDrawLib.TEXDraw texDrawText;

    public TexDrawLib.TEXDraw GetTexDrawText()
    {
        return texDrawText;
    }

    public void SetTexts(string text)
    {
        texDrawText.text = text;
    }
}
