using UnityEngine;

/// <summary>
/// Parallel resistor model: resistors stacked side by side along y between the same two rails,
/// added or removed one at a time.
/// </summary>
public class ParallelConnectionsOfResistors : SeriesConnectionsOfResistors
{
    protected override Vector3 Axis => Vector3.up;
}
