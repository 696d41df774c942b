using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    /// <summary>
    /// A velocity–time graph. It draws a straight line from (0, u) to (tTotal, vFinal) and moves a
    /// live dot along it.
    /// </summary>
    public class VelocityGraphUI : MonoBehaviour
    {
        [Header("Container")]
        public RectTransform graphContainer;

        [Header("Grid Visuals (Prefabs)")]
        public GameObject labelTemplateX;
        public GameObject labelTemplateY;
        public GameObject horizontalLineTemplate;
        public GameObject verticalTickTemplate;

        [Header("Graph Elements")]
        public RectTransform mainLine;      // The single Line Image
        public RectTransform currentPoint;  // The Moving Car Dot
        public RectTransform startPoint;    // The Initial Velocity Dot (Always X=0)
        public RectTransform endPoint;      // The Final Velocity Dot (At Time End)

        // Internal data tracking
        private float _timeTotal;
        private float _velMax;
        private float _velMin;
        private float _graphWidth;
        private float _graphHeight;

        void Awake()
        {
            // sizeDelta equals the rect size only when the container's anchors are not stretched.
            // The cached size is never refreshed after Awake.
            _graphWidth = graphContainer.sizeDelta.x;
            _graphHeight = graphContainer.sizeDelta.y;

            // Hide all templates immediately at start
            if (labelTemplateX) labelTemplateX.SetActive(false);
            if (labelTemplateY) labelTemplateY.SetActive(false);
            if (horizontalLineTemplate) horizontalLineTemplate.SetActive(false);
            if (verticalTickTemplate) verticalTickTemplate.SetActive(false);
        }

        // --- MAIN ENTRY POINT ---
        public void InitializeGraph(float u, float vFinal, float tTotal)
        {
            _timeTotal = tTotal;

            // 1. Calculate Vertical Scale
            if (u < 0 || vFinal < 0)
            {
                float maxAbs = Mathf.Max(Mathf.Abs(u), Mathf.Abs(vFinal));
                // When both velocities are nearly zero, the range falls back to 10, because a
                // range of 0 would make InverseLerp collapse every point to the bottom.
                if (maxAbs < 0.1f) maxAbs = 10f; // Default visual space
                float margin = maxAbs * 1.2f;
                _velMax = margin;
                _velMin = -margin;
            }
            else
            {
                float maxPos = Mathf.Max(u, vFinal);
                if (maxPos < 0.1f) maxPos = 10f;
                // 20% headroom: u = 0 and v = 20 gives a top of 24.
                _velMax = maxPos * 1.2f;
                _velMin = 0f;
            }

            // 2. Draw Grid
            DrawGridSystem();

            // 3. Calculate Positions
            Vector2 posU = CoordsToPosition(0f, u);          // Start at X=0
            Vector2 posEnd = CoordsToPosition(tTotal, vFinal); // End at X=TimeTotal

            // 4. Update Points (Manual Position)
            if (startPoint) startPoint.anchoredPosition = posU;
            if (endPoint) endPoint.anchoredPosition = posEnd;

            // 5. Draw the Line
            UpdateLineGeometry(posU, posEnd);

            // 6. Init Car
            if (currentPoint)
            {
                currentPoint.gameObject.SetActive(true);
                // The point positions are computed after the scale and the grid are set, because
                // CoordsToPosition reads _velMax, _velMin and _timeTotal.
                currentPoint.anchoredPosition = posU; // Car starts at initial velocity
            }
        }

        private void DrawGridSystem()
        {
            // Clean up old labels/lines/ticks (but not our static points)
            foreach (Transform child in graphContainer)
            {
                // The templates are dereferenced without null checks, so all four must be assigned
                // or this loop throws.
                if (child == labelTemplateX.transform) continue;
                if (child == labelTemplateY.transform) continue;
                if (child == horizontalLineTemplate.transform) continue;
                if (child == verticalTickTemplate.transform) continue;
                if (child == mainLine) continue;
                if (child == currentPoint) continue;
                if (child == startPoint) continue;
                if (child == endPoint) continue;

                // Destroy is deferred until the end of the frame, so removing children while
                // iterating over graphContainer does not alter the enumeration.
                Destroy(child.gameObject);
            }

            // Y-Axis (Label + Line)
            int divisions = 6;
            for (int i = 0; i <= divisions; i++)
            {
                float normalized = (float)i / divisions;
                float yPos = normalized * _graphHeight;
                float velVal = Mathf.Lerp(_velMin, _velMax, normalized);

                // Grid Lines
                GameObject line = Instantiate(horizontalLineTemplate, graphContainer);
                line.SetActive(true);
                // Grid lines are moved first in the sibling order so they render behind the points
                // and the main line.
                line.transform.SetAsFirstSibling();
                RectTransform lineRT = line.GetComponent<RectTransform>();
                lineRT.anchoredPosition = new Vector2(0, yPos);
                lineRT.sizeDelta = new Vector2(_graphWidth, lineRT.sizeDelta.y);

                // Label Text
                GameObject label = Instantiate(labelTemplateY, graphContainer);
                label.SetActive(true);
                label.GetComponent<RectTransform>().anchoredPosition = new Vector2(-15f, yPos);
                // Labels near zero print "0", which avoids "-0" coming from float error in Lerp.
                string velText = Mathf.Abs(velVal) < 0.01f ? "0" : velVal.ToString("0");
                label.GetComponent<TextMeshProUGUI>().text = velText + "ms<sup>-1</sup>";
            }

            // X-Axis (Standard Ticks + Time)
            int timeDivisions = 5;
            for (int i = 0; i <= timeDivisions; i++)
            {
                float normalized = (float)i / timeDivisions;
                float xPos = normalized * _graphWidth;
                float timeVal = normalized * _timeTotal;

                GameObject tick = Instantiate(verticalTickTemplate, graphContainer);
                tick.SetActive(true);
                tick.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, 0);

                GameObject label = Instantiate(labelTemplateX, graphContainer);
                label.SetActive(true);
                label.GetComponent<RectTransform>().anchoredPosition = new Vector2(xPos, -20f);
                label.GetComponent<TextMeshProUGUI>().text = timeVal.ToString("0.0") + "s";
            }
        }

        // --- CALLED BY EQUATION ENGINE (Continuous Update) ---
        public void UpdateLivePoint(float currentTime, float currentVel)
        {
            if (currentPoint == null) return;

            // Only time is clamped. A velocity outside the scale is clamped to the edges by
            // InverseLerp in CoordsToPosition.
            float safeTime = Mathf.Clamp(currentTime, 0f, _timeTotal);
            Vector2 targetPos = CoordsToPosition(safeTime, currentVel);

            // Only update Position (Points & Lines are not redrawn here)
            currentPoint.anchoredPosition = targetPos;
        }

        // --- HELPER: COORD CONVERSION ---
        private Vector2 CoordsToPosition(float time, float vel)
        {
            // X is based on time
            float x = (_timeTotal > 0) ? (time / _timeTotal) * _graphWidth : 0;

            // Y is based on standard scale
            float y = Mathf.InverseLerp(_velMin, _velMax, vel) * _graphHeight;

            return new Vector2(x, y);
        }

        // --- GEOMETRY UPDATE: Connects 2 Fixed Points ---
        private void UpdateLineGeometry(Vector2 pointA, Vector2 pointB)
        {
            if (mainLine == null) return;

            // Calculate length and angle between two points.
            Vector2 diff = pointB - pointA;
            float distance = diff.magnitude;
            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

            // Bar Configuration
            // Length = Distance between points
            mainLine.sizeDelta = new Vector2(distance, mainLine.sizeDelta.y);

            // Location = Midpoint between two points (pivot in the middle of the rect)
            mainLine.anchoredPosition = pointA + (diff * 0.5f);

            // Angle = Slope of the line
            mainLine.localEulerAngles = new Vector3(0, 0, angle);
        }
    }
}
