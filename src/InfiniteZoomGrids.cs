/*
 * Zooms the Cinemachine camera with three buttons. Each press steps currentZoom between minZoom
 * and maxZoom, and the lens's orthographic size is the size read at Start divided by that zoom.
 * Methods here also draw debug grid lines, build TextMeshPro labels along both axes under a
 * generated parent, and relabel them with their grid value divided by the zoom. The label methods
 * need Start to have created the parent first.
 */
using System.Collections.Generic;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class InfiniteZoomGrids: MonoBehaviour
{
    [Header("Grid Settings")]
    public float minZoom = 0.5f;
    public float maxZoom = 2f;
    /// <summary>
    /// The zoom factor: 1 is the camera's starting size and 2 halves it. The buttons keep it
    /// between minZoom and maxZoom.
    /// </summary>
    public float currentZoom = 1f;
    public float zoomStep = 0.1f;
    public int gridSize = 10;
    public float gridSpacing = 1f;
    public float axisThickness = 2f;
    public float markingThickness = 1f;

    [Header("Visual Settings")]
    public Color gridColor = new Color(0.5f, 0.5f, 0.5f, 0.3f);
    public Color axisColor = Color.black;
    public Color textColor = Color.black;
    public float fontSize = 0.3f;

    [Header("UI References")]
    public Button zoomInButton;
    public Button zoomOutButton;
    public Button resetButton;

    [SerializeField] private CinemachineCamera virtualCamera;
    private GameObject axisLabelsParent;
    /// <summary>
    /// Every zoom is computed from this starting size rather than from the current size, so
    /// repeated steps never compound.
    /// </summary>
    private float initialOrthoSize;
    /// <summary>
    /// Keyed by the integer grid coordinate of each label, so UpdateAxisValues can find a label's
    /// value from its key alone.
    /// </summary>
    private Dictionary<int, TextMeshPro> xAxisLabels = new Dictionary<int, TextMeshPro>();
    private Dictionary<int, TextMeshPro> yAxisLabels = new Dictionary<int, TextMeshPro>();

    void Start()
    {
        // Replaces the serialized reference with the first camera found. If none is found,
        // initialOrthoSize stays 0.
        virtualCamera = FindObjectOfType<CinemachineCamera>();

        
        
        if (virtualCamera != null)
        {
            initialOrthoSize = virtualCamera.Lens.OrthographicSize;
        }

        zoomInButton.onClick.AddListener(() => ZoomIn());
        zoomOutButton.onClick.AddListener(ZoomOut);
        resetButton.onClick.AddListener(ResetZoom);

        // Labels are parented here. CreateAxisLabels depends on this object, so it has to run
        // after Start.
        axisLabelsParent = new GameObject("AxisLabels");
        axisLabelsParent.transform.SetParent(transform);
    }

    void Update()
    {
    }

    void DrawGrid()
    {
        // Draw main axes
        Debug.DrawLine(new Vector3(-gridSize, 0, 0), new Vector3(gridSize, 0, 0), axisColor);
        Debug.DrawLine(new Vector3(0, -gridSize, 0), new Vector3(0, gridSize, 0), axisColor);

        // Draw grid lines
        float spacing = gridSpacing;
        // x and y step by gridSpacing from -gridSize to gridSize. Lines at 0 are skipped because
        // the axes above already cover them in axisColor. Debug.DrawLine lasts one frame in the
        // Scene view, so this must be called every frame to stay visible.
        for (float x = -gridSize; x <= gridSize; x += spacing)
        {
            for (float y = -gridSize; y <= gridSize; y += spacing)
            {
                // Vertical lines
                if (x != 0)
                    Debug.DrawLine(new Vector3(x, -gridSize, 0), new Vector3(x, gridSize, 0), gridColor);

                // Horizontal lines
                if (y != 0)
                    Debug.DrawLine(new Vector3(-gridSize, y, 0), new Vector3(gridSize, y, 0), gridColor);
            }
        }
    }

    void CreateAxisLabels()
    {
        // Create X and Y axis labels
        for (int x = -gridSize; x <= gridSize; x++)
        {
            // The origin is skipped, so a gridSize of 10 gives 20 labels on each axis.
            if (x == 0) continue;
            var xLabel = CreateLabel($"{x}", new Vector3(x, -0.3f, 0), axisLabelsParent.transform);
            xAxisLabels[x] = xLabel;
            // A y label reuses the same integer and is placed just left of the y axis at height x.
            var yLabel = CreateLabel($"{x}", new Vector3(-0.3f, x, 0), axisLabelsParent.transform);
            yAxisLabels[x] = yLabel;
        }
    }

    TextMeshPro CreateLabel(string text, Vector3 position, Transform parent, bool isOrigin = false)
    {
        var labelObj = new GameObject("Label_" + text);
        labelObj.transform.SetParent(parent);
        labelObj.transform.localPosition = position;

        var tmp = labelObj.AddComponent<TextMeshPro>();
        tmp.text = text;
        tmp.fontSize = fontSize;
        tmp.color = textColor;
        tmp.alignment = TextAlignmentOptions.Center;
        tmp.rectTransform.sizeDelta = new Vector2(1, 1);

        // Position adjustment for different axes
        if (!isOrigin && position.x < 0)
            tmp.alignment = TextAlignmentOptions.Right;

        return tmp;
    }

    void UpdateAxisValues()
    {
        // Get camera bounds
        float height = 2f * virtualCamera.Lens.OrthographicSize;
        float width = height * ((float)Screen.width / Screen.height);
        float halfWidth = width * 0.5f;
        float halfHeight = height * 0.5f;

        Vector3 cameraPos = virtualCamera.transform.position;

        // Update X axis labels
        foreach (var kvp in xAxisLabels)
        {
            // The key is the grid position and the text is that position divided by the zoom. At
            // zoom 2 the label at 4 reads 2.0; at zoom 0.5 it reads 8.0.
            int worldX = kvp.Key;
            TextMeshPro label = kvp.Value;

            // Calculate the actual value on the axis
            float axisValue = worldX / currentZoom;
            label.text = $"{axisValue:F1}";
        }
        foreach (var kvp in yAxisLabels)
        {
            int worldY = kvp.Key;
            TextMeshPro label = kvp.Value;

            // Calculate the actual value on the axis
            float axisValue = worldY / currentZoom;
            label.text = $"{axisValue:F1}";
        }

    }

    public void ZoomIn()
    {
        // The limit is checked before stepping and the step is clamped to it, so float steps of 0.1
        // with their small rounding errors never carry zoom past maxZoom.
        if (currentZoom < maxZoom)
        {
            currentZoom = Mathf.Min(currentZoom + zoomStep, maxZoom);
            UpdateCameraZoom();
        }
    }

    public void ZoomOut()
    {
        // Mirrors ZoomIn. From 0.6, one step lands exactly on 0.5, and further presses do nothing.
        if (currentZoom > minZoom)
        {
            currentZoom = Mathf.Max(currentZoom - zoomStep, minZoom);
            UpdateCameraZoom();
        }
    }

    public void ResetZoom()
    {
        // A zoom of 1 restores the orthographic size read at Start.
        currentZoom = 1f;
        UpdateCameraZoom();
    }

    void UpdateCameraZoom()
    {
        
        // With a starting size of 5, zoom 2 gives 2.5, which shows less of the scene, and zoom 0.5
        // gives 10.
        virtualCamera.Lens.OrthographicSize = initialOrthoSize / currentZoom;
        
    }
}
