/*
 * Adds an e.m.f. readout to the inherited circuit model: resistor and current values go through
 * the base class's ShowValues, then the e.m.f. goes to its own text.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Circuit current model: the circuit model with the source's e.m.f.
/// </summary>
public class Sec4CircuitElectricCurrentController : CircuitModelController
{
    [SerializeField] private TMP_Text emfText;

    /// <summary>
    /// Every value defaults to null, so a caller passes only the ones it has.
    /// </summary>
    public void SetResistorVoltageCurrentValue(float? resistorValue = null, float? seriesResistor2Value = null,
        float? parallelResistor1Value = null, float? parallelResistor2Value = null,
        float? internalResistorValue = null, float? emfValue = null, float? currentValue = null)
    {
        ShowValues(resistorValue, seriesResistor2Value, parallelResistor1Value, parallelResistor2Value, internalResistorValue, currentValue);
        Show(emfText, emfValue, "V");
    }
}
