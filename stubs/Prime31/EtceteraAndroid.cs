// Stands in for Prime31's EtceteraAndroid native alert: the alert showing (title, message, button) stays in alert until PressAlertButton presses its button.
public class EtceteraAndroid
{
	public static string[] alert;

	public static void showAlert(string title, string message, string positiveButton)
	{
		alert = new string[] { title, message, positiveButton };
	}

	// Closes the alert and tells EtceteraAndroidManager which button was pressed
	public static void PressAlertButton()
	{
		string button = alert[2];
		alert = null;
		EtceteraAndroidManager.alertButtonClickedEvent?.Invoke(button);
	}
}
