/*
 * Mirrors this component's enabled state onto targetObject and raises the matching UnityEvent;
 * with no target, neither happens.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ToggleObjectBasedOnReferences : MonoBehaviour
{
    public GameObject targetObject;

    public UnityEngine.Events.UnityEvent onEnableEvent;
    public UnityEngine.Events.UnityEvent onDisnableEvent;

    private void OnEnable()
    {
        if (targetObject != null)
        {
            targetObject.SetActive(true);
            // The event fires after the target has been activated.
            onEnableEvent.Invoke();
        }
    }
    private void OnDisable()
    {
        if (targetObject != null)
        {
            targetObject.SetActive(false);
            onDisnableEvent.Invoke();
        }
    }
}
