using UnityEngine;

/// <summary>
/// Section 19: the hysteresis loop of a ferromagnet, B against H, drawn on the graph with the
/// B = μ0 H line of vacuum beside it for comparison.
/// </summary>
public class Sec19HysteresisLoopController : MonoBehaviour
{
    [Header("Graph")]
    [SerializeField] private LineRenderer loopLine;
    [SerializeField] private LineRenderer vacuumLine;
    [SerializeField] private int pointsPerBranch = 50;
    [SerializeField] private float graphHalfWidth = 4f;
    [SerializeField] private float graphHalfHeight = 3f;

    [Header("Material")]
    [Tooltip("Saturation field, T")]
    [SerializeField] private float saturation = 1.5f;
    [Tooltip("Coercivity, A/m")]
    [SerializeField] private float coercivity = 100f;
    [SerializeField] private float maxH = 1000f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Hysteresis: the magnetisation of a ferromagnet lags behind the magnetising field H. Taking H up, down and back traces a closed B–H loop, " +
        "with retentivity (B left at H = 0) and coercivity (H needed to bring B to zero). The area of the loop is the energy lost per cycle.";

    private void Awake()
    {
        // The upper branch is traced as H falls, the lower as it rises again.
        loopLine.positionCount = 2 * pointsPerBranch;
        for (int i = 0; i < pointsPerBranch; i++)
        {
            float h = Mathf.Lerp(maxH, -maxH, i / (pointsPerBranch - 1f));
            loopLine.SetPosition(i, Point(h, Branch(h + coercivity)));
            loopLine.SetPosition(pointsPerBranch + i, Point(-h, Branch(-h - coercivity)));
        }

        vacuumLine.positionCount = 2;
        vacuumLine.SetPosition(0, Point(-maxH, -4e-7f * Mathf.PI * maxH));
        vacuumLine.SetPosition(1, Point(maxH, 4e-7f * Mathf.PI * maxH));
        vacuumLine.gameObject.SetActive(false);
    }

    private float Branch(float h)
    {
        return saturation * (float)System.Math.Tanh(3f * h / maxH);
    }

    private Vector3 Point(float h, float b)
    {
        return new Vector3(h / maxH * graphHalfWidth, b / saturation * graphHalfHeight, 0f);
    }

    public void SetBvH(bool on)
    {
        vacuumLine.gameObject.SetActive(on);
    }
}
