/*
 * Holds a LineManager1 reference and two definition strings set in the inspector.
 */
using UnityEngine;

public class Section1Controller : MonoBehaviour
{
    public LineManager1 lineManager;

    public string displacementDefinition;
    public string distanceDefinition;
}
