/// <summary>
/// Formulas of the electric current section, in the order of its formula dropdown.
/// </summary>
public enum ElectricCurrent
{
    Current,
    Charge,
    Time,
    Charge_Electron
}
