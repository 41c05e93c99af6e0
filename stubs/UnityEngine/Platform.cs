// Stand-in for the Unity engine's platform services, written for this project from the game's calls:
// Application (LoadLevel answered by Engine.SceneBuilder; OpenURL and screenshots recorded), Screen,
// PlayerPrefs kept in a file, Debug printing to the console, Handheld (movies recorded, none played),
// Input (the touches of this frame, as the host feeds them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown, Hungarian = Hugarian }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static string dataPath { get; set; } = "/data/app/game.apk";
		public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-persistent");
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>
		/// Always true here; in Unity this is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> Screenshots = new List<string>();

		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// Records and logs the address instead of opening it, unlike Unity, which hands it to the
		/// system browser.
		/// </summary>
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Only logs; Unity closes the running player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
		// Writes a blank placeholder image: nothing is rendered.
		public static void CaptureScreenshot(string filename)
		{
			string path = System.IO.Path.IsPathRooted(filename) ? filename : System.IO.Path.Combine(persistentDataPath, filename);
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
			File.WriteAllBytes(path, new byte[0]);
			Screenshots.Add(path);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here, while in Unity the screen size is read-only and reports the real display.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// The touches on the screen this frame: the host sets them before it plays the frame.
	public static class Input
	{
		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}


	// Kept in a file so that a later run reads what an earlier one saved; Folder is settable for tests.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> _values;
		static string _folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-playerprefs");
		public static string Folder { get { return _folder; } set { _folder = value; _values = null; } }
		static string FilePath { get { return System.IO.Path.Combine(_folder, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) _values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return _values;
			}
		}
		/// <summary>
		/// Writes the whole file on every set, unlike Unity, which keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		static string Get(string key) { return Values.TryGetValue(key, out string v) ? v : null; }

		public static void SetInt(string key, int value) { Set(key, "i" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key);
			return v != null && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v = Get(key);
			return v != null && v[0] == 'f' ? float.Parse(v.Substring(1), System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			string v = Get(key);
			return v != null && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(_folder);
			File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get; set; }
		public static readonly List<string> Lines = new List<string>();
		static void Write(string kind, object message)
		{
			string line = kind + message;
			Lines.Add(line);
			Console.WriteLine(line);
		}
		public static void Log(object message) { Write("", message); }
		/// <summary>
		/// The context object is ignored; in Unity it marks the object that the message refers to.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
		/// <summary>
		/// Draws nothing, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f) { }
		/// <summary>
		/// Does nothing, unlike Unity, which pauses the editor.
		/// </summary>
		public static void Break() { }
	}

	// Plays no movie: the request is recorded.
	public static class Handheld
	{
		public static readonly List<string> MoviesPlayed = new List<string>();
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			MoviesPlayed.Add(path);
			Debug.Log("PlayFullScreenMovie " + path + " " + controlMode);
			return true;
		}
	}
}
