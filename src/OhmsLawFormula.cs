/// <summary>
/// Formulas of the Ohm's law section, in the order of its formula dropdown.
/// </summary>
public enum OhmsLawFormula
{
    Resistance,
    Current,
    Voltage
}
