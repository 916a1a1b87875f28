using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

// Starts the game's stores as UiManager.InitBuild does, over a PlayerPrefs file of the test's own
static class GameStart
{
	// a fresh process for this test: an empty PlayerPrefs file, and the game's once-a-launch statics as at launch
	public static void NewPrefsFile()
	{
		// A new path per call, so each start begins with no saved progress.
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid() + ".txt"));
		// Private statics are reset through reflection, so a start within this process sees them
		// as a new launch does.
		typeof(Translate).GetField("dictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Dictionary<string, string>());
		typeof(UiManager).GetField("initilizedSession", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	// a new start of the game on the same PlayerPrefs file
	public static void Start()
	{
		// Reset reloads PlayerPrefs from PLAYERPREFS_PATH, which must happen before the stores
		// below read them.
		Player.Reset();
		LocalStorage.Init();
		// the words stay for the process, as Translate.Init runs once a launch
		if (!Translate.Exists("ldtitle")) Translate.Init(Const.LANGUAGE);
		Const.INIT_TRANSLATED_VARS();
		Shop.Init();
		Missions.Init();
	}
}
