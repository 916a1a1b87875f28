using System;
using UnityEngine;

/// <summary>
/// The start: does the Unity player's part (registers the two scenes, loads the menu, runs the frames) and plays a player's typed commands, one a line
/// Settings, read by the engine as it starts: PLAYERPREFS_PATH, the file the progress is kept in (the same file carries on, a new one starts afresh), and RANDOM_SEED
/// </summary>
public static class Program
{
	public static void Main()
	{
		Start();

		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.Write(Commands.Run(line));
		}
	}

	/// <summary>
	/// starts the game as the player does, and waits for its first screen
	/// </summary>
	public static void Start()
	{
		Player.Reset();

		// the project's Script Execution Order: the engine runs after the vehicles it replaces and removes
		Player.executionOrder[typeof(GameEngine)] = 100;
		Player.RegisterScene(1, MenuScene.Build);
		Player.RegisterScene(2, GameScene.Build);
		Application.LoadLevel(1);
		Commands.Settle();
	}
}
