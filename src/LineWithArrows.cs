/*
 * Puts an arrow head and a canvas at the end of a line and turns both to point along its last
 * segment. The arrow copy takes its colour from the vector controller above it and stays hidden
 * until the line has two positions.
 */
using UnityEngine;

public class LineWithArrows : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public GameObject arrowPrefab;
    public UnityEngine.Color vectorColor;

    public GameObject _canvas;
    private GameObject arrowInstance;
    private SpriteRenderer arrowSprite;
    private LineRendererControllerr _vectorController;

    void Start()
    {
        // GetComponentInParent also checks this object itself before walking up the hierarchy.
        _vectorController = GetComponentInParent<LineRendererControllerr>();

        // The colour is read once here, so later changes on the controller do not reach the arrow.
        vectorColor = _vectorController.vectorColor;
 

        if (lineRenderer == null)
        {
            lineRenderer = GetComponent<LineRenderer>();
        }

        if (arrowPrefab != null)
        {
            // The copy is a child of the line's object, so it is destroyed along with the line.
            arrowInstance = Instantiate(arrowPrefab, lineRenderer.gameObject.transform);
            // The copy is coloured, not the prefab asset that every vector shares.
            arrowSprite = arrowInstance.GetComponentInChildren<SpriteRenderer>();
            arrowSprite.color = vectorColor;
            // Hidden until DrawLineWithArrow first places it on a line with at least two
            // positions.
            arrowInstance.SetActive(false);
        }
    }

    void Update()
    {
        DrawLineWithArrow();
    }

    void DrawLineWithArrow()
    {
        if (lineRenderer.positionCount < 2 || arrowInstance == null)
            return;

        // Only the last two positions are read, so this works for any line with two or more
        // points.
        Vector3 start = lineRenderer.GetPosition(lineRenderer.positionCount - 2);
        Vector3 end = lineRenderer.GetPosition(lineRenderer.positionCount - 1);

        arrowInstance.transform.position = end;
        // The canvas sits at a fixed world offset from the tip, whatever the line's direction.
        _canvas.transform.position = end + new Vector3(1.75f, 0.5f, 1);

        Vector3 direction = (end - start).normalized;
        // The up axis is aimed along the segment, with forward kept on world z, so a flat sprite
        // turns within the XY plane.
        arrowInstance.transform.rotation = Quaternion.LookRotation(Vector3.forward, direction);
        _canvas.transform.rotation = Quaternion.LookRotation(Vector3.forward, direction);



        if (!arrowInstance.activeSelf)
            arrowInstance.SetActive(true);

    }

}
