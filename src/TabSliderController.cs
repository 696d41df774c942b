using DG.Tweening;
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.UI;

/// <summary>
/// Shows or hides the scroll arrows each frame from the horizontal scroll position.
/// </summary>
public class TabSliderController : MonoBehaviour
{
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private GameObject leftArrow;
    [SerializeField] private GameObject rightArrow;

    void Update()
    {
        UpdateArrowStateByScroll();
    }

    private void UpdateArrowStateByScroll()
    {
        float horizontalPos = scrollRect.horizontalNormalizedPosition;

        // Thresholds of 0.95 and 0.05 treat positions within 5% of either end as that end.
        // Each arrow shows while content remains on its side.
        if (horizontalPos >= 0.95f) // Right end
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(false);
        }
        else if (horizontalPos <= 0.05f) // Left end
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(true);
        }
        else // Middle
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(true);
        }
    }
}
