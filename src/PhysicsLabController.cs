using TMPro;
using UnityEngine;

/// <summary>
/// The lab's gravity setting (m/s²), shown in its info text; GravityDropdownTMP sets it.
/// </summary>
public class PhysicsLabController : MonoBehaviour
{
    [Header("Gravity")]
    public float earthGravity = 9.8f;
    [SerializeField] private TextMeshProUGUI infoText;

    private void Start()
    {
        UpdateInfoText();
    }

    public void UpdateInfoText()
    {
        if (infoText) infoText.text = $"g = {earthGravity:0.##} m/s²";
    }
}
