using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches a button's image between its on and off colours on each call.
/// </summary>
public class ButtonColorControll : MonoBehaviour
{
    [Header("Target")]
    [SerializeField] private Image buttonImage;

    [Header("Colors")]
    [SerializeField] private Color onColor = Color.white;
    [SerializeField] private Color offColor = Color.gray;

    private bool _isOff;

    public void OnButtonColorChanged()
    {
        _isOff = !_isOff;
        buttonImage.color = _isOff ? offColor : onColor;
    }
}
