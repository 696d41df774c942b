using System.Collections.Generic;

/// <summary>
/// The chapter's book as the topics API gives it: the PDF and, per section, its page and video.
/// </summary>
public class PdfDynamicSetup
{
    private readonly string _pdfUrl;
    private readonly List<ChapterAPIManager.ChapterTopic> _topics;
    private readonly VuplexPdfUrl _pdfView;
    private readonly VideoManager _videoManager;

    public PdfDynamicSetup(string pdfUrl, List<ChapterAPIManager.ChapterTopic> topics, VuplexPdfUrl pdfView, VideoManager videoManager)
    {
        _pdfUrl = pdfUrl;
        _topics = topics;
        _pdfView = pdfView;
        _videoManager = videoManager;
    }

    /// <summary>
    /// Points the PDF view at the section's page and gives the video manager its video link.
    /// </summary>
    public void UpdatePageInfo(int sectionIndex)
    {
        // A section the API has no topic for keeps its page and has no video.
        if (sectionIndex < 0 || sectionIndex >= _topics.Count)
        {
            _videoManager.SetVideoUrl(null, sectionIndex);
            return;
        }

        var topic = _topics[sectionIndex];
        _pdfView.SetupUrlPdf(_pdfUrl, topic.pageIndex);
        _pdfView.vuplexPlatformPrefabLoader.ReloadInitialUrlOnCurrentInstance();
        var videoLoader = _videoManager.VuplexPlatformPrefabLoader;
        string previousVideo = videoLoader.initialUrl;
        _videoManager.SetVideoUrl(topic.videoUrl, sectionIndex);

        // A video view already made is made again, so it starts on this section's video.
        if (videoLoader.initialUrl != previousVideo && videoLoader.HasInstance())
        {
            videoLoader.DestroyCurrentInstance();
            if (videoLoader.isActiveAndEnabled) videoLoader.InstantiateForCurrentPlatform();
        }
    }
}
