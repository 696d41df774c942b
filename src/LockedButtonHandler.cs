/*
 * Marks a tab button as locked: it tints the button lockedColor, answers its clicks with only a
 * log message, and unsubscribes when destroyed.
 */
using UnityEngine;

public class LockedButtonHandler : MonoBehaviour
{
    private BottomPanelButton _button;

    public void Init(BottomPanelButton button, Color lockedColor)
    {
        _button = button;
        _button.OnButtonClicked += HandleLockedClick;

        _button.SetActiveState(true, lockedColor);
    }

    private void HandleLockedClick(BottomPanelButton btn)
    {
        Debug.Log("Purchase this course");
    }

    private void OnDestroy()
    {
        if (_button != null)
        {
            _button.OnButtonClicked -= HandleLockedClick;
        }
    }
}
