// Stands in for the GoogleAnalyticsHelper of google-analytics-for-unity: takes the hits it is given and sends nothing.
public class GoogleAnalyticsHelper
{
	// Nothing is sent, so there is no account to open
	public static void Initialize(string accountId, string domain)
	{
	}

	public static void TrackPage(string page)
	{
	}

	public static void TrackEvent(string category, string action)
	{
	}

	public static void TrackEvent(string category, string action, int value)
	{
	}
}
