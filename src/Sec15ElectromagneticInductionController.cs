using UnityEngine;

/// <summary>
/// Section 15: electromagnetic induction. The section's manager shows its definition; the magnet,
/// coil and galvanometer are the scene's own.
/// </summary>
public class Sec15ElectromagneticInductionController : MonoBehaviour
{
    [Header("Definition")]
    [TextArea] public string definition =
        "Electromagnetic induction: when the magnetic flux through a coil changes, an emf is induced in it, ε = −N dΦ/dt (Faraday's law). " +
        "The induced current flows so as to oppose the change that causes it (Lenz's law).";
}
