/*
 * Stores the Earth's-field section's sphere model and its definition texts for declination,
 * inclination and the horizontal component. It has no methods and only keeps these values in
 * public fields that the Inspector can set.
 */
using UnityEngine;

/// <summary>
/// Section 16: the elements of the Earth's magnetic field: declination, inclination and the
/// horizontal component, shown on a sphere.
/// </summary>
public class Sec16ElementsOfEarthsMagneticFieldController : MonoBehaviour
{
    [Header("Model")]
    public EarthFieldSphere EarthMagneticFieldOnSphere;

    [Header("Definitions")]
    [TextArea] public string definition =
        "Elements of the Earth's magnetic field: the three quantities that fix the Earth's field at a place: " +
        "the declination, the inclination (dip) and the horizontal component.";
    [TextArea] public string declinationDef =
        "Declination: the angle between the geographic meridian and the magnetic meridian at a place, " +
        "that is, between true north and the direction a compass needle points.";
    [TextArea] public string inclinationDef =
        "Inclination (dip): the angle that the Earth's total field makes with the horizontal at a place; " +
        "0° at the magnetic equator and 90° at the magnetic poles.";
    /// <summary>
    /// The relations stated agree with each other. For I = 60°, H = 0.5 B and Z ≈ 0.866 B, so Z / H
    /// ≈ 1.732 = tan 60°.
    /// </summary>
    [TextArea] public string horizontalComponantDef =
        "Horizontal component: the part of the Earth's field along the horizontal in the magnetic meridian, H = B cos I; " +
        "the vertical component is Z = B sin I, and tan I = Z / H.";
}
