// Stand-in for UnityEngine.CanvasGroup (Unity's engine API): alpha and interactivity of a group.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;
    }
}
