using System;
using System.IO;
using UnityEngine;

// A fresh world for one test: the stand-in server in-process on a free port (GAME_SERVER set; its data file if given), PlayerPrefs in the given file
// (a fresh temporary one unless given), the example's scenes, scene 0 loaded and run until scene 1 is up.
// The player's taps, waits and looks go through the example's command interpreter.
public sealed class World : IDisposable
{
	// A saved game whose player has been through the block tutorial.
	public const string TutorialDone = "{\"ints\":{\"TutorialBlock\":9999}}";

	public readonly GameServer Server = new GameServer();
	public readonly string PrefsFile;

	public World(string prefsFile = null, string prefs = null, string serverData = null)
	{
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
		if (prefs != null) File.WriteAllText(PrefsFile, prefs);
		// Both variables are set before the scenes start, so the game uses this prefs file and
		// server from its first frame.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
		int port = GameServer.FreePort();
		Server.Start(port, serverData);
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
		Scenes.Register();
		Scenes.Start();
		WaitUntil(() => GameMgr.Instance != null && Application.loadedLevel == 1, 10f);
	}

	// What the taps in it do while neither ad network has an ad.
	public static void NoAds(Action taps)
	{
		// Both flags go back to true even when the taps throw, so later tests see ads again.
		FenvotroAdfurikun.TestAvailable = FenvotroUnityAds.TestAvailable = false;
		try { taps(); }
		finally { FenvotroAdfurikun.TestAvailable = FenvotroUnityAds.TestAvailable = true; }
	}

	public void Tap(string target, params string[] args) => Commands.Tap(target, args);
	public void Wait(float seconds) => EngineHost.Run(seconds);
	public string Show(string path) => Commands.Show(path);

	// Frames pass until the condition holds (false if it does not within the game time given).
	public bool WaitUntil(Func<bool> condition, float seconds)
	{
		// Time here is game time counted in frame steps.
		for (float t = 0f; t < seconds; t += EngineHost.FrameStep)
		{
			if (condition()) return true;
			EngineHost.Step();
		}
		// A last check after the final step, so a condition met on that frame counts.
		return condition();
	}

	public void Dispose()
	{
		EngineHost.Quit();
		Server.Stop();
	}
}
