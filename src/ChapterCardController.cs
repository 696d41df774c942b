/*
 * Holds a chapter card's image and text references, which ChapterInfoHolder fills for each
 * chapter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterCardController : MonoBehaviour {
    
    public Image chapterCoverImage;
    public Text chapterNumberText;
    public Text chapterName;
    public Image chapterStatusIndicatorImage;
    
    
}
