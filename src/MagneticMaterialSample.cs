using UnityEngine;

/// <summary>
/// A sample of material in a field along its local x axis: its atomic moments (arrows) line up as
/// its class of magnetism has them. Diamagnetic: weak and against the field; paramagnetic: weak and
/// along it; ferromagnetic: strong and along it; antiferromagnetic: equal and alternating, so they
/// cancel; ferrimagnetic: unequal and alternating, so a net moment is left along the field.
/// </summary>
public class MagneticMaterialSample : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private Transform[] atomicMoments;
    [SerializeField] private float weakMoment = 0.3f;
    [SerializeField] private float ferriMinorityMoment = 0.5f;

    private SimpleMagneticType type;

    public SimpleMagneticType materialType
    {
        get => type;
        set
        {
            type = value;
            for (int i = 0; i < atomicMoments.Length; i++)
            {
                bool odd = i % 2 == 1;
                bool against = type == SimpleMagneticType.Diamagnetic
                               || (odd && (type == SimpleMagneticType.Antiferromagnetic || type == SimpleMagneticType.Ferrimagnetic));
                float size = type == SimpleMagneticType.Diamagnetic || type == SimpleMagneticType.Paramagnetic ? weakMoment
                    : odd && type == SimpleMagneticType.Ferrimagnetic ? ferriMinorityMoment : 1f;
                atomicMoments[i].localRotation = Quaternion.Euler(0f, 0f, against ? 180f : 0f);
                atomicMoments[i].localScale = new Vector3(size, 1f, 1f);
            }
        }
    }
}
