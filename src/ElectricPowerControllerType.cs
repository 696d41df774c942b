/// <summary>
/// Formulas of the electric power section, in the order of its formula dropdown.
/// </summary>
public enum ElectricPowerControllerType
{
    WorkDone,
    WorkeDoneCurrent,
    WorkDoneResistance,
    WorkeDoneVoltage,
    WorkDonePower,
    Power,
    PowerCharge,
    PowerCurrent,
    PowerResistance,
    PowerVoltage,
    Current,
    Resistance,
    ResistanceSeries,
    ResistanceParallel
}
