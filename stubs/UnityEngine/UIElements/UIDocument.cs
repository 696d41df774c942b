// Stand-in for UnityEngine.UIElements.UIDocument (Unity's UI Toolkit): holds the root of the
// visual tree, which the host fills as the UXML would.
namespace UnityEngine.UIElements
{
    public class UIDocument : MonoBehaviour
    {
        private VisualElement root;

        public VisualElement rootVisualElement => root ??= new VisualElement { name = gameObject.name + "-container" };
    }
}
