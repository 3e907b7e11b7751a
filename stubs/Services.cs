// Stand-in for the Unity engine's services the game's scripts call: Time, Input, PlayerPrefs,
// Application, Screen, Debug, LayerMask and Resources. Time moves with Engine.Step, not the wall
// clock; PlayerPrefs live in memory; the layer names come from ProjectSettings/TagManager.asset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup, timeSinceLevelLoad;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount;

		internal static void Advance(float seconds)
		{
			frameCount++;
			unscaledDeltaTime = seconds;
			// deltaTime is not capped here, whereas Unity limits it to Time.maximumDeltaTime.
			deltaTime = seconds * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += seconds;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0f;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public enum KeyCode { None, A, D, G, P, Q, R, Z, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, Space, Return }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static bool multiTouchEnabled;
		public static Touch[] touches = new Touch[0];

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		// The host presses and releases keys; down and up last one frame.
		public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
		public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }

		static T Get<T>(string key, T defaultValue) { return values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static int targetFrameRate = -1;
		public static bool quitRequested;

		public static string loadedLevelName { get { return Engine.LoadedLevelName; } }
		public static int loadedLevel { get { return Array.IndexOf(Engine.SceneNames, Engine.LoadedLevelName); } }

		// Loads at the end of the frame, as the engine does.
		public static void LoadLevel(string name) { Engine.LoadLevelAtEndOfFrame(name); }
		public static void LoadLevel(int index) { Engine.LoadLevelAtEndOfFrame(Engine.SceneNames[index]); }
		public static void Quit() { quitRequested = true; }
		/// <summary>
		/// Writes no file, unlike Unity, which saves a PNG screenshot under the given name.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static List<string> Messages = new List<string>();
		/// <summary>
		/// Messages are only appended to the list, without a level or stack trace, whereas Unity
		/// writes them to its console and log.
		/// </summary>
		public static void Log(object message) { Messages.Add("" + message); }
		public static void LogWarning(object message) { Messages.Add("" + message); }
	}

	public struct LayerMask
	{
		static string[] names;

		public static int NameToLayer(string layerName)
		{
			if (names == null)
			{
				string path = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset");
				string[] lines = File.ReadAllLines(path);
				names = lines.SkipWhile(l => l.Trim() != "layers:").Skip(1)
					.TakeWhile(l => l.TrimStart().StartsWith("-")).Select(l => l.Trim().TrimStart('-').Trim()).ToArray();
			}
			return layerName == "" ? -1 : Array.IndexOf(names, layerName);
		}
	}

	public static class Resources
	{
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return (Object[])Engine.TypedArray(type, Engine.AllComponents().Where(type.IsInstanceOfType));
		}
	}
}
