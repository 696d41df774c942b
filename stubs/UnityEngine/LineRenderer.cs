// Stand-in for UnityEngine.LineRenderer (Unity's engine API): keeps the points, widths, colours
// and material the scripts set; draws nothing.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        private Vector3[] points = new Vector3[2];

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;

        public Vector3 GetPosition(int index) => points[index];

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        public bool useWorldSpace { get; set; } = true;
    }
}
