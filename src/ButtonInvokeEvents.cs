using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Needs a Button on the same GameObject. A call before Start has run throws
/// NullReferenceException.
/// </summary>
public class ButtonInvokeEvents : MonoBehaviour
{
    Button self;
    void Start()
    {
        self = GetComponent<Button>();
    }

    // Function to be called from the button OnClick event
    public void OnclickEventInvoke(){
        self.onClick.Invoke();
    }
}
