// Stand-in for the outside analytics helper script. The service can't be had here: events are
// recorded and printed, and nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class GoogleAnalyticsHelper
{
	public static string account, domain;
	public static List<string> events = new List<string>();

	public static void Settings(string accountId, string domainName)
	{
		account = accountId;
		domain = domainName;
	}

	public static void LogEvent(string studio, string game, string category, string label, int value)
	{
		string logged = string.Join(" ", studio, game, category, label, value);
		events.Add(logged);
		Debug.Log("analytics event " + logged);
	}
}
