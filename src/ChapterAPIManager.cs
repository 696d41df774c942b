using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Requests the chapter's topics from the endpoint saved when the chapter was opened, builds the
/// book's page and video setup from the answer and announces it.
/// </summary>
public class ChapterAPIManager : MonoBehaviour
{
    [Serializable]
    public class ChapterTopic
    {
        public string title;
        public int pageIndex;
        public string videoUrl;
    }

    [Serializable]
    public class ChapterTopicsResponse
    {
        public string pdfUrl;
        public List<ChapterTopic> topics = new List<ChapterTopic>();
    }

    [Header("Book Views")]
    [SerializeField] private VuplexPdfUrl vuplexPdfUrl;
    [SerializeField] private VideoManager videoManager;

    [Header("Request")]
    [SerializeField] private int timeoutSeconds = 15;

    public event Action<PdfDynamicSetup> OnPdfSetupComplete;

    private void Start()
    {
        StartCoroutine(FetchChapterTopics());
    }

    private IEnumerator FetchChapterTopics()
    {
        // The saved endpoint ends with "chapterId", so the id is given as its value.
        string url = UserPreferences.GetApiEndPoint() + "=" + UserPreferences.GetChapterId();

        using (var request = UnityWebRequest.Get(url))
        {
            request.SetRequestHeader("Authorization", "Bearer " + UserPreferences.GetAuthToken());
            request.timeout = timeoutSeconds;
            yield return request.SendWebRequest();

            if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError("Chapter topics request failed: " + request.error);
                yield break;
            }

            var response = JsonUtility.FromJson<ChapterTopicsResponse>(request.downloadHandler.text);
            if (response == null || response.topics == null)
            {
                Debug.LogError("Chapter topics answer could not be read.");
                yield break;
            }

            OnPdfSetupComplete?.Invoke(new PdfDynamicSetup(response.pdfUrl, response.topics, vuplexPdfUrl, videoManager));
        }
    }
}
