using System;

/// <summary>
/// The update host's version.json, as AutoUpdater reads it.
/// </summary>
[Serializable]
public class VersionManifest
{
    public string latestVersion;
    public string minimumSupportedVersion;
    public bool mandatory;
    public string releaseNotes;
    public string installerUrl;
    public string sha256;
    public long fileSizeBytes;
}
