using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Draws both input vectors and a result as segments from the origin in the XY plane. It also
/// handles pinch zoom and dragging of the two vector tips.
/// </summary>
public class GraphSystems : MonoBehaviour
{
    [Header("Vector Inputs")]
    public InputField Vector1X;
    public InputField Vector1Y;
    public InputField Vector2X;
    public InputField Vector2Y;

    [Header("UI Output")]
    public Text ResultText;

    [Header("Line Renderer for Visualization")]
    public LineRenderer LineRenderer1;
    public LineRenderer LineRenderer2;
    public LineRenderer ResultLineRenderer;

    [Header("Zoom Settings")]
    public Camera MainCamera;
    public float ZoomSpeed = 1f;
    public float MinZoom = 5f;
    public float MaxZoom = 20f;

    // Flags to indicate if we are dragging the vectors
    private bool isDraggingVector1 = false;
    private bool isDraggingVector2 = false;

    void Start()
    {
        // Initialize the line renderers
        LineRenderer1.positionCount = 2;
        // Index 0 is the origin and index 1 the tip; HandleDrag reads and moves index 1.
        LineRenderer2.positionCount = 2;
        ResultLineRenderer.positionCount = 2;
    }

    void Update()
    {
        // Handle Zoom and Drag logic
        HandleZoom();
        HandleDrag();
    }

    // Function to handle vector addition when button is clicked
    public void OnAddButtonClicked()
    {
        Vector2 vector1 = GetVectorFromInput(Vector1X, Vector1Y);
        Vector2 vector2 = GetVectorFromInput(Vector2X, Vector2Y);

        Vector2 result = vector1 + vector2;

        DisplayResult(vector1, vector2, result, "Addition");
    }

    // Function to handle vector subtraction when button is clicked
    public void OnSubtractButtonClicked()
    {
        Vector2 vector1 = GetVectorFromInput(Vector1X, Vector1Y);
        Vector2 vector2 = GetVectorFromInput(Vector2X, Vector2Y);

        // Order matters: (3, 1) - (1, 2) gives (2, -1).
        Vector2 result = vector1 - vector2;

        DisplayResult(vector1, vector2, result, "Subtraction");
    }

    // Helper function to get the vector from input fields
    private Vector2 GetVectorFromInput(InputField xInput, InputField yInput)
    {
        // An empty or non-numeric field makes float.Parse throw. The calling button handler stops
        // before anything is drawn or shown.
        float x = float.Parse(xInput.text);
        float y = float.Parse(yInput.text);
        return new Vector2(x, y);
    }

    // Function to display the result and graph both vectors and the result
    private void DisplayResult(Vector2 vector1, Vector2 vector2, Vector2 result, string operation)
    {
        // Vector 1
        LineRenderer1.SetPosition(0, Vector3.zero);
        // z is fixed at 0 so the lines lie in the plane the drag code works in.
        LineRenderer1.SetPosition(1, new Vector3(vector1.x, vector1.y, 0));

        // Vector 2
        LineRenderer2.SetPosition(0, Vector3.zero);
        LineRenderer2.SetPosition(1, new Vector3(vector2.x, vector2.y, 0));

        // Result Vector
        ResultLineRenderer.SetPosition(0, Vector3.zero);
        ResultLineRenderer.SetPosition(1, new Vector3(result.x, result.y, 0));

        // Display the operation result
        ResultText.text = $"{operation} Result: ({result.x}, {result.y})";
    }

    // Handle zooming logic using pinch gesture
    private void HandleZoom()
    {
        // A pinch needs exactly two touches; otherwise the delta is 0 but the clamp still runs.
        float zoomDelta = Input.touchCount == 2 ? GetTouchZoomDelta() : 0f;
        // Spreading the fingers gives a negative delta, which lowers orthographicSize (zooms in). A
        // 20 px spread with ZoomSpeed 1 takes 20 off before the clamp.
        MainCamera.orthographicSize += zoomDelta * ZoomSpeed;
        MainCamera.orthographicSize = Mathf.Clamp(MainCamera.orthographicSize, MinZoom, MaxZoom);
    }

    // Handle dragging the tips of vectors with mouse or touch
    private void HandleDrag()
    {
        // Mouse dragging logic
        if (Input.GetMouseButtonDown(0))  // Left mouse button or touch
        {
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Distance drops z. With an orthographic camera, x and y do not depend on
            // mousePosition's z. The hit radius is 0.5 world units, and vector 1 wins when both
            // tips overlap.
            if (Vector2.Distance(touchPos, LineRenderer1.GetPosition(1)) < 0.5f)
                isDraggingVector1 = true;
            else if (Vector2.Distance(touchPos, LineRenderer2.GetPosition(1)) < 0.5f)
                isDraggingVector2 = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isDraggingVector1 = false;
            isDraggingVector2 = false;
        }

        // Move vectors while dragging
        if (isDraggingVector1)
        {
            // Only the drawn tip moves. The input fields and the result line keep their values
            // until a button is pressed again.
            Vector3 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            LineRenderer1.SetPosition(1, new Vector3(newPos.x, newPos.y, 0));
        }

        if (isDraggingVector2)
        {
            Vector3 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            LineRenderer2.SetPosition(1, new Vector3(newPos.x, newPos.y, 0));
        }
    }

    // Calculate zoom delta based on pinch gesture (for mobile)
    private float GetTouchZoomDelta()
    {
        Touch touch0 = Input.GetTouch(0);
        Touch touch1 = Input.GetTouch(1);

        // The previous finger positions are rebuilt from this frame's deltaPosition.
        Vector2 prevTouch0 = touch0.position - touch0.deltaPosition;
        Vector2 prevTouch1 = touch1.position - touch1.deltaPosition;

        float prevTouchDist = (prevTouch0 - prevTouch1).magnitude;
        float touchDist = (touch0.position - touch1.position).magnitude;

        // Fingers 100 px apart last frame and 120 px now give -20.
        return prevTouchDist - touchDist;
    }
    /// <summary>
    /// For (3, 1) and (1, 2) the result is 3·1 + 1·2 = 5.
    /// </summary>
    public void OnDotProductButtonClicked()
    {
        // Get the vectors from input fields
        Vector2 vector1 = GetVectorFromInput(Vector1X, Vector1Y);
        Vector2 vector2 = GetVectorFromInput(Vector2X, Vector2Y);

        // Perform the dot product operation
        float dotProduct = Vector2.Dot(vector1, vector2);

        // Display the result
        ResultText.text = $"Dot Product Result: {dotProduct}";
    }

    /// <summary>
    /// With z = 0 only the z component can be non-zero: x1·y2 − y1·x2. For example, (3, 1) × (1, 2)
    /// = (0, 0, 5).
    /// </summary>
    public void OnCrossProductButtonClicked()
    {
        // Get the vectors from input fields
        Vector3 vector1 = new Vector3(float.Parse(Vector1X.text), float.Parse(Vector1Y.text), 0);
        Vector3 vector2 = new Vector3(float.Parse(Vector2X.text), float.Parse(Vector2Y.text), 0);

        // Perform the cross product operation (in 3D space)
        Vector3 crossProduct = Vector3.Cross(vector1, vector2);

        // Display the result
        ResultText.text = $"Cross Product Result: ({crossProduct.x}, {crossProduct.y}, {crossProduct.z})";
    }

}
