/*
 * Hides a GameObject at startup and shows it once the current time reaches a configured target
 * date, checking from a coroutine loop. Awake parses the target and tags it as UTC or local.
 * MainLoop then optionally syncs with internet time. After that, every checkIntervalSeconds it
 * re-syncs if resyncIntervalSeconds have passed since the last attempt, and compares the current
 * time with the target. A sync sends HEAD requests to each URL in turn and stores the difference
 * between the first usable HTTP Date header and the device's UTC clock. GetNowUtc adds that offset
 * to DateTime.UtcNow, and falls back to the plain device clock until a sync has succeeded.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;

public class ActivateAfterDateTimeAP : MonoBehaviour
{
    public enum TargetTimeZone
    {
        Local,
        Utc
    }

    [Header("What to activate")]
    public GameObject objectToActivate;

    [Header("Target date/time")]
    [Tooltip("Format: yyyy-MM-dd HH:mm:ss  (example: 2026-03-01 12:00:00)")]
    public string targetDateTime = "2026-03-01 12:00:00";
    public TargetTimeZone targetTimeZone = TargetTimeZone.Utc;

    [Header("Time source")]
    public bool tryUseInternetTime = true;
    [Tooltip("We will try these URLs (HEAD request) and read the HTTP 'Date' header.")]
    public string[] internetTimeUrls = new string[]
    {
        "https://www.google.com/generate_204",
        "https://www.cloudflare.com/",
        "https://www.microsoft.com/"
    };

    [Tooltip("How often to re-check time (seconds).")]
    public float checkIntervalSeconds = 5f;
    [Tooltip("How often to re-sync internet time (seconds).")]
    public float resyncIntervalSeconds = 300f; // 5 minutes
    [Tooltip("Timeout for each internet time request (seconds).")]
    public int requestTimeoutSeconds = 5;

    private const string TargetFormat = "yyyy-MM-dd HH:mm:ss";

    private DateTime _target;
    private bool _activated;

    // internet-time offset approach
    private TimeSpan _utcOffset = TimeSpan.Zero; // serverUtc - system.utcNow
    /// <summary>
    /// Set by the first successful sync and never cleared, so a later failed re-sync keeps using
    /// the last offset.
    /// </summary>
    private bool _hasInternetOffset;
    private double _lastSyncRealtime;       // Time.realtimeSinceStartup when last sync completed
    /// <summary>
    /// Stamped at the start of every attempt, whether it succeeds or not. Failing endpoints are
    /// therefore retried only once per resync interval, not on every check.
    /// </summary>
    private double _lastSyncAttemptRealtime; // when we last attempted a sync

    private void Awake()
    {
        // Hidden in Awake so the object is never visible before the first time check.
        if (objectToActivate != null)
            objectToActivate.SetActive(false);

        _target = ParseTargetOrThrow();
    }

    private void Start()
    {
        StartCoroutine(MainLoop());
    }

    private IEnumerator MainLoop()
    {
        // Initial sync
        if (tryUseInternetTime)
            yield return TrySyncInternetTime();

        while (!_activated)
        {
            // periodic re-sync
            if (tryUseInternetTime && (Time.realtimeSinceStartupAsDouble - _lastSyncAttemptRealtime) >= resyncIntervalSeconds)
                yield return TrySyncInternetTime();

            DateTime nowForCompare = GetNowForComparison();

            // DateTime comparison ignores Kind, so both sides must be in the same zone;
            // GetNowForComparison converts to local time only when the target is local.
            if (nowForCompare >= _target)
            {
                Activate();
                yield break;
            }

            // WaitForSeconds runs on scaled game time, so a Time.timeScale of 0 pauses the checks.
            yield return new WaitForSeconds(checkIntervalSeconds);
        }
    }

    private DateTime ParseTargetOrThrow()
    {
        // The format must match exactly under the invariant culture: "2026-03-01 12:00:00" parses,
        // while "2026-3-1 12:00" throws.
        if (!DateTime.TryParseExact(targetDateTime, TargetFormat, CultureInfo.InvariantCulture,
            DateTimeStyles.None, out DateTime parsed))
        {
            throw new FormatException(
                $"Invalid targetDateTime. Use format {TargetFormat} (example: 2026-03-01 12:00:00).");
        }

        // We will compare against either UTC now or local now.
        if (targetTimeZone == TargetTimeZone.Utc)
            return DateTime.SpecifyKind(parsed, DateTimeKind.Utc);
        else
            return DateTime.SpecifyKind(parsed, DateTimeKind.Local);
    }

    // Current "trusted" time in UTC
    private DateTime GetNowUtc()
    {
        // Example: if the server Date reads 12:00:10 while device UTC reads 12:00:00, the offset
        // is +10 s and every later call returns device UTC plus 10 s.
        if (_hasInternetOffset)
        {
            // trusted UTC
            return DateTime.UtcNow + _utcOffset;
        }

        // fallback to device UTC
        return DateTime.UtcNow;
    }

    // Comparison base depends on target setting
    private DateTime GetNowForComparison()
    {
        DateTime nowUtc = GetNowUtc();

        // For a local target, the synced UTC time is converted with the device's time zone
        // settings.
        return targetTimeZone == TargetTimeZone.Utc
            ? nowUtc
            : nowUtc.ToLocalTime();
    }

    private IEnumerator TrySyncInternetTime()
    {
        _lastSyncAttemptRealtime = Time.realtimeSinceStartupAsDouble;

        // The attempt has already been stamped, so an empty URL list is not retried until the next
        // interval.
        if (internetTimeUrls == null || internetTimeUrls.Length == 0)
            yield break;

        foreach (var url in internetTimeUrls)
        {
            // The using declaration disposes each request at the end of its iteration, including
            // when continue skips to the next URL.
            using var req = UnityWebRequest.Head(url);
            req.timeout = requestTimeoutSeconds;

            // A HEAD request fetches only the headers; each one is limited to
            // requestTimeoutSeconds.
            yield return req.SendWebRequest();

            if (req.result != UnityWebRequest.Result.Success)
                continue;

            // HTTP Date header is in UTC
            string dateHeader = req.GetResponseHeader("Date");
            if (string.IsNullOrEmpty(dateHeader))
                continue;

            // "r" is the RFC 1123 pattern, e.g. "Sun, 01 Mar 2026 12:00:00 GMT". The header has
            // one-second resolution, so the offset is only accurate to about a second plus the
            // request time.
            if (!DateTime.TryParseExact(dateHeader, "r", CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime serverUtc))
            {
                // some servers don't follow "r" formatting perfectly
                continue;
            }

            // Offset = network - local UTC
            _utcOffset = serverUtc - DateTime.UtcNow;
            _hasInternetOffset = true;
            _lastSyncRealtime = Time.realtimeSinceStartupAsDouble;
            // Stops at the first URL that gives a usable time; the remaining URLs serve only as
            // fallbacks.
            yield break;
        }
    }

    private void Activate()
    {
        // Setting this flag also ends MainLoop's while condition, so Activate runs at most once
        // per loop.
        _activated = true;
        if (objectToActivate != null)
            objectToActivate.SetActive(true);
    }
}
