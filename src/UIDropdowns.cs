/*
 * Exposes the serialized TMP dropdown of a pooled panel item for callers to fill and listen to.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Pooled right-panel dropdown.
/// </summary>
public class UIDropdowns : MonoBehaviour
{
    [Header("Dropdown")]
    [SerializeField] private TMP_Dropdown dropdown;

    public TMP_Dropdown GetTMP_Dropdown()
    {
        return dropdown;
    }
}
