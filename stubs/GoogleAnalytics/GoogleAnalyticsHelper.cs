// Stands in for the GoogleAnalyticsHelper of google-analytics-for-unity: keeps the hits it is given in hits and sends nothing.
using System.Collections.Generic;

public class GoogleAnalyticsHelper
{
	public static List<string> hits = new List<string>();

	// Nothing is sent, so there is no account to open
	public static void Initialize(string accountId, string domain)
	{
	}

	public static void TrackPage(string page)
	{
		hits.Add("page " + page);
	}

	public static void TrackEvent(string category, string action)
	{
		hits.Add("event " + category + "/" + action);
	}

	public static void TrackEvent(string category, string action, int value)
	{
		hits.Add("event " + category + "/" + action + "/" + value);
	}
}
