using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives one vector: a line between two draggable sphere ends, with coordinate labels whose format
/// follows a dimension setting shared by every instance.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class LineRendererControllerr : MonoBehaviour
{
    // Assign sphere Transforms in the Inspector
    public LineRenderer lineRenderer;

    public Transform sphere1;
    public Transform sphere2;

    public bool allowX = true;           // Toggle for x-axis
    public bool allowY = true;           // Toggle for y-axis
    public bool allowZ = true;           // Toggle for z-axis
    public float textOffset = 0.5f;      // Offset for positioning the text
    public Color vectorColor = Color.red; // Color for the vector line and text

    // Private variables for handling drag input
    private Transform selectedSphere;

    private Camera mainCamera;
    /// <summary>
    /// Static, so every vector shows the same number of components; 1, 2 or 3 pick a format and any
    /// other value leaves the labels unchanged.
    /// </summary>
    private static int displayDimension = 1;

    private Plane dragPlane;       // Plane facing the camera through the selected sphere
    private Vector3 offset;        // Offset for smooth dragging

    // Optional: Assign UI Text elements to display coordinates
    public TextMeshProUGUI coordinateTextA;

    public TextMeshProUGUI coordinateTextB;
    public string startposString;
    public string endposString;
    public TMP_Text startPosText;
    public TMP_Text endPosText;

    void Start()
    {
        // Overwrites any Inspector assignment with the LineRenderer on this object, which the
        // RequireComponent attribute guarantees exists.
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = 2;
        SetupVisuals();
        mainCamera = Camera.main;

        // Load dimension from PlayerPrefs (if saved previously)
        displayDimension = PlayerPrefs.GetInt("DisplayDimension", displayDimension);
        // Runs after the saved dimension is loaded so the first labels already use it.
        UpdateCoordinateText();
    }

    void Update()
    {
        // The line is only refreshed when both ends are assigned, but the label update below reads
        // both spheres without that check.
        if (sphere1 != null && sphere2 != null)
        {
            lineRenderer.SetPosition(0, sphere1.position);
            lineRenderer.SetPosition(1, sphere2.position);
        }
        HandleTouchInput();
        UpdateCoordinateText();
    }

    void OnDestroy()
    {
        // The material made in SetupVisuals belongs to this vector alone, so it goes with it.
        if (lineRenderer != null) Destroy(lineRenderer.material);
    }

    /// <summary>
    /// Sets the vector (position of spheres) in the main world space.
    /// </summary>
    public void SetVector(Vector3 start, Vector3 end)
    {
        sphere1.position = start;
        sphere2.position = end;
        // Calls Update directly so the line and labels match the new ends in this frame, not the
        // next one; this also runs the drag handling once more.
        Update(); // Immediately update the line renderer and text
    }

    /// <summary>
    /// Gets the current vector (difference between sphere2 and sphere1).
    /// </summary>
    public Vector3 GetVector()
    {
        // The vector is end minus start in world space, so moving both spheres by the same amount
        // leaves it unchanged.
        return (sphere2.position - sphere1.position);
    }

    /// <summary>
    /// Each call builds a new Material, so each vector gets its own instance rather than a shared
    /// asset.
    /// </summary>
    private void SetupVisuals()
    {
        lineRenderer.startWidth = 0.1f;
        lineRenderer.endWidth = 0.1f;

        // Set the line renderer material and color
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        lineRenderer.startColor = vectorColor;
        lineRenderer.endColor = vectorColor;

        // Apply color to text elements
        coordinateTextA.color = vectorColor;
        coordinateTextA.fontSize = 14;
        coordinateTextB.color = vectorColor;
        coordinateTextB.fontSize = 14;
        startPosText.text = startposString;
        endPosText.text = endposString;
    }

    /// <summary>
    /// Handles mouse input for dragging the spheres with restricted coordinates.
    /// </summary>
    private void HandleTouchInput()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform == sphere1 || hit.transform == sphere2)
                {
                    selectedSphere = hit.transform;
                    // The plane faces the camera and passes through the sphere, so dragging moves
                    // it parallel to the screen at its current depth.
                    dragPlane = new Plane(mainCamera.transform.forward, selectedSphere.position);
                    // Keeps the grab point under the cursor, so the sphere does not jump to centre
                    // on it when the drag starts; taken on the plane, so the depth is kept.
                    offset = selectedSphere.position - (dragPlane.Raycast(ray, out float grab) ? ray.GetPoint(grab) : hit.point);
                }
            }
        }

        if (Input.GetMouseButton(0) && selectedSphere != null)
        {
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
            // Raycast returns false when the ray is parallel to the plane or points away from it;
            // the sphere then stays put for that frame.
            if (dragPlane.Raycast(ray, out float distanceToPlane))
            {
                Vector3 newPosition = ray.GetPoint(distanceToPlane) + offset;
                // Starts from the current position so a locked axis keeps its value and only the
                // allowed axes follow the cursor.
                Vector3 restrictedPosition = selectedSphere.position;

                if (allowX)
                {
                    restrictedPosition.x = newPosition.x;
                }

                if (allowY)
                {
                    restrictedPosition.y = newPosition.y;
                }

                if (allowZ)
                {
                    restrictedPosition.z = newPosition.z;
                }

                // Moves a tenth of the way per 0.1 s: at 60 fps it closes about 17% of the gap
                // each frame, so the sphere trails the cursor instead of snapping.
                selectedSphere.position = Vector3.Lerp(selectedSphere.position, restrictedPosition, Time.deltaTime * 10);
            }
        }

        // Release clears the selection even if the press began elsewhere, so the next drag needs a
        // fresh hit on a sphere.
        if (Input.GetMouseButtonUp(0))
        {
            selectedSphere = null;
        }
    }

    /// <summary>
    /// Moves the selected sphere to a new position with constraints applied.
    /// </summary>
    public void UpdatePosition(Vector3 newPosition)
    {
        // Does nothing unless a mouse drag has selected a sphere; unlike the drag it applies the
        // position at once with no easing.
        if (selectedSphere != null)
        {
            Vector3 restrictedPosition = selectedSphere.position;

            if (allowX)
            {
                restrictedPosition.x = newPosition.x;
            }

            if (allowY)
            {
                restrictedPosition.y = newPosition.y;
            }

            if (allowZ)
            {
                restrictedPosition.z = newPosition.z;
            }

            selectedSphere.position = restrictedPosition;

            if (sphere1 != null && sphere2 != null)
            {
                lineRenderer.SetPosition(0, sphere1.position);
                lineRenderer.SetPosition(1, sphere2.position);
            }
        }
    }

    public void SetZeroToPos()
    {
        sphere1.position = new Vector3(0, 0, 0);
        sphere2.position = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Changes the setting for every vector at once and saves it, so Start in a later scene or
    /// session reads it back.
    /// </summary>
    public static void SetGlobalDisplayDimension(int dimension)
    {
        displayDimension = dimension;
        //  Save the dimension so it persists across scenes
        PlayerPrefs.SetInt("DisplayDimension", displayDimension);
        PlayerPrefs.Save();
    }

    public void UpdateCoordinateText()
    {
        // Labels show the parent's local position plus each sphere's local position, not world
        // positions, so they match the world only when no parent above is moved, rotated or
        // scaled.
        Vector3 posA = this.transform.localPosition + sphere1.transform.localPosition;
        Vector3 posB = this.transform.localPosition + sphere2.transform.localPosition;

        // Update text for sphere1
        switch (displayDimension)
        {
            case 1:
                // F1 rounds to one decimal, so 2.46 is shown as 2.5.
                coordinateTextA.text = $"({posA.x:F1})";
                break;

            case 2:
                coordinateTextA.text = $"({posA.x:F1}, {posA.y:F1})";
                break;

            case 3:
                coordinateTextA.text = $"({posA.x:F1}, {posA.y:F1}, {posA.z:F1})";
                break;
        }

        // Update text for sphere2
        switch (displayDimension)
        {
            case 1:
                coordinateTextB.text = $"({posB.x:F1})";
                break;

            case 2:
                coordinateTextB.text = $"({posB.x:F1}, {posB.y:F1})";
                break;

            case 3:
                coordinateTextB.text = $"({posB.x:F1}, {posB.y:F1}, {posB.z:F1})";
                break;
        }

        if (mainCamera != null)
        {
            // Convert sphere2's position to screen position
            Vector3 screenPos = mainCamera.WorldToScreenPoint(sphere2.transform.localPosition + this.transform.localPosition);
        }
    }
}
