using UnityEngine;

/// <summary>
/// Section 12: the magnetic field of a spinning electron. Its spin moment acts as a small dipole,
/// whose field on the spin axis falls off as B = μ0 2μ / (4π r³); the arrow at the calculation
/// point is drawn that long, up to a constant.
/// </summary>
public class Sec12ElectronSpinandMagneticFieldController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private Transform electron;
    [SerializeField] private Transform calculationPoint;
    [SerializeField] private Transform fieldArrow;

    [Header("Spin")]
    [Tooltip("Spin rate, in degrees per second")]
    [SerializeField] private float electronSpeed = 30f;
    [SerializeField] private float pointDistance = 1f;
    [Tooltip("Radius of the electron drawn; the field is not taken inside it")]
    [SerializeField] private float electronRadius = 0.25f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Electron spin and magnetic field: an electron spins about its own axis, and this spin gives it a magnetic moment, " +
        "so each electron behaves like a tiny bar magnet. In most atoms the spins pair up and cancel; unpaired spins make a material magnetic.";

    private void Update()
    {
        electron.Rotate(0f, electronSpeed * Time.deltaTime, 0f);
    }

    public void SetElectronSpeed(float value)
    {
        electronSpeed = value;
    }

    public void SetMagneticpointCalculationPoint(float value)
    {
        pointDistance = value;
        float r = Mathf.Max(pointDistance, electronRadius);
        calculationPoint.localPosition = new Vector3(0f, pointDistance, 0f);
        fieldArrow.localScale = new Vector3(1f, 2f * electronRadius * electronRadius * electronRadius / (r * r * r), 1f);
    }
}
