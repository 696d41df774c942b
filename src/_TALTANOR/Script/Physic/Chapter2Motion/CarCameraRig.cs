using Unity.Cinemachine;
using UnityEngine;

namespace _TALTANOR.Script.Physic.Chapter2Motion
{
    /// <summary>
    /// Camera rig of a car lesson: one Cinemachine camera per preset, under a pivot that follows the
    /// car. The chosen preset goes live (highest priority) and the pivot turns with the car's speed.
    /// </summary>
    public class CarCameraRig : MonoBehaviour, ISetableCinemachineCamera
    {
        [Header("Cameras")]
        [SerializeField] private CinemachineCamera[] presets;
        [SerializeField] private int livePriority = 20;

        [Header("Follow")]
        [SerializeField] private Transform pivot;
        [SerializeField] private Transform target;

        [Header("Turn")]
        [Tooltip("Yaw in degrees per m/s of speed")]
        [SerializeField] private float degreesPerSpeed = 1f;
        [SerializeField] private float maxTurn = 30f;

        public void SetupCamera(int index)
        {
            for (int i = 0; i < presets.Length; i++)
            {
                if (presets[i]) presets[i].Priority = i == index ? livePriority : 0;
            }
            if (pivot) pivot.localRotation = Quaternion.identity;
        }

        public void CameraRotateController(float speed)
        {
            float yaw = Mathf.Clamp(speed * degreesPerSpeed, -maxTurn, maxTurn);
            if (pivot) pivot.localRotation = Quaternion.Euler(0f, yaw, 0f);
        }

        private void LateUpdate()
        {
            if (pivot && target) pivot.position = target.position;
        }
    }
}
