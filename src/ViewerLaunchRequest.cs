/*
 * Passes a viewer launch request through PlayerPrefs. SetFromDesktopMenu stores a scene GUID, an
 * API endpoint, a token, chapter and book ids, and a flag. TryConsumeDesktopMenuRequest reads them
 * once and then deletes every key.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

public static class ViewerLaunchRequest
{
    private const string KeySceneGuid = "MS3DV_REQ_SCENE_GUID";
    private const string KeyApiEndpoint = "MS3DV_REQ_API";
    private const string KeyAuthToken = "MS3DV_REQ_TOKEN";
    private const string KeyChapterId = "MS3DV_REQ_CHAPTER";
    private const string KeyBookId = "MS3DV_REQ_BOOK";
    private const string KeyHasRequest = "MS3DV_REQ_HAS";

    public static void SetFromDesktopMenu(AssetReference sceneRef, string apiEndpoint, string authToken, int chapterId, int bookId)
    {
        // The flag is what the consume method checks; null strings are stored as empty, and Save
        // writes the keys to disk so they outlast a scene change or restart.
        PlayerPrefs.SetInt(KeyHasRequest, 1);
        PlayerPrefs.SetString(KeySceneGuid, sceneRef.AssetGUID ?? "");
        PlayerPrefs.SetString(KeyApiEndpoint, apiEndpoint ?? "");
        PlayerPrefs.SetString(KeyAuthToken, authToken ?? "");
        PlayerPrefs.SetInt(KeyChapterId, chapterId);
        PlayerPrefs.SetInt(KeyBookId, bookId);
        PlayerPrefs.Save();
    }

    public static bool TryConsumeDesktopMenuRequest(out string sceneGuid, out string apiEndpoint, out string authToken, out int chapterId, out int bookId)
    {
        // Defaults come first, so callers always get empty strings and zeros when false is
        // returned.
        sceneGuid = "";
        apiEndpoint = "";
        authToken = "";
        chapterId = 0;
        bookId = 0;

        if (PlayerPrefs.GetInt(KeyHasRequest, 0) != 1)
            return false;

        sceneGuid = PlayerPrefs.GetString(KeySceneGuid, "");
        apiEndpoint = PlayerPrefs.GetString(KeyApiEndpoint, "");
        authToken = PlayerPrefs.GetString(KeyAuthToken, "");
        chapterId = PlayerPrefs.GetInt(KeyChapterId, 0);
        bookId = PlayerPrefs.GetInt(KeyBookId, 0);

        // Clear request so it is consumed only once.
        PlayerPrefs.DeleteKey(KeyHasRequest);
        PlayerPrefs.DeleteKey(KeySceneGuid);
        PlayerPrefs.DeleteKey(KeyApiEndpoint);
        PlayerPrefs.DeleteKey(KeyAuthToken);
        PlayerPrefs.DeleteKey(KeyChapterId);
        PlayerPrefs.DeleteKey(KeyBookId);
        PlayerPrefs.Save();

        // Keys are deleted even when the GUID is empty, so such a request returns false but is
        // still used up.
        return !string.IsNullOrEmpty(sceneGuid);
    }
}
