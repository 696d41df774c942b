/// <summary>
/// Formulas of the resistance section, in the order of its formula dropdown.
/// </summary>
public enum EffectOnResistance
{
    Resistance,
    ResistanceRadius,
    Area,
    Radius,
    Length,
    Resistivity
}
