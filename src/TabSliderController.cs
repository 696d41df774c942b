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
        if (horizontalPos >= 0.95f) // Right end
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(true);
        }
        else if (horizontalPos <= 0.05f) // Left end
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(false);
        }
        else // Middle
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(true);
        }
    }
}
