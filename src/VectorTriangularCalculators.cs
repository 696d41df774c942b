using UnityEngine;

/// <summary>
/// Logs |r1 + r2| and the angle between r1 and r2, and draws their head-to-tail triangle in the
/// Scene view.
/// </summary>
public class VectorTriangularCalculators : MonoBehaviour
{
    public Vector2 r1 = new Vector2(-3f, 1f);
    public Vector2 r2 = new Vector2(1f, 2f);

    void Start()
    {
        // --- Add r1 + r2 ---
        Vector2 sum = r1 + r2;

        // --- Calculate magnitude ---
        // With the defaults, the sum is (-2, 3), so magSum is √13 ≈ 3.61.
        float magSum = sum.magnitude;

        // --- Angle between vectors ---
        float angleBetween = Vector2.Angle(r1, r2); // in degrees

        // --- Print to Console ---
        Debug.Log($"|r1 + r2| = {magSum:F2}");
        // Vector2.Angle is unsigned, 0 to 180. With the defaults, the dot product is -1 and the
        // angle is about 98.13°.
        Debug.Log($"Angle θ = {angleBetween:F2}°");
    }

    // --- Draw vectors for visual reference ---
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(Vector3.zero, new Vector3(r1.x, r1.y, 0));
        Gizmos.color = Color.blue;
        // Blue starts at r1's tip, so red, blue and the black sum close the triangle.
        Gizmos.DrawLine(new Vector3(r1.x, r1.y, 0), new Vector3(r1.x + r2.x, r1.y + r2.y, 0));
        Gizmos.color = Color.black;
        Gizmos.DrawLine(Vector3.zero, new Vector3(r1.x + r2.x, r1.y + r2.y, 0));
    }
}
