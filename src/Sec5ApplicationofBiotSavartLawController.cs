using UnityEngine;

/// <summary>
/// Section 5: the Biot–Savart law applied to a long straight wire, B = μ0 I / (2π r), and to the
/// centre of a circular loop, B = μ0 I / (2 r). The result goes to the text field it is given.
/// </summary>
public class Sec5ApplicationofBiotSavartLawController : MonoBehaviour
{
    [Header("Model")]
    public CurrentCarryingWire UsageOfBiotSavatLaw;

    [Header("Circuit")]
    [SerializeField] private float current = 5f;
    [Tooltip("Distance from the straight wire, or radius of the loop, in metres")]
    [SerializeField] private float radius = 0.05f;

    private const float Mu0 = 4e-7f * Mathf.PI;

    // 0 straight, 1 circular.
    private int wireType;
    // 0 off, 1 on, 2 on and reversed.
    private int state;
    private UITMPTextGUIs textField;

    public void SetWireType(int type)
    {
        wireType = type;
        ShowField();
    }

    public void SetTextField(UITMPTextGUIs field)
    {
        textField = field;
        ShowField();
    }

    /// <summary>
    /// Steps off → on → reversed → off and returns the new state.
    /// </summary>
    public int StartStopCurrent()
    {
        state = (state + 1) % 3;
        ShowField();
        return state;
    }

    private void ShowField()
    {
        if (textField == null)
            return;

        float i = state == 0 ? 0f : state == 1 ? current : -current;
        float b = wireType == 0 ? Mu0 * i / (2f * Mathf.PI * radius) : Mu0 * i / (2f * radius);
        textField.SetTexts($"B = {b * 1e6f:F3} μT");
    }
}
