using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace _TALTANOR.Script.Physic.Chapter2Motion.DistanceAndTime
{
    /// <summary>
    /// A distance–time graph built point by point with a LineRenderer in local space. Distances
    /// above _distMax are clamped to the top edge.
    /// </summary>
    public class GraphVisualizer : MonoBehaviour
    {
        [Header("Container & Config")]
        public RectTransform graphContainer;
        public LineRenderer curveRenderer;  // Renderer to draw the line connecting the data points
        public RectTransform currentPoint;  // The dot moves at the head of the line (Live dot)

        [Header("Templates (Assign & Hide inside Container)")]
        public GameObject labelTemplateX;
        public GameObject labelTemplateY;
        public GameObject horizontalLineTemplate;
        public GameObject verticalTickTemplate;

        // Cache the graph size (do not calculate it every frame).
        private float _graphWidth;
        private float _graphHeight;
        private float _timeMax;
        private float _distMax;

        void Awake()
        {
            // Calculate the size from the container rect
            _graphWidth = graphContainer.rect.width;
            _graphHeight = graphContainer.rect.height;

            // Hide the templates immediately at start so the grid appears clean.
            if (labelTemplateX) labelTemplateX.SetActive(false);
            if (labelTemplateY) labelTemplateY.SetActive(false);
            if (horizontalLineTemplate) horizontalLineTemplate.SetActive(false);
            if (verticalTickTemplate) verticalTickTemplate.SetActive(false); // Vertical dashes
            // Local space lets the curve points use the same coordinates as the UI anchored
            // positions.
            if (curveRenderer) curveRenderer.useWorldSpace = false;
        }

        public void SetupGraph(float maxTime, float maxDistance)
        {
            _timeMax = maxTime;
            _distMax = maxDistance;

            // Clear the old curve
            if (curveRenderer)
            {
                // Resetting positionCount clears the curve before the grid is rebuilt. SetupGraph
                // should run before a new series of AddDataPoint calls.
                curveRenderer.positionCount = 0;
            }

            // Calculation and generation of Grid
            DrawGridSystem();
        }

        // Add a point to the curve.
        public void AddDataPoint(float time, float dist)
        {
            if (curveRenderer == null) return;

            Vector2 uiPos = CoordsToPosition(time, dist);

            // Add 1 position. Using -1 keeps the line in front of the grid.
            curveRenderer.positionCount += 1;
            // Each call appends exactly one vertex. Points must therefore be added in time order,
            // or the line doubles back on itself.
            curveRenderer.SetPosition(curveRenderer.positionCount - 1, new Vector3(uiPos.x, uiPos.y, -1f));
        }

        // Update the moving dot.
        public void UpdateLivePoint(float time, float dist)
        {
            if (currentPoint == null) return;

            currentPoint.anchoredPosition = CoordsToPosition(time, dist);
        }

        private void DrawGridSystem()
        {
            // Clean up old grids (to avoid stacking labels left over from previous runs).
            // Keep the templates, the live dot and the LineRenderer.
            foreach (Transform child in graphContainer)
            {
                // Clean up anything that isn't the original Template or the LineRenderer.
                if (child.gameObject == labelTemplateX) continue;
                if (child.gameObject == labelTemplateY) continue;
                if (child.gameObject == horizontalLineTemplate) continue;
                if (child.gameObject == verticalTickTemplate) continue;
                if (child == currentPoint) continue;
                if (child.GetComponent<LineRenderer>() != null) continue;

                Destroy(child.gameObject);
            }

            // --- Y-AXIS (DISTANCE) ---
            // Draw horizontal grid lines and distance labels
            // Number of dividing sections on the axis Y is 5.
            for (int i = 0; i <= 5; i++)
            {
                float normalized = i / 5f; // 0, 0.2, 0.4...
                float yPos = normalized * _graphHeight;
                // The distance axis always starts at 0. Example: _distMax = 150 gives labels of 0,
                // 30, 60, 90, 120 and 150 m.
                float distVal = Mathf.Lerp(0, _distMax, normalized);

                if (horizontalLineTemplate)
                {
                    GameObject line = Instantiate(horizontalLineTemplate, graphContainer);
                    line.SetActive(true);
                    line.transform.SetAsFirstSibling();
                    RectTransform lineRT = line.GetComponent<RectTransform>();
                    lineRT.anchoredPosition = new Vector2(0, yPos);
                    lineRT.sizeDelta = new Vector2(_graphWidth, lineRT.sizeDelta.y);
                }

                if (labelTemplateY)
                {
                    GameObject label = Instantiate(labelTemplateY, graphContainer);
                    label.SetActive(true);
                    label.GetComponent<RectTransform>().anchoredPosition = new Vector2(-25f, yPos);
                    label.GetComponent<TextMeshProUGUI>().text = distVal.ToString("0") + "m";
                }
            }

            // --- X-AXIS (TIME) ---
            // Draw Time beneath and the vertical ticks. 
            for (int i = 0; i <= 5; i++)
            {
                float normalized = i / 5f;
                float xPos = normalized * _graphWidth;
                float timeVal = normalized * _timeMax;

                // A) VISUAL: Vertical Dash Line
                if (verticalTickTemplate)
                {
                    GameObject tick = Instantiate(verticalTickTemplate, graphContainer);
                    tick.SetActive(true);
                    // Y=0 is the bottom edge.
                    tick.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, 0);
                }

                // B) TEXT: Time (right below the Container)
                if (labelTemplateX)
                {
                    GameObject label = Instantiate(labelTemplateX, graphContainer);
                    label.SetActive(true);
                    // Y=-20 makes time text appear beneath the graph box.
                    label.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, -20f);
                    label.GetComponent<TextMeshProUGUI>().text = timeVal.ToString("0.0") + "s";
                }
            }
        }

        // Function to convert coordinates (Time, Dist) -> UI Local Position
        private Vector2 CoordsToPosition(float time, float dist)
        {
            // X = (time / time_max) * width
            float x = (_timeMax > 0) ? (time / _timeMax) * _graphWidth : 0;

            // Y = (dist / dist_max) * height  
            // (if Dist = 50 and MaxDist = 50, then Y = height (upper corner))
            float y = Mathf.Clamp01(_distMax > 0 ? (dist / _distMax) : 0) * _graphHeight;

            return new Vector2(x, y);
        }
    }
}
