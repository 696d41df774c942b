// Stand-in for UnityEngine.UIElements.PanelEventHandler (Unity's UI Toolkit): the component that
// stands for a UI Toolkit panel among the EventSystem's objects; it holds nothing.
namespace UnityEngine.UIElements
{
    public class PanelEventHandler : MonoBehaviour
    {
    }
}
