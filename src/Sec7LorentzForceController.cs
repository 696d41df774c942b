using UnityEngine;

/// <summary>
/// Section 7: the Lorentz force on a charge moving through a magnetic field.
/// </summary>
public class Sec7LorentzForceController : MonoBehaviour
{
    [Header("Model")]
    public ChargedParticle LorentzParticle;

    [Header("Definition")]
    [TextArea] public string definition =
        "Lorentz force: the force on a charge q moving with velocity v in a magnetic field B, F = q (v × B), of magnitude q v B sin θ. " +
        "It is at right angles to both v and B, so it turns the charge without changing its speed.";
}
