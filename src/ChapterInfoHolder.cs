/*
 * Builds one chapter card per ChapterInfo entry under this transform and hands the cards' buttons
 * to an AddressableAndroidSceneManager. Cards are built once, on Awake or on the first OnEnable
 * that finds none. After that, the chapterCardsInitialized flag makes each enable only pass the
 * existing button list to the scene manager again. GetChaptersInfoTemp works the other way round:
 * it reads chapter data back from existing children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ChapterInfo
{
    [Header("Hierarchy")] 
    public string chapterTitle;

    [Header("InGame")] 
    public Sprite chapterCoverImage;
    public string chapterNumberText;
    public string chapterName;
    public Sprite chapterStatusIndicatorImage;
}

public class ChapterInfoHolder : MonoBehaviour
{
    public List<ChapterInfo> chapterInfo;
    [SerializeField] private Transform chapterCardPrefab;

    [Tooltip("Each Mode Type Has Addressable scene manager i.e Landscape or Potrait. Assign Based on where AddressableAndroidSceneManager resides")]
    [SerializeField] private AddressableAndroidSceneManager sceneManager;

    [SerializeField] private bool useTempMethodToGetChapterInfo;

    private bool chapterCardsInitialized;

    private readonly List<Button> chapterCardButtons = new List<Button>();

    private void Awake()
    {
        ChapterCardsInitialization();
    }
    /// <summary>
    /// Awake runs before the first OnEnable, so by here the cards normally exist and only the
    /// button list is passed again.
    /// </summary>
    private void OnEnable()
    {
        if (chapterCardsInitialized)
        {
            SetChapterButtonsforSceneManager();
            return;
        }

      
        ChapterCardsInitialization();
    }

    private void ChapterCardsInitialization()
    {
        if (chapterCardsInitialized)
        {
            return;
        }
  

        InitializeChapterCards();
    }
    private void InitializeChapterCards()
    {
        // Clearing first keeps index i of the button list matched with chapterInfo[i] and with the
        // card created for it.
        chapterCardButtons.Clear();
        for (int i = 0; i < chapterInfo.Count; i++)
        {
            var chapterCard = Instantiate(chapterCardPrefab, transform);

            chapterCard.name = chapterInfo[i].chapterTitle;

            var chapterCardHolder = chapterCard.GetComponent<ChapterCardController>();

            chapterCardHolder.chapterCoverImage.sprite = chapterInfo[i].chapterCoverImage;
            chapterCardHolder.chapterNumberText.text = chapterInfo[i].chapterNumberText;
            chapterCardHolder.chapterName.text = chapterInfo[i].chapterName;

            chapterCardHolder.chapterStatusIndicatorImage.sprite = chapterInfo[i].chapterStatusIndicatorImage;

            // The prefab root must carry a Button. Otherwise GetComponent returns null, and that
            // null is added to the list.
            chapterCardButtons.Add(chapterCard.GetComponent<Button>());
        }

        chapterCardsInitialized = true;

     
        SetChapterButtonsforSceneManager();
    }
    private void SetChapterButtonsforSceneManager()
    {
        if (!chapterCardsInitialized)
        {
            return;
        }


        // With no scene manager assigned, the cards are still built but their buttons are never
        // handed over.
        if (sceneManager == null)
        {
            return;
        }

        sceneManager.InitializeChapterButtons(chapterCardButtons);
    }

    /// <summary>
    /// Rebuilds chapterInfo from the existing children. Each child's first four children must be
    /// the cover Image, number Text, name Text and status Image, in that order.
    /// </summary>
    private void GetChaptersInfoTemp()
    {
        chapterInfo = new List<ChapterInfo>(transform.childCount);

        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            var chapter = new ChapterInfo();

            chapter.chapterTitle = child.name;
            chapter.chapterCoverImage = child.GetChild(0).GetComponent<Image>().sprite;
            chapter.chapterNumberText = child.GetChild(1).GetComponent<Text>().text;
            chapter.chapterName = child.GetChild(2).GetComponent<Text>().text;
            chapter.chapterStatusIndicatorImage = child.GetChild(3).GetComponent<Image>().sprite;

            chapterInfo.Add(chapter);
        }
    }
}
