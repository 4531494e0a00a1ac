// Stand-in for the Unity player's host services: Input (keys pressed by typed commands), Time (a fixed
// step a frame), Screen (1920 x 1080), Application, PlayerPrefs (a key=value file), Resources (blank
// placeholder art) and Debug (lines on Engine.Out).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode
	{
		None,
		Return,
		Escape,
		Tab,
		Space,
		A, D, E, F, Q, R, S, W,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		LeftShift, LeftControl,
		Keypad0, KeypadPeriod, KeypadDivide, KeypadMinus, KeypadPlus,
		Mouse0, Mouse1
	}

	/// <summary>A typed `key NAME` is down (and held) for one frame and up the frame after.</summary>
	public static class Input
	{
		static readonly Queue<KeyCode> queued = new Queue<KeyCode>();
		internal static KeyCode pressed;
		static KeyCode released;

		internal static void Clear()
		{
			queued.Clear();
			pressed = released = KeyCode.None;
		}

		internal static void Press(KeyCode key)
		{
			queued.Enqueue(key);
		}

		internal static void BeginFrame()
		{
			released = pressed;
			pressed = queued.Count > 0 ? queued.Dequeue() : KeyCode.None;
		}

		public static Vector3 mousePosition
		{
			get { return new Vector3(Screen.width / 2, Screen.height / 2, 0); }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return key != KeyCode.None && pressed == key;
		}

		public static bool GetKey(KeyCode key)
		{
			return GetKeyDown(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return key != KeyCode.None && released == key;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return GetKeyDown(KeyCode.Mouse0 + button);
		}
	}

	public static class Time
	{
		public static float time
		{
			get { return Engine.frameCount * Engine.FrameTime; }
		}

		public static float deltaTime
		{
			get { return Engine.FrameTime; }
		}
	}

	public static class Screen
	{
		public static int width
		{
			get { return 1920; }
		}

		public static int height
		{
			get { return 1080; }
		}

		public static bool lockCursor;
	}

	public static class Application
	{
		/// <summary>The player's data folder: "Data" beside the program.</summary>
		public static string dataPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
		}

		/// <summary>Loaded at the end of the frame: objects not kept by DontDestroyOnLoad are destroyed, what
		/// Engine.Scenes holds for the level is built, then OnLevelWasLoaded is sent. The levels' own
		/// content is not written.</summary>
		public static void LoadLevel(string name)
		{
			Engine.levelToLoad = name;
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			Engine.Out.WriteLine("open: " + url);
		}

		/// <summary>Nothing is drawn, so the screenshot is a blank image: a 1 x 1 black PNG.</summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			File.WriteAllBytes(filename, new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 1, 0, 0, 0, 1,
				8, 0, 0, 0, 0, 58, 126, 155, 85, 0, 0, 0, 10, 73, 68, 65, 84, 120, 156, 99, 96, 0, 0, 0, 2, 0, 1, 72, 175, 164, 113,
				0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130 });
		}
	}

	/// <summary>Kept in one key=value file named by the environment variable GAME_PREFS (default
	/// PlayerPrefs.txt in the current folder); loaded by Engine.Reset, written at the end of a frame that
	/// changed it.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;
		static bool changed;

		static PlayerPrefs()
		{
			Load();
		}

		internal static void Load()
		{
			Flush();
			values.Clear();
			path = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "PlayerPrefs.txt";
			if (!File.Exists(path))
				return;
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					values[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}

		internal static void Flush()
		{
			if (!changed)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(path, lines);
			changed = false;
		}

		static void Set(string key, string value)
		{
			string old;
			if (values.TryGetValue(key, out old) && old == value)
				return;
			values[key] = value;
			changed = true;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, value);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string s;
			float f;
			return values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
		}

		public static int GetInt(string key, int defaultValue)
		{
			string s;
			int i;
			return values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string s;
			return values.TryGetValue(key, out s) ? s : defaultValue;
		}
	}

	/// <summary>The game's Resources folder without its art: the textures, skins and sounds that the scripts
	/// load (and the lobby catalogue's tournament logos) are listed here and load as blank objects of their
	/// kind, named by the file; prefabs are not written, so loading one gives null, as Unity does for a
	/// missing resource, unless a test has handed one in (AddPrefab).</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>A test's own prefab, put together as the asset would hold it, under the path the scripts
		/// load; like an asset it leaves the scene, so only its instances run.</summary>
		public static void AddPrefab(string path, GameObject prefab)
		{
			prefabs[path] = prefab;
			Unlist(prefab);
		}

		static void Unlist(GameObject go)
		{
			Engine.objects.Remove(go);
			foreach (Transform child in go.transform.children)
				Unlist(child.gameObject);
		}

		static readonly List<string> files = new List<string> {
			"GUI/GUI.guiskin", "GUI/GUICInput.guiskin", "GUI/BG_Overlay_left.png", "GUI/loading.png",
			"GUI/loading_wheel.png", "GUI/logo_large.png", "GUI/NewHUD/1920/LockOn.png", "GUI/HUD/Crosshair/crosshair.png",
			"GUI/HUD/Crosshairs/Crosshairs/1.png", "Wasp.png", "Duzzy.png", "Cloak Enabled.wav", "Cloak Disabled.wav",
			"GUI/Tournaments/SpringCup.png", "GUI/Tournaments/WaspTrophy.png" };

		static Resources()
		{
			for (int i = 1; i <= 27; i++)
			{
				files.Add("GUI/HUD/Health_Bar/Health_" + i + ".png");
				files.Add("GUI/HUD/Energy_Bar/Energy_" + i + ".png");
			}
		}

		public static Object Load(string path)
		{
			if (prefabs.ContainsKey(path))
				return prefabs[path];
			string file = files.Find(f => f.Substring(0, f.LastIndexOf('.')) == path);
			if (file == null)
				return null;
			string extension = file.Substring(file.LastIndexOf('.'));
			Object blank = extension == ".png" ? new Texture2D(1, 1) : extension == ".guiskin" ? new GUISkin() : new AudioClip();
			blank.name = Path.GetFileName(path);
			return blank;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Out.WriteLine("log: " + message);
		}
	}
}
