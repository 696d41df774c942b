using UnityEngine;

/// <summary>
/// Scaled by deltaTime, so the spin is frame-rate independent: at 10 degrees per second one turn
/// takes 36 seconds.
/// </summary>
public class RotateEarth : MonoBehaviour
{
    // Rotation speed (degrees per second)
    public float rotationSpeed = 10f;

    // Update is called once per frame
    void Update()
    {
        // Rotate around the Z-axis to spin the Earth like a clock
        transform.Rotate(Vector3.back, rotationSpeed * Time.deltaTime);
    }
}
