using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// A player's typed commands: each acts as the player would, and answers with the text the host prints
/// </summary>
public static class Commands
{
	// a player waits until what they want to touch shows: at most this many frames
	const int framesWaitMax = 120;

	public static string Run(string line)
	{
		string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return string.Empty;

		string name = w.Length > 1 ? w[1] : string.Empty;
		string arg = w.Length > 2 ? w[2] : string.Empty;
		int frames;
		float value;
		KeyCode key;

		switch (w[0])
		{
			case "show":
				return Show();

			case "frames":
				if (!int.TryParse(name, out frames)) return "frames: give a number\n";
				Player.Frames(frames);
				return string.Empty;

			case "click":
			case "press":
			case "release":
				UIButton button = Find<UIButton>(name);
				if (button == null) return "no button " + name + " here\n";
				if (w[0] == "click") button.Click();
				else button.Press(w[0] == "press");
				break;

			case "slide":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return "slide: give a value from 0 to 1\n";
				UISlider slider = Find<UISlider>(name);
				if (slider == null) return "no slider " + name + " here\n";
				slider.sliderValue = value;
				break;

			case "alert":
				if (EtceteraAndroid.alert == null) return "no alert shows\n";
				EtceteraAndroid.PressAlertButton();
				break;

			case "key":
				if (!Enum.TryParse(name, true, out key) || (arg != "down" && arg != "up")) return "key: give a KeyCode name and down or up\n";
				Input.SetKey(key, arg == "down");
				break;

			default:
				return "unknown command " + w[0] + "\n";
		}
		Player.Frame();
		return string.Empty;
	}

	/// <summary>
	/// runs frames until the screen shown has come in
	/// </summary>
	public static void Settle()
	{
		for (int i = 0; Shown() == null && i < framesWaitMax; i++) Player.Frame();
	}

	// the screen shown now, once it has come in
	static UiState Shown()
	{
		UiState state = UiManager.GetUiState(UiManager.ui_eStateNow);
		return state != null && state.IS_ACTIVE ? state : null;
	}

	static List<UiStateDialog> OpenDialogs()
	{
		List<UiStateDialog> open = new List<UiStateDialog>();
		foreach (UiStateDialog d in UnityEngine.Object.FindObjectsOfType(typeof(UiStateDialog)))
		{
			if (d.visible) open.Add(d);
		}
		return open;
	}

	// the T named name that shows on an open dialog (on top) or on the screen shown; frames run while it isn't there yet
	static T Find<T>(string name) where T : Component
	{
		for (int i = 0; ; i++)
		{
			UiState state = Shown();
			if (state != null)
			{
				List<Transform> places = new List<Transform>();
				foreach (UiStateDialog d in OpenDialogs()) places.Add(d.transform);
				places.Add(state.transform);

				foreach (Transform place in places)
				{
					foreach (T each in place.GetComponentsInChildren<T>())
					{
						if (each.name.ToLower() == name.ToLower() && Showing(each.transform, place)) return each;
					}
				}
			}
			if (i == framesWaitMax) return null;
			Player.Frame();
		}
	}

	// what the player sees: the screen, its dialogs, a native alert, the addresses opened, the coins, and the run
	static string Show()
	{
		StringBuilder s = new StringBuilder();
		UiState state = UiManager.GetUiState(UiManager.ui_eStateNow);
		s.Append("screen: " + (state != null ? state.id : "(loading)") + "\n");
		if (state != null) Widgets(s, state.transform);

		foreach (UiStateDialog d in OpenDialogs())
		{
			s.Append("dialog: " + d.name + "\n");
			Widgets(s, d.transform);
		}
		if (EtceteraAndroid.alert != null) s.Append("alert: " + string.Join(" | ", EtceteraAndroid.alert) + "\n");
		foreach (string url in Application.openedUrls) s.Append("opened: " + url + "\n");
		s.Append("coins: " + LocalStorage.coinsTotal + "\n");

		GameEngine engine = GameEngine.instance;
		UiState game = UiManager.GetUiState(UiManager.eStates.stateGame);
		if (engine != null && engine.getMoonBuggy() != null && game != null)
		{
			Transform buggy = engine.getMoonBuggy().transform;
			Vector3 p = buggy.position;
			// the nose's angle, up above 0 and down below
			float tilt = buggy.eulerAngles.z;
			if (tilt > 180f) tilt -= 360f;
			UISlider fuel = game.transform.Find("_TL/barFuel").GetComponent<UISlider>();
			s.Append(string.Format(CultureInfo.InvariantCulture, "run: x {0:0.00} y {1:0.00} tilt {2:0.0} distance {3:0}m fuel {4:0.00} boost {5:0.00} coins {6}\n",
				p.x, p.y, tilt, UiManager.game.GetDistance(), fuel.sliderValue, UiManager.game.GetBoostMeterValue(), UiManager.game.GetCoinCount()));

			// the best run of the zone, racing beside it
			GE_GhostCar ghost = (GE_GhostCar)UnityEngine.Object.FindObjectOfType(typeof(GE_GhostCar));
			if (ghost != null) s.Append(string.Format(CultureInfo.InvariantCulture, "ghost: x {0:0.00} y {1:0.00}\n", ghost.transform.position.x, ghost.transform.position.y));
		}
		return s.ToString();
	}

	// the labels, sprites and sliders under root that show (active, enabled, not see-through, on no hidden panel), and the buttons that do something
	static void Widgets(StringBuilder s, Transform root)
	{
		List<string> buttons = new List<string>();
		foreach (Component c in root.GetComponentsInChildren<Component>())
		{
			if (!Showing(c.transform, root)) continue;

			UIWidget w = c as UIWidget;
			if (w != null && (!w.enabled || w.alpha <= 0)) continue;

			string text = null;
			if (c is UILabel) text = ((UILabel)c).text;
			else if (c is UISprite && ((UISprite)c).spriteName != null) text = "[" + ((UISprite)c).spriteName + "]";
			else if (c is UISlider) text = ((UISlider)c).sliderValue.ToString("0.00", CultureInfo.InvariantCulture);
			else if (c is UiButtonEventLink && (((UiButtonEventLink)c).aMethod[0] != null || ((UiButtonEventLink)c).aMethod[1] != null)) buttons.Add(c.name);

			if (!string.IsNullOrEmpty(text)) s.Append("  " + Path(c.transform, root) + ": " + text.Replace("\n", " ") + "\n");
		}
		if (buttons.Count > 0) s.Append("  buttons: " + string.Join(" ", buttons) + "\n");
	}

	static bool Showing(Transform t, Transform root)
	{
		for (; t != root.parent; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null && !panel.enabled) return false;
		}
		return true;
	}

	static string Path(Transform t, Transform root)
	{
		string path = t.name;
		for (t = t.parent; t != root; t = t.parent) path = t.name + "/" + path;
		return path;
	}
}
