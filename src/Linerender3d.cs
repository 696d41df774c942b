using Unity.Cinemachine;
using UnityEngine;

/// <summary>
/// Draws a line between two transforms and scales its width with the camera's distance from the
/// start point.
/// </summary>
public class Linerender3d : MonoBehaviour
{

    public Transform startPoint; // The starting point of the line
    public Transform endPoint;   // The ending point of the line
    public float lineWidth = 0.05f; // Width of the line
    public CinemachineCamera mainCamera;
    private LineRenderer lineRenderer;

    void Start()
    {
        // Get the LineRenderer component or add one if it's missing
        lineRenderer = GetComponent<LineRenderer>();
        if (lineRenderer == null)
        {
            lineRenderer = gameObject.AddComponent<LineRenderer>();
        }

        // Configure the LineRenderer
        lineRenderer.positionCount = 2; // Two points in the line
        lineRenderer.useWorldSpace = true; // Use world space for positions

        // A new material is created once in Start for this line renderer.
        lineRenderer.material = new Material(Shader.Find("Sprites/Default")); // Default material
        lineRenderer.startColor = Color.white;
        lineRenderer.endColor = Color.white;
    }

    void Update()
    {
        // Update the LineRenderer positions based on the start and end points
        lineRenderer.SetPosition(0, startPoint.position); // Set start point
        lineRenderer.SetPosition(1, endPoint.position);   // Set end point

        // Adjust line width dynamically based on the camera's distance
        float distance = Vector3.Distance(startPoint.position, mainCamera.transform.position);
        // Width grows linearly with distance: width 0.05 at 10 units from the camera gives 0.05 *
        // 10 * 0.1 = 0.05.
        lineRenderer.startWidth = lineWidth * distance * 0.1f;
        lineRenderer.endWidth = lineWidth * distance * 0.1f;
    }
}
