// Stands in for Unity's engine: Time, Debug, Random, Input, KeyCode, Screen, SystemInfo and Application.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)EngineHost.now;
		public static float deltaTime => EngineHost.FrameStep;
		public static int frameCount => EngineHost.frameCount;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
		/// <summary>
		/// Warnings and errors go to standard output exactly like Log; Unity tags each with its log
		/// type.
		/// </summary>
		public static void LogWarning(object message) => Log(message);
		public static void LogError(object message) => Log(message);
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 0, so every run gives the same sequence; Unity seeds differently each run.
		/// </summary>
		static System.Random rng = new System.Random(0);
		internal static void Seed(int seed) => rng = new System.Random(seed);
		public static float value => (float)rng.NextDouble();
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : max < min ? rng.Next(max + 1, min + 1) : min;
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

	public static class Input
	{
		static Vector3 mouse, nextMouse;
		static bool down, nextDown, pressed, released;
		static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

		internal static void Set(Vector3 position, bool isDown) { nextMouse = position; nextDown = isDown; }
		internal static void Press(KeyCode key) => nextKeys.Add(key);
		internal static void Clear()
		{
			mouse = nextMouse = Vector3.zero;
			down = nextDown = pressed = released = false;
			keys.Clear(); nextKeys.Clear();
		}
		internal static void BeginFrame()
		{
			pressed = nextDown && !down;
			released = !nextDown && down;
			down = nextDown;
			mouse = nextMouse;
			keys.Clear();
			keys.UnionWith(nextKeys);
			nextKeys.Clear();
		}

		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButton(int button) => button == 0 && down;
		public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
		public static bool GetMouseButtonUp(int button) => button == 0 && released;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// True only on the frame the key was pressed, like GetKeyDown; Unity keeps GetKey true
		/// while the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => keys.Contains(key);
	}

	public static class Screen
	{
		public static int width => 720;
		public static int height => 1280;
	}

	public static class SystemInfo
	{
		public static string deviceModel => "StandIn";
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel => EngineHost.loadedLevel;
		public static string loadedLevelName => EngineHost.loadedLevelName;

		public static void LoadLevel(int index) => EngineHost.RequestLevel(index);
		public static void LoadLevel(string name)
		{
			if (EngineHost.SceneIndex(name) < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else EngineHost.RequestLevel(EngineHost.SceneIndex(name));
		}
		public static AsyncOperation LoadLevelAsync(int index) => new AsyncOperation { level = index };
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
	}
}
