using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parallel resistor model: resistors stacked side by side along y between the same two rails,
/// added or removed one at a time.
/// </summary>
public class ParallelConnectionsOfResistors : MonoBehaviour
{
    [Header("Resistors")]
    [SerializeField] private GameObject resistorPrefab;
    [SerializeField] private Transform resistorHolder;
    [SerializeField] private float spacing = 1f;
    [SerializeField] private int maxResistors = 6;

    private readonly List<GameObject> resistors = new List<GameObject>();

    // Adds one resistor for a positive delta and removes the last for a negative one, within
    // 0..maxResistors; returns how many there are now.
    public int AddDiscardCapacitors(int delta)
    {
        if (delta > 0 && resistors.Count < maxResistors)
        {
            GameObject resistor = Instantiate(resistorPrefab, resistorHolder);
            resistor.transform.localPosition = new Vector3(0f, resistors.Count * spacing, 0f);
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
