/// <summary>
/// The wire shapes the Biot–Savart application section works out the field for.
/// </summary>
public enum WireType
{
    Straight,
    Circular
}
