// Stand-in for UnityEngine's Time, Random, Debug, Screen, Input, Application and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.Internal;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return Engine.s_time; } }
		public static float deltaTime { get { return Engine.s_deltaTime; } }
		public static float unscaledDeltaTime { get { return Engine.s_unscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return Engine.s_realtime; } }

		public static float timeScale
		{
			get { return Engine.s_timeScale; }
			set
			{
				if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative");
				Engine.s_timeScale = value;
			}
		}
	}

	public static class Random
	{
		static System.Random s_random = new System.Random();

		public static float value { get { return (float)s_random.NextDouble(); } }

		/// <summary>A float in [min, max].</summary>
		public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }

		/// <summary>An int in [min, max), or min when max &lt;= min.</summary>
		public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }

		public static void Log(object message, Object context) { Console.Error.WriteLine(message); }

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
			Engine.LogError(Convert.ToString(message));
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine(exception);
			Engine.LogError(exception.ToString());
		}
	}

	public static class Screen
	{
		/// <summary>The screen's size, fixed by the host.</summary>
		public static int width { get; set; } = 1136;
		public static int height { get; set; } = 640;
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public static class Input
	{
		static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_next = new HashSet<KeyCode>();

		/// <summary>Where the last touch was, in screen pixels.</summary>
		public static Vector2 touchPosition { get; private set; }

		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }

		internal static void Press(KeyCode key) { s_next.Add(key); }

		/// <summary>Keys pressed by the host count as down for the frame after.</summary>
		internal static void EndFrame()
		{
			s_down.Clear();
			s_down.UnionWith(s_next);
			s_next.Clear();
		}

		internal static void BeginTouch(GameObject go)
		{
			Camera cam = Camera.main;
			Vector3 p = cam != null ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
			touchPosition = new Vector2(p.x, p.y);
		}

		internal static void MoveTouch(Vector2 delta) { touchPosition += delta; }

		internal static void Clear()
		{
			s_down.Clear();
			s_next.Clear();
			touchPosition = Vector2.zero;
		}
	}

	public static class Application
	{
		/// <summary>GAME_DATA_PATH from the environment, else a folder under the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "sniper-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(int index) { Engine.RequestLoad(index.ToString()); }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoad(index.ToString()); }

		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name); }

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		public static void Quit() { Engine.Quit(); }
	}

	/// <summary>Saved to a file in persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_values;
		static string s_loadedFrom;

		static string File() { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }

		static Dictionary<string, string> Values
		{
			get
			{
				string file = File();
				if (s_values == null || s_loadedFrom != file)
				{
					s_values = new Dictionary<string, string>();
					s_loadedFrom = file;
					if (System.IO.File.Exists(file))
						foreach (string line in System.IO.File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) s_values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return s_values;
			}
		}

		/// <summary>Forgets what was read, so the next use reads the file again (as after a restart).</summary>
		internal static void Unload() { s_values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }

		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values)
				lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
			System.IO.File.WriteAllLines(File(), lines);
		}
	}
}
