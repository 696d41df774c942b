/*
 * Holds an Inspector-edited list of chapter entries and resolves the scene manager on Awake,
 * searching the scene when no reference is assigned and logging an error if none is found.
 */
using System.Collections.Generic;
using UnityEngine;
public class MenuSceneChapterInfoHolder : MonoBehaviour
{
    public List<MenuSceneChapterInfo> chapterInfo;
    public AddressableAndroidSceneManager sceneManager;
    private void Awake()
    {
        if(sceneManager == null)
        {
            sceneManager = FindAnyObjectByType<AddressableAndroidSceneManager>();
            
            if (sceneManager == null)
            {
                Utilities.LogX.Error<GameObject>("AddressableAndroidSceneManager is not assigned. Please assign: ", "Addressable_SceneLoader_Menu");
            }
        }
    }





    [ContextMenu("ChapterTitles")]
    public void ChapterTitles()
    {
        // Each title is prefixed with a newline, so the context-menu output lists one title per
        // line.
        Debug.Log(string.Join(", ", chapterInfo.ConvertAll(s => "\n" + s.chapterTitle)));
    }
}




[System.Serializable]
public class MenuSceneChapterInfo
{
    [Header("Hierarchy")]
    public string chapterTitle;

    [Header("InGame")]
    public Sprite chapterCoverImage;
    public string chapterNumberText;
    public string chapterName;
}
