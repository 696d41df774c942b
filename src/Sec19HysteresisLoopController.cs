using UnityEngine;

/// <summary>
/// Section 19: the hysteresis loop of a ferromagnet, B against H, on the scene's graph; the
/// B = μ0 H line of vacuum is shown beside it on demand.
/// </summary>
public class Sec19HysteresisLoopController : MonoBehaviour
{
    [Header("Graph")]
    [SerializeField] private LineRenderer vacuumLine;

    [Header("Definition")]
    [TextArea] public string definition =
        "Hysteresis: the magnetisation of a ferromagnet lags behind the magnetising field H. Taking H up, down and back traces a closed B–H loop, " +
        "with retentivity (B left at H = 0) and coercivity (H needed to bring B to zero). The area of the loop is the energy lost per cycle.";

    public void SetBvH(bool on)
    {
        vacuumLine.gameObject.SetActive(on);
    }
}
