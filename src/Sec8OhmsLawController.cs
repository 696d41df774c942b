using TMPro;
using UnityEngine;

/// <summary>
/// Ohm's law model: a voltmeter whose needle swings with the voltage (0 to 1 of its scale) and a
/// label for the resistor's resistance.
/// </summary>
public class Sec8OhmsLawController : MonoBehaviour
{
    [Header("Definition")]
    public string definition = "Ohm's law: at a fixed temperature, the current through a conductor is proportional to the voltage across it, V = IR.";

    [Header("Voltmeter")]
    [SerializeField] private Transform needle;
    [SerializeField] private float zeroAngle = 60f;
    [SerializeField] private float fullAngle = -60f;

    [Header("Resistor")]
    [SerializeField] private TMP_Text resistanceText;

    public void SetVoltage(float fraction)
    {
        needle.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(zeroAngle, fullAngle, fraction));
    }

    public void SetResistivity(float resistance)
    {
        resistanceText.text = $"{resistance:F2} Ω";
    }
}
