using UnityEngine;

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    /// <summary>
    /// Draws a growing line of time against velocity, with each point placed in this object's local
    /// axes.
    /// </summary>
    [RequireComponent(typeof(LineRenderer))]
    public class SimpleGrapher : MonoBehaviour
    {
        public float timeScaleX = 1f;
        public float velocityScaleY = 0.5f;
        private LineRenderer lr;
        private int pointCount = 0;

        void Awake()
        {
            lr = GetComponent<LineRenderer>();
            lr.positionCount = 0;
            lr.startWidth = 0.2f;
            lr.endWidth = 0.2f;
        }

        // Call this every frame to add a new point
        public void AddDataPoint(float time, float velocity)
        {
            // The line grows by one point per call; it has no upper limit until ResetGraph.
            pointCount++;
            lr.positionCount = pointCount;

            // Calculate the position on the graph
            // Since we are a child of the board, we use local space
            // X = Time, Y = Velocity
            Vector3 pos = new Vector3(time * timeScaleX, velocity * velocityScaleY, 0);
            
            // Add the point at the end of the line
            lr.SetPosition(pointCount - 1, transform.TransformPoint(pos));
        }
        
        public void ResetGraph()
        {
            pointCount = 0;
            lr.positionCount = 0;
        }
    }
}
