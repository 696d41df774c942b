/// <summary>
/// The classes of magnetic material; the names fill the material dropdown, so the values run
/// 0..n-1 in the order of the section's definitions.
/// </summary>
public enum SimpleMagneticType
{
    Diamagnetic,
    Paramagnetic,
    Ferromagnetic,
    Antiferromagnetic,
    Ferrimagnetic
}
