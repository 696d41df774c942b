using TMPro;
using UnityEngine;

/// <summary>
/// The circuit model that the circuit current and electric power sections share: three circuits
/// (single resistor, two in series, two in parallel), one shown at a time, with a label for each
/// value the screen passes.
/// </summary>
public abstract class CircuitModelController : MonoBehaviour
{
    [Header("Circuits (0 single, 1 series, 2 parallel)")]
    [SerializeField] private GameObject[] circuits;

    [Header("Labels")]
    [SerializeField] private TMP_Text resistorText;
    [SerializeField] private TMP_Text seriesResistor2Text;
    [SerializeField] private TMP_Text parallelResistor1Text;
    [SerializeField] private TMP_Text parallelResistor2Text;
    [SerializeField] private TMP_Text internalResistorText;
    [SerializeField] private TMP_Text currentText;

    public void SetCurrentCicuitType(int type)
    {
        for (int i = 0; i < circuits.Length; i++)
        {
            circuits[i].SetActive(i == type);
        }
    }

    // A value left null keeps its label as it was.
    protected void ShowValues(float? resistorValue, float? seriesResistor2Value, float? parallelResistor1Value,
        float? parallelResistor2Value, float? internalResistorValue, float? currentValue)
    {
        Show(resistorText, resistorValue, "Ω");
        Show(seriesResistor2Text, seriesResistor2Value, "Ω");
        Show(parallelResistor1Text, parallelResistor1Value, "Ω");
        Show(parallelResistor2Text, parallelResistor2Value, "Ω");
        Show(internalResistorText, internalResistorValue, "Ω");
        Show(currentText, currentValue, "A");
    }

    protected static void Show(TMP_Text label, float? value, string unit)
    {
        if (value.HasValue)
            label.text = $"{value.Value:F2} {unit}";
    }
}
