using UnityEngine;

/// <summary>
/// Section 20: the electromagnet. On DC its field is steady; on AC it follows B = B0 sin(2π f t),
/// so the poles change over every half cycle. The field arrow is drawn that long.
/// </summary>
public class Sec20ElectromagnetController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private Transform fieldArrow;

    [Header("Supply")]
    [SerializeField] private float frequency = 0.5f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Electromagnet: a soft-iron core inside a coil becomes a strong magnet while a current flows in the coil and loses its magnetism when the current stops. " +
        "With direct current its poles stay fixed; with alternating current they change over with the current.";

    private bool isAC;

    private void Update()
    {
        float b = isAC ? Mathf.Sin(2f * Mathf.PI * frequency * Time.time) : 1f;
        fieldArrow.localScale = new Vector3(1f, 1f, b);
    }

    /// <summary>
    /// Changes over between AC and DC; returns true for AC.
    /// </summary>
    public bool SetPowerType()
    {
        isAC = !isAC;
        return isAC;
    }
}
