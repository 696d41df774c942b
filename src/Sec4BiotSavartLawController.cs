using UnityEngine;

/// <summary>
/// Section 4: the Biot–Savart law, shown on a curved wire, a straight wire or a round loop.
/// </summary>
public class Sec4BiotSavartLawController : MonoBehaviour
{
    [Header("Scene")]
    [Tooltip("One model per BiotSavartLawWireType, in its order")]
    [SerializeField] private GameObject[] wireModels;

    [Header("Definition")]
    [TextArea] public string definition =
        "Biot–Savart law: a short element dL of a wire carrying current I produces at distance r a field dB = (μ0 / 4π) I dL sin θ / r², " +
        "at right angles to both dL and r.";

    public void SetWireType(BiotSavartLawWireType wireType)
    {
        for (int i = 0; i < wireModels.Length; i++)
        {
            wireModels[i].SetActive(i == (int)wireType);
        }
    }
}
