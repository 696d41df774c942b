using UnityEngine;

/// <summary>
/// Section 18: magnetic domains. Without a magnet each domain points its own way; with the magnet
/// beside the sample the domains turn along its field.
/// </summary>
public class Sec18MagneticDomainController : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private GameObject magnet;
    [SerializeField] private Transform[] domains;

    [Header("Definition")]
    [TextArea] public string definition =
        "Magnetic domain: a small region of a ferromagnetic material in which all the atomic moments point the same way. " +
        "In an unmagnetised piece the domains point every way and cancel; in a magnetic field they turn and grow along the field, and the piece becomes a magnet.";

    private Quaternion[] ownRotations;

    private void Awake()
    {
        ownRotations = new Quaternion[domains.Length];
        for (int i = 0; i < domains.Length; i++)
        {
            ownRotations[i] = domains[i].localRotation;
        }
    }

    public void SetMagnet(bool on)
    {
        magnet.SetActive(on);
        for (int i = 0; i < domains.Length; i++)
        {
            domains[i].localRotation = on ? Quaternion.identity : ownRotations[i];
        }
    }
}
