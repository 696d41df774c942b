using UnityEngine;

/// <summary>
/// Section 3: magnitude and direction of the electromagnetic force, by Fleming's left-hand rule
/// or Maxwell's corkscrew rule; each rule has its own model.
/// </summary>
public class Sec3MagnitudeDirectionEMFController : MonoBehaviour
{
    [Header("Scene")]
    [Tooltip("0: Fleming's left-hand rule, 1: Maxwell's corkscrew rule")]
    [SerializeField] private GameObject[] ruleModels;

    [Header("Definitions")]
    [TextArea] public string flemmingHandRuleDef =
        "Fleming's left-hand rule: stretch the forefinger, middle finger and thumb of the left hand at right angles. " +
        "If the forefinger points along the field and the middle finger along the current, the thumb points along the force, F = B I L sin θ.";
    [TextArea] public string maxwellCorkHandRuleDef =
        "Maxwell's corkscrew rule: if a right-handed corkscrew is driven forward along the current, " +
        "the turning of its handle gives the direction of the magnetic field lines around the wire.";

    public void SetDirectionCalculationType(int type)
    {
        for (int i = 0; i < ruleModels.Length; i++)
        {
            ruleModels[i].SetActive(i == type);
        }
    }
}
