/*
 * Spawns three point objects from a prefab, colours each from vectorColors, and wires three
 * buttons that record the chosen dimension before calling the visibility update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VectorManager : MonoBehaviour
{
    [Header("Vector Points")]
    public GameObject vectorPointPrefab;
    public Color[] vectorColors = { Color.red, Color.blue, Color.green };

    [Header("UI References")]
    public Button dimension1Button;
    public Button dimension2Button;
    public Button dimension3Button;

    private List<VectorPoint> vectorPoints = new List<VectorPoint>();
    private int currentDimension = 1;

    void Start()
    {
        SetupVectorPoints();
        SetupUIButtons();
        UpdateVectorVisibility();
    }

    void SetupVectorPoints()
    {
        // Create vector points for X, Y, Z
        for (int i = 0; i < 3; i++)
        {
            // Each point is spawned at the origin and then parented. Setting transform.parent
            // keeps the world position.
            GameObject pointObj = Instantiate(vectorPointPrefab, Vector3.zero, Quaternion.identity);
            pointObj.transform.parent = this.transform;

            // The prefab must carry a VectorPoint, and point i takes colour i, so vectorColors
            // needs at least three entries.
            VectorPoint vectorPoint = pointObj.GetComponent<VectorPoint>();
            vectorPoint.vectorColor = vectorColors[i];

            vectorPoints.Add(vectorPoint);
        }
    }

    void SetupUIButtons()
    {
        dimension1Button.onClick.AddListener(() => SetDimension(1));
        dimension2Button.onClick.AddListener(() => SetDimension(2));
        dimension3Button.onClick.AddListener(() => SetDimension(3));
    }

    void SetDimension(int dimension)
    {
        // Stored before the update, so UpdateVectorVisibility sees the new dimension.
        currentDimension = dimension;
        UpdateVectorVisibility();
    }

    void UpdateVectorVisibility()
    {
        for (int i = 0; i < vectorPoints.Count; i++)
        {
        }
    }
}
