/*
 * Stand-in for the Unity engine's platform services: Time, Input (set by the host each frame),
 * Screen, Application (an Android device; LoadLevel at the end of the frame), PlayerPrefs (kept in
 * a file under persistentDataPath), Resources and Debug.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		private static float scale = 1f;

		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = Math.Max(0f, value); }
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		None,
		Escape,
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow
	}

	/// <summary>
	/// What the host sets before a frame holds for that frame only, but for the acceleration.
	/// </summary>
	public static class Input
	{
		private static readonly List<Touch> nextTouches = new List<Touch>();
		private static readonly List<KeyCode> nextKeysUp = new List<KeyCode>();
		private static Touch[] currentTouches = new Touch[0];
		private static List<KeyCode> currentKeysUp = new List<KeyCode>();

		public static Vector3 acceleration { get; set; }

		public static Touch[] touches
		{
			get { return (Touch[])currentTouches.Clone(); }
		}

		public static int touchCount
		{
			get { return currentTouches.Length; }
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return currentKeysUp.Contains(key);
		}

		/// <summary>
		/// True on the frame a touch ends.
		/// </summary>
		public static bool GetMouseButtonUp(int button)
		{
			foreach (Touch touch in currentTouches)
			{
				if (button == 0 && touch.phase == TouchPhase.Ended)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Host API: a touch for the next frame.
		/// </summary>
		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			Touch touch = new Touch();
			touch.position = position;
			touch.phase = phase;
			nextTouches.Add(touch);
		}

		/// <summary>
		/// Host API: a key released in the next frame.
		/// </summary>
		public static void SetKeyUp(KeyCode key)
		{
			nextKeysUp.Add(key);
		}

		internal static void BeginFrame()
		{
			currentTouches = nextTouches.ToArray();
			currentKeysUp = new List<KeyCode>(nextKeysUp);
			nextTouches.Clear();
			nextKeysUp.Clear();
		}

		internal static void EndFrame()
		{
			currentTouches = new Touch[0];
			currentKeysUp.Clear();
		}

		internal static void Reset()
		{
			nextTouches.Clear();
			nextKeysUp.Clear();
			EndFrame();
			acceleration = new Vector3(0f, 0f, -1f);
		}
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>
	/// A landscape phone screen of 1280 by 720 pixels at 240 dpi.
	/// </summary>
	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 240f; } }
		public static ScreenOrientation orientation { get; set; }
		public static int sleepTimeout { get; set; }
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		WindowsEditor,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Player.dataPath);
				return Player.dataPath;
			}
		}

		public static bool isLoadingLevel
		{
			get { return Player.pendingLevel != null; }
		}

		/// <summary>
		/// Loads the scene at the end of the frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Player.pendingLevel = name;
		}

		public static void OpenURL(string url)
		{
			Player.Print("app", "open " + url);
		}

		public static void Quit()
		{
			Player.Print("app", "quit");
			Player.quit = true;
		}
	}

	/// <summary>
	/// Kept as lines of a key, a tab and the value in persistentDataPath/PlayerPrefs.txt.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		private static string path
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		internal static void Reload()
		{
			values = null;
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(path))
					{
						foreach (string line in File.ReadAllLines(path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
							}
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			return Values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string value;
			return Values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> entry in Values)
			{
				lines.Add(entry.Key + "\t" + entry.Value);
			}
			File.WriteAllLines(path, lines);
		}
	}

	public sealed class TextAsset : Object
	{
		internal TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string text { get; private set; }
	}

	public static class Resources
	{
		/// <summary>
		/// A prefab that the host registered, else the text of Resources/path.txt beside the game.
		/// </summary>
		public static Object Load(string path)
		{
			return Player.LoadResource(path);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Player.Print("log", Convert.ToString(message, CultureInfo.InvariantCulture));
		}

		public static void LogError(object message)
		{
			Player.Print("log", "Error: " + Convert.ToString(message, CultureInfo.InvariantCulture));
		}
	}
}
