using UnityEngine.InputSystem;

/// <summary>
/// The project's input actions as the Input System's generated wrapper class exposes them: the
/// Touch map with the primary finger's contact and position.
/// </summary>
public class TouchController
{
    public TouchController()
    {
        Touch = new TouchActions(
            new InputAction("PrimaryTouchContact", InputActionType.Button, "<Touchscreen>/primaryTouch/press"),
            new InputAction("PrimaryFingerPosition", InputActionType.Value, "<Touchscreen>/primaryTouch/position"));
    }

    public TouchActions Touch { get; }

    public void Enable()
    {
        Touch.PrimaryTouchContact.Enable();
        Touch.PrimaryFingerPosition.Enable();
    }

    public void Disable()
    {
        Touch.PrimaryTouchContact.Disable();
        Touch.PrimaryFingerPosition.Disable();
    }

    public readonly struct TouchActions
    {
        public TouchActions(InputAction contact, InputAction position)
        {
            PrimaryTouchContact = contact;
            PrimaryFingerPosition = position;
        }

        public InputAction PrimaryTouchContact { get; }

        public InputAction PrimaryFingerPosition { get; }
    }
}
