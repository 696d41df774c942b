using UnityEngine;

/// <summary>
/// Section 11: the magnetic field of an electron in orbit. The orbiting electron is a current loop
/// I = e v / (2π R); on its axis at height z the field is B = μ0 I R² / (2 (R² + z²)^{3/2}). The
/// arrow at the calculation point is drawn that long, up to a constant.
/// </summary>
public class Sec11MagneticFieldOrbitalMotionElectronController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private Transform electron;
    [SerializeField] private Transform calculationPoint;
    [SerializeField] private Transform fieldArrow;

    [Header("Orbit")]
    [SerializeField] private float orbitRadius = 1f;
    [Tooltip("Speed along the orbit, in degrees per second")]
    [SerializeField] private float electronSpeed = 30f;
    [SerializeField] private float pointDistance;
    [SerializeField] private float arrowScale = 0.01f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Magnetic field of orbital motion: an electron going round the nucleus is a tiny current loop, I = e v / (2π r). " +
        "It produces a magnetic field along the axis of its orbit and has an orbital magnetic moment μ = e v r / 2.";

    private float phase;

    private void Update()
    {
        phase += electronSpeed * Time.deltaTime;
        electron.localPosition = Quaternion.Euler(0f, phase, 0f) * new Vector3(orbitRadius, 0f, 0f);
    }

    public void SetElectronSpeed(float value)
    {
        electronSpeed = value;
        Apply();
    }

    public void SetMagneticpointCalculationPoint(float value)
    {
        pointDistance = value;
        Apply();
    }

    private void Apply()
    {
        float r2 = orbitRadius * orbitRadius;
        float b = electronSpeed * r2 / Mathf.Pow(r2 + pointDistance * pointDistance, 1.5f);
        calculationPoint.localPosition = new Vector3(0f, pointDistance, 0f);
        fieldArrow.localScale = new Vector3(1f, b * arrowScale, 1f);
    }
}
