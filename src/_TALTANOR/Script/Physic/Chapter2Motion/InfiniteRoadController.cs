/*
 * Keeps a short row of road segments under a moving car by leapfrogging them along one world axis.
 * In each LateUpdate, a segment more than one length behind the car jumps forward by the whole row
 * length, and one too far ahead jumps back. Starting positions are cached in Start so that
 * ResetRoad can restore the layout.
 */
using UnityEngine;

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    public class InfiniteRoadController : MonoBehaviour
    {
        [Header("--- Moving Direction Axis ---")]
        public bool moveOnX = true;

        [Header("--- Car Reference ---")]
        public Transform car;

        [Header("--- Road Segments (assign 3) ---")]
        public Transform[] roadSegments;

        public bool moveOnY;
        public bool moveOnZ;
        [Header("--- Road Length ---")]
        [Tooltip("Length of ONE road segment along the moving axis. MUST match the actual size.")]
        public float roadSegmentLength = 10f;

        private Vector3[] _initialPositions;

        private void Start()
        {
            CacheInitialPositions();
        }

        /// <summary>
        /// Runs after Update, so it sees the car's position for this frame.
        /// </summary>
        private void LateUpdate()
        {
            if (car == null || roadSegments == null || roadSegments.Length == 0) return;

            var axis = GetMovingAxis();
            if (axis == Vector3.zero) return;

            var carAxisValue = GetAxisValue(car.position, axis);
            // Example: 3 segments of length 10 give a row of 30. With the car at 25 and a segment
            // at 10, 15 > 10, so the segment moves to 40. With the car at 0 and a segment at 25,
            // 25 > 20, so it moves to -5.
            var totalLength = roadSegmentLength * roadSegments.Length;

            foreach (var seg in roadSegments)
            {
                if (seg == null) continue;

                var segAxisValue = GetAxisValue(seg.position, axis);

                if (carAxisValue - segAxisValue > roadSegmentLength)
                {
                    seg.position += axis * totalLength;
                }
                else if (segAxisValue - carAxisValue > totalLength - roadSegmentLength)
                {
                    seg.position -= axis * totalLength;
                }
            }
        }

        private void CacheInitialPositions()
        {
            _initialPositions = new Vector3[roadSegments.Length];
            for (var i = 0; i < roadSegments.Length; i++)
            {
                if (roadSegments[i] != null)
                {
                    _initialPositions[i] = roadSegments[i].position;
                }
            }
        }

        /// <summary>
        /// X wins over Y, and Y over Z, when several flags are set.
        /// </summary>
        private Vector3 GetMovingAxis()
        {
            if (moveOnX) return Vector3.right;
            if (moveOnY) return Vector3.up;
            if (moveOnZ) return Vector3.forward;
            return Vector3.zero; // No axis selected
        }

        private static float GetAxisValue(Vector3 vec, Vector3 axis)
        {
            if (axis == Vector3.right) return vec.x;
            if (axis == Vector3.up) return vec.y;
            if (axis == Vector3.forward) return vec.z;
            return 0f;
        }

        /// <summary>
        /// Does nothing until Start has cached the positions; segments beyond the cached count stay
        /// where they are.
        /// </summary>
        public void ResetRoad()
        {
            if (roadSegments == null || _initialPositions == null) return;

            for (var i = 0; i < roadSegments.Length; i++)
            {
                if (roadSegments[i] != null && i < _initialPositions.Length)
                {
                    roadSegments[i].position = _initialPositions[i];
                }
            }
        }
    }
}
