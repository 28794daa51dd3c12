// Stand-in for the game engine's static services: Time, Input (fed by the host), Application,
// Screen, QualitySettings, PlayerPrefs (kept in a file in persistentDataPath), Debug, Random,
// Mathf and the device's Handheld.Vibrate (prints a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Grows by a fixed 1/60 s each host frame, whatever timeScale is; Unity reads the real
		/// clock.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool held, down, up;

		public static Vector3 mousePosition { get; private set; }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || down; } }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked and any other button reads false, where Unity also reports the
		/// right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		/// <summary>Host: a key pressed during the next frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// <summary>Host: where the pointer is and whether its button is held during the next frame.</summary>
		public static void SetMouse(Vector3 position, bool isHeld)
		{
			mousePosition = position;
			down |= isHeld && !held;
			up |= !isHeld && held;
			held = isHeld;
		}

		internal static void Clear()
		{
			keysDown.Clear();
			down = up = false;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Not read by the host, which always steps 1/60 s per frame whatever this holds; Unity
		/// would pace frames by it.
		/// </summary>
		public static int targetFrameRate;
		public static string persistentDataPath { get; set; } = ".";
		public static bool isLoadingLevel { get { return Host.pendingLevel.HasValue; } }

		/// <summary>Loads the level at the end of this frame.</summary>
		public static void LoadLevel(int index) { Host.pendingLevel = index; }

		public static void Quit()
		{
			PlayerPrefs.Save();
			Host.quitRequested = true;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1920 by 1080 until SetResolution changes it; Unity reports the real window size.
		/// </summary>
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;

		public static void SetResolution(int w, int h, bool fullscreen)
		{
			width = w;
			height = h;
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("vibrate"); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		/// <summary>Read from the file in persistentDataPath, again whenever that folder changes.</summary>
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				values = new Dictionary<string, object>();
				loadedFrom = FilePath;
				if (File.Exists(FilePath))
				{
					foreach (string[] f in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
					{
						values[f[0]] = f[1] == "i" ? (object)int.Parse(f[2]) : f[2];
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		/// <summary>A new world reads the file again.</summary>
		internal static void Forget() { values = null; }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }

		/// <summary>min to max - 1; min when the range is empty.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		/// <summary>
		/// max is never returned, since NextDouble stays below 1; Unity's float Range can return
		/// max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 v;
				do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f || v.sqrMagnitude < 1e-4f);
				return v.normalized;
			}
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0 ? 1f : -1f; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}
}
