// Stand-in for Unity.Cinemachine.CinemachineCamera (Cinemachine 3): plain state. The live camera is
// the one with the highest Priority; what its Lens holds is what the view would use.
using System;
using UnityEngine;

namespace Unity.Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineCamera : MonoBehaviour
    {
        public LensSettings Lens = new LensSettings { OrthographicSize = 5f };

        public int Priority;
    }
}
