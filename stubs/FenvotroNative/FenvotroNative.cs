// Stand-in for the FenvotroNative plug-in (device id, e-mail, app version, local notifications): answers from the settings, records notifications.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FenvotroNative
{
	static FenvotroNative instance;
	public static FenvotroNative Instance { get { return instance ?? (instance = new FenvotroNative()); } }

	// The local notifications registered, "id seconds title message" (for tests).
	readonly List<string> notifications = new List<string>();
	public IList<string> Notifications { get { return notifications.AsReadOnly(); } }

	public string GetDeviceUdid() { return Environment.GetEnvironmentVariable("DEVICE_ID") ?? "device1"; }
	public string GetEmailAdress() { return Environment.GetEnvironmentVariable("DEVICE_EMAIL") ?? "player1@example.com"; }
	public string GetGameVersion() { return Environment.GetEnvironmentVariable("GAME_VERSION") ?? "1.0.0"; }

	public void RegisterLocalNotification(int id, int seconds, string title, string message)
	{
		string line = id + " " + seconds + " " + title + " " + message;
		notifications.Add(line);
		Debug.Log("FenvotroNative.RegisterLocalNotification " + line);
	}

	public void UnRegisterLocalNotification()
	{
		notifications.Clear();
		Debug.Log("FenvotroNative.UnRegisterLocalNotification");
	}
}
