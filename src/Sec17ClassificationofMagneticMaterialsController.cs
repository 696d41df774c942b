/*
 * Stores the magnetic-materials section's sample model and one definition text for each of the
 * five classes. It has no methods of its own; the sample redraws its atomic moments whenever its
 * materialType property is set.
 */
using UnityEngine;

/// <summary>
/// Section 17: the classes of magnetic material, shown on a sample whose class is picked.
/// </summary>
public class Sec17ClassificationofMagneticMaterialsController : MonoBehaviour
{
    [Header("Model")]
    public MagneticMaterialSample MagneticMaterialResponse;

    [Header("Definitions")]
    [TextArea] public string definition =
        "Classification of magnetic materials: by how they respond to a magnetic field, materials are diamagnetic, paramagnetic, " +
        "ferromagnetic, antiferromagnetic or ferrimagnetic.";
    [TextArea] public string diaDef =
        "Diamagnetic materials (bismuth, copper, water) are weakly magnetised against the applied field and are slightly repelled by a magnet; " +
        "their susceptibility is small and negative.";
    [TextArea] public string paraDef =
        "Paramagnetic materials (aluminium, platinum, oxygen) have atomic moments that line up weakly along the applied field, " +
        "so they are slightly attracted; their susceptibility is small and positive.";
    [TextArea] public string ferroDef =
        "Ferromagnetic materials (iron, cobalt, nickel) have domains whose moments line up strongly along the field, " +
        "so they are strongly attracted and can stay magnetised; their susceptibility is large and positive.";
    /// <summary>
    /// This text matches the sample's antiferromagnetic layout: odd-indexed moments turn 180° at
    /// full size, so each neighbouring pair cancels.
    /// </summary>
    [TextArea] public string antiFerroDef =
        "Antiferromagnetic materials (manganese oxide, chromium) have neighbouring atomic moments of equal size pointing in opposite directions, " +
        "so the moments cancel and there is no net magnetisation.";
    /// <summary>
    /// In the sample's ferrimagnetic layout, the odd moments are reversed and scaled to
    /// ferriMinorityMoment, which is 0.5 by default. Each pair therefore leaves 1 − 0.5 = 0.5 along
    /// the field.
    /// </summary>
    [TextArea] public string ferriDef =
        "Ferrimagnetic materials (ferrites, magnetite) have neighbouring atomic moments pointing in opposite directions but of unequal size, " +
        "so a net magnetisation remains.";
}
