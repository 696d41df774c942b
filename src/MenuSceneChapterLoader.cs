/*
 * Builds one chapter card under this object for each entry in the info holder's chapter list the
 * first time it is enabled, and fills each card's cover, number and name from its entry. It
 * collects the cards' buttons and hands them to the holder's scene manager. Every later enable
 * hands over the same list again without rebuilding any cards. The initialized flag is set only
 * after a full pass, so an early return for a missing prefab lets the next enable try again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuSceneChapterLoader : MonoBehaviour
{
    [SerializeField] private MenuSceneChapterInfoHolder infoHolder;
    [SerializeField] private Transform chapterCardPrefab;

    private readonly List<Button> _chapterCardButtons = new List<Button>(); 
    private bool _initialized;
    private void OnEnable()
    {
        // After the first build, only rewire, so cards are never instantiated twice.
        if (_initialized)
        {
            WireButtons();
            return;
        }

        Initialize();
    }

    private void Initialize()
    {
        // Repeated calls return here rather than adding a second set of cards.
        if (_initialized)
        {
            return;
        }

        if (infoHolder == null)
        {
            infoHolder = FindAnyObjectByType<MenuSceneChapterInfoHolder>();
        }

        if (chapterCardPrefab == null)
        {
            // The chosen name is only reported in the error, picked by whether the root object's
            // name contains "Potrait".
            string prefabName = transform.root.name.Contains("Potrait") ? "ChapterCardPrefab_Potrait" : "ChapterCardPrefab_Landscape";
            Utilities.LogX.Error<GameObject>($"chapterCardPrefab is not assigned on '{gameObject.name}'. Assign based on orientation. ", prefabName, null, "F:\\WellaLio Bita Version Mobile App\\WellalioAllProjectMeargeApp\\Assets\\OurProject\\_HSC\\Script\\MenuSceneLoad\\MenuSceneChapterLoader.cs");
            return;
        }

        _chapterCardButtons.Clear();

        for (var i = 0; i < infoHolder.chapterInfo.Count; i++)
        {
            MenuSceneChapterInfo chapter = infoHolder.chapterInfo[i];
            Transform chapterCard = Instantiate(chapterCardPrefab, transform);
            chapterCard.name = chapter.chapterTitle;

            var controller = chapterCard.GetComponent<ChapterCardController>();
            if (controller == null)
            {
                Debug.LogError($"[MenuSceneChapterLoader] ChapterCardController not found on prefab root '{chapterCard.name}'. Check that the prefab has ChapterCardController on its root GameObject.", chapterCard);
                // The card stays in the hierarchy, but its button is not collected, so the list
                // can be shorter than the chapter list.
                continue;
            }

            // Null or empty fields leave the prefab's own sprite or text in place.
            if (chapter.chapterCoverImage != null)
            {
                controller.chapterCoverImage.sprite = chapter.chapterCoverImage;
            }

            if (!string.IsNullOrEmpty(chapter.chapterNumberText))
            {
                controller.chapterNumberText.text = chapter.chapterNumberText;
            }

            if (!string.IsNullOrEmpty(chapter.chapterName))
            {
                controller.chapterName.text = chapter.chapterName;
            }
            _chapterCardButtons.Add(chapterCard.GetComponent<Button>());
        }

        _initialized = true;
        WireButtons();
    }

    private void WireButtons()
    {
        if (infoHolder.sceneManager != null)
        {
            infoHolder.sceneManager.InitializeChapterButtons(_chapterCardButtons);
        }
    }
}
