using TMPro;
using UnityEngine;

/// <summary>
/// Electric power model: the circuit model with the voltage across the circuit.
/// </summary>
public class Sec5ElectricPowerController : CircuitModelController
{
    [SerializeField] private TMP_Text voltageText;

    public void SetResistorVoltageCurrentValue(float? resistorValue = null, float? seriesResistor2Value = null,
        float? parallelResistor1Value = null, float? parallelResistor2Value = null,
        float? internalResistorValue = null, float? voltageValue = null, float? currentValue = null)
    {
        ShowValues(resistorValue, seriesResistor2Value, parallelResistor1Value, parallelResistor2Value, internalResistorValue, currentValue);
        Show(voltageText, voltageValue, "V");
    }
}
