// Stand-in for UnityEngine.EventSystems.EventSystem (Unity's UI package): the host says which
// object is selected and whether the pointer is over UI; nothing is raycast.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem()
        {
            FrameLoop.Resetting += () => current = null;
        }

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; set; }

        /// <summary>Set by the host: the pointer is over a UI object.</summary>
        public bool pointerOverUI { get; set; }

        public bool IsPointerOverGameObject() => pointerOverUI;

        private void OnEnable()
        {
            if (current == null) current = this;
        }

        private void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}
