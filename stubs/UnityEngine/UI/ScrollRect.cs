// Stand-in for UnityEngine.UI.ScrollRect (Unity's UI package): holds the scroll position the host
// (a person's drag) gives it.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        private float horizontal;

        public float horizontalNormalizedPosition
        {
            get => horizontal;
            set => horizontal = Mathf.Clamp01(value);
        }
    }
}
