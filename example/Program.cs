using System;
using System.IO;
using UnityEngine;

// Starts the game as the player would: the stand-in game server (unless GAME_SERVER names one), scene 0, then the player's
// input lines (Commands) until the input ends, when the application quits.
public static class Program
{
	public static void Main()
	{
		GameServer server = null;
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER")))
		{
			int port = GameServer.FreePort();
			server = new GameServer();
			server.Start(port, Environment.GetEnvironmentVariable("GAME_SERVER_DATA"));
			Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		}
		Console.WriteLine("Game server: " + Environment.GetEnvironmentVariable("GAME_SERVER"));
		Console.WriteLine("Saved game (PlayerPrefs): " + Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string f && f != "" ? f : "playerprefs.json"));

		Scenes.Register();
		Scenes.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				string shown = Commands.Run(line);
				if (shown != null) Console.WriteLine(shown);
			}
			catch (Exception e)	// a line the game cannot take: said, and the game goes on
			{
				Console.WriteLine("? " + line + ": " + (e.InnerException ?? e).Message);
			}
		}
		EngineHost.Quit();
		server?.Stop();
	}
}
