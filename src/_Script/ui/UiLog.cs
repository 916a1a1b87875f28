using UnityEngine;

/// <summary>
/// Log of the ui, the store and the social links, each line marked with its source
/// </summary>
public class UiLog
{
	public enum eSourceType
	{
		ui,
		iAp,
		social,
	}

	public static void Log(string message)
	{
		Log(message, eSourceType.ui);
	}

	public static void Log(string message, eSourceType type)
	{
		Debug.Log("[" + type + "] " + message);
	}

	/// <summary>
	/// called when the ui of a scene goes; the log holds nothing of it
	/// </summary>
	public static void Destroy()
	{
	}
}
