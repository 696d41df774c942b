/// <summary>
/// Formulas of the circuit current section, in the order of its formula dropdown.
/// </summary>
public enum CircuitElectricCurrentFormula
{
    Current,
    EMF,
    Resistance,
    InternalResistance,
    Voltage,
    InternalVoltage,
    EqualResistanceSeries,
    EqualResistanceParallel
}
