using UnityEngine;

/// <summary>
/// Section 1: Oersted's experiment. A current in a wire deflects the compass needle under it; the
/// needle settles along the sum of the wire's field and the Earth's horizontal field.
/// </summary>
public class Sec1OerstedExperimentController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private Transform compassNeedle;

    [Header("Circuit")]
    [SerializeField] private float current = 5f;
    [SerializeField] private float wireDistance = 0.02f;
    [SerializeField] private float earthHorizontalField = 4e-5f;

    [Header("Definition")]
    [TextArea] public string definition =
        "Oersted's experiment: a compass needle under a wire turns when a current flows in the wire, and turns the other way when the current is reversed. " +
        "A current produces a magnetic field around it.";

    // 0 off, 1 on, 2 on and reversed.
    private int state;

    /// <summary>
    /// Steps off → on → reversed → off and returns the new state.
    /// </summary>
    public int StartStopCurrent()
    {
        state = (state + 1) % 3;
        float wireField = 2e-7f * current / wireDistance;
        float deflection = Mathf.Atan2(wireField, earthHorizontalField) * Mathf.Rad2Deg;
        compassNeedle.localRotation = Quaternion.Euler(0f, state == 0 ? 0f : state == 1 ? deflection : -deflection, 0f);
        return state;
    }
}
