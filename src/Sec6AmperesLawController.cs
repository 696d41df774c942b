using UnityEngine;

/// <summary>
/// Section 6: Ampère's law around a long straight current. The Amperian circle of radius r passes
/// through the calculation point, and the field arrow there is B = μ0 I / (2π r) long, in μT.
/// </summary>
public class Sec6AmperesLawController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private Transform calculationPoint;
    [SerializeField] private Transform amperianLoop;
    [SerializeField] private Transform fieldArrow;

    [Header("Circuit")]
    [SerializeField] private float current = 1f;
    [SerializeField] private float radius = 1f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Ampère's law: the line integral of B around any closed path equals μ0 times the current threading it, ∮B·dl = μ0 I. " +
        "For a long straight wire this gives B = μ0 I / (2π r).";

    public void SetCurrentFlow(float value)
    {
        current = value;
        Apply();
    }

    public void SetMagneticpointCalculationPoint(float value)
    {
        radius = value;
        Apply();
    }

    private void Apply()
    {
        float b = 4e-7f * Mathf.PI * current / (2f * Mathf.PI * radius);
        calculationPoint.localPosition = new Vector3(radius, 0f, 0f);
        amperianLoop.localScale = new Vector3(2f * radius, amperianLoop.localScale.y, 2f * radius);
        fieldArrow.localScale = new Vector3(1f, 1f, b * 1e6f);
    }
}
