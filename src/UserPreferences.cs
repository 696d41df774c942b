/*
 * Keeps an API endpoint, an auth token, a chapter id and a book id in PlayerPrefs under fixed
 * keys, with one save and one get per value. The values outlive the scene and the session.
 */
using UnityEngine;

/// <summary>
/// The chapter opened from the menu, kept in PlayerPrefs for the chapter scene to read.
/// </summary>
public static class UserPreferences
{
    private const string ApiEndPointKey = "UserPrefs.ApiEndPoint";
    private const string AuthTokenKey = "UserPrefs.AuthToken";
    private const string ChapterIdKey = "UserPrefs.ChapterId";
    private const string BookIdKey = "UserPrefs.BookId";

    /// <summary>
    /// PlayerPrefs holds writes in memory until Unity flushes them on a normal quit or a
    /// PlayerPrefs.Save call.
    /// </summary>
    public static void SaveApiEndPoint(string endPoint)
    {
        PlayerPrefs.SetString(ApiEndPointKey, endPoint);
    }

    public static void SaveAuthToken(string token)
    {
        PlayerPrefs.SetString(AuthTokenKey, token);
    }

    public static void SaveChapterId(int chapterId)
    {
        PlayerPrefs.SetInt(ChapterIdKey, chapterId);
    }

    public static void SaveBookId(int bookId)
    {
        PlayerPrefs.SetInt(BookIdKey, bookId);
    }

    public static string GetApiEndPoint()
    {
        return PlayerPrefs.GetString(ApiEndPointKey);
    }

    public static string GetAuthToken()
    {
        return PlayerPrefs.GetString(AuthTokenKey);
    }

    /// <summary>
    /// Before any save, this returns PlayerPrefs' default of 0, which reads the same as a saved 0.
    /// </summary>
    public static int GetBookId()
    {
        return PlayerPrefs.GetInt(BookIdKey);
    }

    public static int GetChapterId()
    {
        return PlayerPrefs.GetInt(ChapterIdKey);
    }
}
