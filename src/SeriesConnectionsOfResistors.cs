using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Series resistor model: resistors placed end to end along x, added or removed one at a time.
/// </summary>
public class SeriesConnectionsOfResistors : MonoBehaviour
{
    [Header("Resistors")]
    [SerializeField] private GameObject resistorPrefab;
    [SerializeField] private Transform resistorHolder;
    [SerializeField] private float spacing = 1f;
    [SerializeField] private int maxResistors = 6;

    private readonly List<GameObject> resistors = new List<GameObject>();

    // The direction in which each new resistor is placed.
    protected virtual Vector3 Axis => Vector3.right;

    // Adds one resistor for a positive delta and removes the last for a negative one, within
    // 0..maxResistors; returns how many there are now.
    public int AddDiscardCapacitors(int delta)
    {
        if (delta > 0 && resistors.Count < maxResistors)
        {
            GameObject resistor = Instantiate(resistorPrefab, resistorHolder);
            resistor.transform.localPosition = Axis * (resistors.Count * spacing);
            resistors.Add(resistor);
        }
        else if (delta < 0 && resistors.Count > 0)
        {
            Destroy(resistors[resistors.Count - 1]);
            resistors.RemoveAt(resistors.Count - 1);
        }
        return resistors.Count;
    }
}
