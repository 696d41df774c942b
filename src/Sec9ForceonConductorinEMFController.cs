using UnityEngine;

/// <summary>
/// Section 9: the force F = B I L on a conductor hung between magnet poles. With current the rod
/// swings out until tan θ = F / (m g); reversing the current swings it the other way.
/// </summary>
public class Sec9ForceonConductorinEMFController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private Transform conductor;

    [Header("Circuit")]
    [SerializeField] private float current = 2f;
    [SerializeField] private float length = 0.1f;
    [SerializeField] private float magneticField = 0.5f;
    [SerializeField] private float mass = 0.01f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Force on a current-carrying conductor in a magnetic field: a conductor of length L carrying current I in a field B " +
        "feels a force F = B I L sin θ, its direction given by Fleming's left-hand rule.";

    // 0 off, 1 on, 2 on and reversed.
    private int state;

    /// <summary>
    /// Steps off → on → reversed → off and returns the new state.
    /// </summary>
    public int StartStopCurrent()
    {
        state = (state + 1) % 3;
        float force = (state == 0 ? 0f : state == 1 ? 1f : -1f) * magneticField * current * length;
        conductor.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(force, mass * 9.81f) * Mathf.Rad2Deg);
        return state;
    }
}
