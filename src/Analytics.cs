/*
 * Sends analytics events through GoogleAnalyticsHelper, configuring it lazily on the first
 * LogGoogle call. ConnectGoogleAnalytics stores the studio and game names in statics, which each
 * later event reuses. Events are dropped whenever the device reports no network reachability.
 */
using System;
using UnityEngine;

public class Analytics
{
    /// <summary>
    /// Once set, later LogGoogle calls skip configuration.
    /// </summary>
    private static bool Setup;
    public static string GoogleAnalyticsGameName = string.Empty;
    public static string GoogleAnalyticsStudio = string.Empty;
    public static string StatLogURL = string.Empty;
    public static string Version = string.Empty;

    public static void ConnectGoogleAnalytics(string studio, string gameName, string accountId)
    {
        // Fills in a fixed default domain when the caller gives none.
        ConnectGoogleAnalytics(studio, gameName, accountId, "127.0.0.1");
    }

    public static void ConnectGoogleAnalytics(string studio, string gameName, string accountId, string domain)
    {
        GoogleAnalyticsStudio = studio;
        GoogleAnalyticsGameName = gameName;
        GoogleAnalyticsHelper.Settings(accountId, domain);
    }

    public static void LogGoogleAnalyticsEvent(string category, string label, int value)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            GoogleAnalyticsHelper.LogEvent(GoogleAnalyticsStudio, GoogleAnalyticsGameName, category, label, value);
        }
    }

    public static void LogGoogle(string category, string label, int value)
    {
        if (!Setup)
        {
            // Set before connecting, so configuration runs at most once.
            Setup = true;
            Version = "1";
            ConnectGoogleAnalytics("ExampleStudio", "PTTR-7DFPS", "UA-00000000-0", "127.0.0.1");
        }
        LogGoogleAnalyticsEvent(category, label, value);
    }
}
