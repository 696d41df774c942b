/*
 * A book button fades a text object in and out over 0.2 s with DOTween. This object's Image
 * becomes activeColor when the text is shown and inactiveColor when it is hidden. Start hides the
 * text at alpha 0, adding a CanvasGroup if one is missing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ToggleTextVisibility : MonoBehaviour
{
    public GameObject textObject; // Assign the 2D text object in the Inspector
    [SerializeField] private Color activeColor;
    [SerializeField] private Color inactiveColor;
    [SerializeField] private Button bookButton;

    private Image _buttonImage;
    private CanvasGroup textCanvasGroup;

    private void Start()
    {
        if (textObject != null)
        {
            textCanvasGroup = textObject.GetComponent<CanvasGroup>();

            if (textCanvasGroup == null)
            {
                // DOFade works on the CanvasGroup's alpha, so one is added if missing.
                textCanvasGroup = textObject.AddComponent<CanvasGroup>();
            }

            textCanvasGroup.alpha = 0;
            textObject.SetActive(false);
        }

        bookButton.onClick.AddListener(OnToggleTextButtonIconClicked);

        // The color target is the Image on this GameObject, not necessarily bookButton's.
        _buttonImage = GetComponent<Image>();

        if (_buttonImage != null)
        {
            _buttonImage.color = inactiveColor;
        }
    }

    private void OnToggleTextButtonIconClicked()
    {
        // Clicks are ignored unless the text object, the image and the CanvasGroup all exist.
        if (textObject == null || _buttonImage == null || textCanvasGroup == null) return;

        // The direction is chosen from activeSelf, which stays true until a fade-out has finished.
        if (!textObject.activeSelf)
        {
            // Activated before fading, because an inactive object is not drawn during the fade.
            textObject.SetActive(true);
            textCanvasGroup.DOFade(1, 0.2f).OnComplete(() =>
            {
                _buttonImage.color = activeColor;
            });
        }
        else
        {
            textCanvasGroup.DOFade(0, 0.2f).OnComplete(() =>
            {
                // Deactivated only after the alpha reaches 0, so the fade-out stays visible.
                textObject.SetActive(false);
                _buttonImage.color = inactiveColor;
            });
        }
    }
}
