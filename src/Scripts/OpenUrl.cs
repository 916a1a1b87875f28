using UnityEngine;

/// <summary>
/// Opens a web address outside the game
/// </summary>
public class OpenUrl
{
	public static void Open(string url)
	{
		UiLog.Log("OPEN URL: " + url, UiLog.eSourceType.social);
		Application.OpenURL(url);
	}
}
