using UnityEngine;

/// <summary>
/// Section 2: the magnetic field, shown by the force it exerts on a moving charge.
/// </summary>
public class Sec2MagneticFieldController : MonoBehaviour
{
    [Header("Model")]
    public ChargedParticle LorentzParticle;

    [Header("Definition")]
    [TextArea] public string definition =
        "Magnetic field: the region around a magnet or a current in which a moving charge feels a force. " +
        "Its strength B is the force on a unit charge moving at unit speed at right angles to the field: B = F / (q v sin θ), in tesla (T).";
}
