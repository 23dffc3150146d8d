// Stand-in of the Unity engine: Time, Screen, Input, Application, Debug, PlayerPrefs (kept in a file),
// Resources (text assets from the build output's Resources folder, blank placeholders for art, sound and
// prefabs), AsyncOperation and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float scaledDelta, unscaledDelta;
		internal static bool inFixed;
		public static float timeScale { get; set; } = 1;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : scaledDelta; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		/// <summary>
		/// Read-only here; Unity starts at the same 0.02 but lets scripts set it.
		/// </summary>
		public static float fixedDeltaTime { get; } = 0.02f;
		/// <summary>
		/// Advances only by the host's frame steps in BeginFrame, so it stands still within a
		/// frame, unlike Unity, where it reads the real clock on each call.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; internal set; }

		internal static void BeginFrame(float dt)
		{
			unscaledDelta = dt;
			unscaledTime += dt;
			// No cap is applied: Unity limits deltaTime by Time.maximumDeltaTime, but here a host
			// step of 1 s at timeScale 1 gives deltaTime 1.
			scaledDelta = dt * timeScale;
			time += scaledDelta;
		}
		internal static void Reset()
		{
			timeScale = 1; time = 0; unscaledTime = 0; scaledDelta = 0; unscaledDelta = 0; frameCount = 0; inFixed = false;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable by the host, with these starting values; in Unity width and height are
		/// read-only and come from the display.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Input as the host sets it for the coming frame; the Down/Up edges are worked out per frame.</summary>
	public static class Input
	{
		static readonly bool[] mouseNext = new bool[3], mouseNow = new bool[3], mouseBefore = new bool[3];
		static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		// No touch screen here: the host taps with the mouse
		static readonly Touch[] touchesNow = new Touch[0];

		public static void SetMouseButton(int button, bool down) { mouseNext[button] = down; }
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		public static void SetKey(KeyCode key, bool down) { if (down) keysNext.Add(key); else keysNext.Remove(key); }

		internal static void BeginFrame()
		{
			for (int i = 0; i < 3; i++) { mouseBefore[i] = mouseNow[i]; mouseNow[i] = mouseNext[i]; }
			keysBefore.Clear(); keysBefore.UnionWith(keysNow); keysNow.Clear(); keysNow.UnionWith(keysNext);
		}
		internal static void Reset()
		{
			Array.Clear(mouseNext, 0, 3); Array.Clear(mouseNow, 0, 3); Array.Clear(mouseBefore, 0, 3);
			keysNext.Clear(); keysNow.Clear(); keysBefore.Clear();
			mousePosition = Vector3.zero;
		}

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return mouseNow[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseNow[button] && !mouseBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !mouseNow[button] && mouseBefore[button]; }
		/// <summary>"Fire1" is the left mouse button.</summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetMouseButtonDown(0); }
		public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key) && !keysBefore.Contains(key); }
		public static int touchCount { get { return touchesNow.Length; } }
		public static Touch GetTouch(int index) { return touchesNow[index]; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation(name);
			Engine.loads.Add(op);
			return op;
		}
		/// <summary>Writes the URL to the log; on a device the app loses focus to the browser and gets it back when the user returns.</summary>
		public static void OpenURL(string url)
		{
			Engine.Log("[url] " + url);
			BroadcastFocus(false);
			Engine.NextFrame(() => BroadcastFocus(true));
		}
		static void BroadcastFocus(bool focus)
		{
			foreach (GameObject go in Engine.SceneObjects()) Messages.Send(go, "OnApplicationFocus", focus);
		}
		public static void Quit()
		{
			Engine.Log("[quit]");
			Engine.QuitRequested = true;
		}
		internal static void Reset() { loadedLevelName = ""; systemLanguage = SystemLanguage.English; }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		readonly string scene;
		public bool allowSceneActivation = true;
		public float progress { get; private set; }
		internal AsyncOperation(string scene) { this.scene = scene; }
		internal void Tick()
		{
			// Progress rises by a fixed 0.3 per Tick, capped at 0.9, and the load is requested
			// once it reaches 0.9 with activation allowed; Unity's progress follows the real
			// loading instead.
			progress = Mathf.Min(0.9f, progress + 0.3f);
			if (progress >= 0.9f && allowSceneActivation) {
				Engine.loads.Remove(this);
				Engine.RequestLoad(scene);
				progress = 1;
			}
		}
	}

	public static class Debug
	{
		/// <summary>False unless the host is started as a development build.</summary>
		public static bool isDebugBuild { get; set; }
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}

	/// <summary>Saved preferences, kept in memory and written to one file on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		/// <summary>Where the preferences are kept (null: memory only); loads what the file holds.</summary>
		public static void SetFile(string path)
		{
			file = path;
			values = new Dictionary<string, object>();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path)) {
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string key = Uri.UnescapeDataString(f[1]), v = Uri.UnescapeDataString(f[2]);
				var inv = System.Globalization.CultureInfo.InvariantCulture;
				values[key] = f[0] == "i" ? (object)int.Parse(v, inv) : f[0] == "f" ? (object)float.Parse(v, inv) : v;
			}
		}
		public static IEnumerable<KeyValuePair<string, object>> Entries() { return values.OrderBy(p => p.Key, StringComparer.Ordinal).ToArray(); }

		static void Write()
		{
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t"
				+ Uri.EscapeDataString(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", p.Value))));
		}
		static void Set(string key, object value) { values[key] = value; Write(); }
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void Save() { Write(); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
	public class Sprite : Object { }

	/// <summary>Assets by path: text files from the build output's Resources folder; what a scene setup registers;
	/// otherwise a blank placeholder named after the path (an empty prefab template for GameObjects).</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) { registered[path] = asset; }
		internal static void Reset() { registered.Clear(); loaded.Clear(); }

		static string TextFile(string path)
		{
			// Only a .csv file is looked for, while Unity also makes text assets from other
			// extensions such as .txt.
			string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".csv");
			return File.Exists(f) ? f : null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			Object found;
			if (registered.TryGetValue(path, out found)) return type.IsInstanceOfType(found) ? found : null;
			string key = type.FullName + ":" + path;
			if (loaded.TryGetValue(key, out found)) return found;
			string file = TextFile(path);
			string name = path.TrimEnd('/').Split('/').Last();
			if (file != null && type.IsAssignableFrom(typeof(TextAsset))) {
				found = new TextAsset { name = name, text = File.ReadAllText(file) };
			} else if (type == typeof(TextAsset)) {
				return null;
			} else if (type == typeof(Object) || type == typeof(GameObject)) {
				found = Engine.CreatePrefab(name);
			} else {
				found = (Object)Activator.CreateInstance(type, true);
				found.name = name;
			}
			loaded[key] = found;
			return found;
		}
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = path.TrimEnd('/') + "/";
			// Lists registered assets only, so text files on disk and placeholders never appear,
			// where Unity returns the assets found under the folder.
			return registered.Where(p => p.Key.StartsWith(folder)).Select(p => p.Value).OfType<T>().ToArray();
		}
	}

	public sealed class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Only imported by the game's scripts (they load scenes through Application).</summary>
	public static class SceneManager { }
}
