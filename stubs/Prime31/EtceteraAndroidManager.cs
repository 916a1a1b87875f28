// Stands in for Prime31's EtceteraAndroidManager: the events of the native dialogs.
using System;

public class EtceteraAndroidManager
{
	public static Action<string> alertButtonClickedEvent;
}
