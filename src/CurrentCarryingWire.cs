using UnityEngine;

/// <summary>
/// The wire of the Biot–Savart application section: a straight wire or a circular loop.
/// </summary>
public class CurrentCarryingWire : MonoBehaviour
{
    [Header("Scene")]
    [SerializeField] private GameObject straightWire;
    [SerializeField] private GameObject circularWire;

    public void SetWireType(WireType wireType)
    {
        straightWire.SetActive(wireType == WireType.Straight);
        circularWire.SetActive(wireType == WireType.Circular);
    }
}
