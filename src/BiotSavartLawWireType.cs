/// <summary>
/// The wire shapes the Biot–Savart section can show.
/// </summary>
public enum BiotSavartLawWireType
{
    CurvedWire,
    StraightWire,
    RoundLoopWire
}
