/*
 * Points the loader's initial URL at a PDF page: doc.pdf and 3 give doc.pdf#page=3.
 */
using UnityEngine;

public class VuplexPdfUrl : MonoBehaviour
{
    public VuplexPlatformPrefabLoader vuplexPlatformPrefabLoader;

    public void SetupUrlPdf(string url, int index)
    {
        vuplexPlatformPrefabLoader.initialUrl = url + "#page="+index.ToString();
    }
}
