/*
 * Draws a line from each listed point to one shared target point and redraws it every frame, so
 * the lines follow the points as they move. All the segments live in a single LineRenderer, sized
 * once in Start.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(LineRenderer))]
public class ConnectPointsWithLineRenderer : MonoBehaviour
{
    public Transform targetPoint;
    public List<Transform> pointsToConnect = new List<Transform>();

    private LineRenderer lineRenderer;
    public Color vectorColor;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();

        if (targetPoint == null || pointsToConnect.Count == 0)
        {
            Debug.LogError("Please assign a target point and points to connect.");
            return;
        }

        // Two positions per point: point i goes at index 2i and the target at 2i+1. Three points
        // give six positions, drawn as one strip, p0-t-p1-t-p2-t, so every point is joined to the
        // target.
        lineRenderer.positionCount = pointsToConnect.Count * 2;
        // The material is made once here; DrawLines runs every frame.
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        DrawLines();
    }

    void DrawLines()
    {
        for (int i = 0; i < pointsToConnect.Count; i++)
        {
            lineRenderer.startWidth = 0.1f;
            lineRenderer.endWidth = 0.1f;

            // Set the line renderer color
            lineRenderer.startColor = vectorColor;
            lineRenderer.endColor = vectorColor;

            // Local positions are passed as they stand, so the drawn ends match the transforms
            // only as the LineRenderer's space allows.
            lineRenderer.SetPosition(i * 2, pointsToConnect[i].localPosition); 
            lineRenderer.SetPosition(i * 2 + 1, targetPoint.localPosition);
        }
    }

    void Update()
    {
        DrawLines(); 
    }
}
