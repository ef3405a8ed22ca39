// Stand-in for the Unity engine's runtime services: Time, Debug, Application, Screen, Random, PlayerPrefs
// (kept in a file), SystemInfo, Resources (TextAssets from src/Resources, blank placeholders otherwise).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float time, deltaTime;
		public static int frameCount;
		internal static void Reset() { timeScale = 1; time = deltaTime = 0; frameCount = 0; }
		internal static void Advance()
		{
			frameCount++;
			deltaTime = PlayerLoop.frameTime * timeScale;
			time += deltaTime;
		}
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the host prints it.</summary>
		public static Action<string, LogType> sink = (m, t) => Console.WriteLine(m);
		public static bool isDebugBuild = false;
		static void Write(string message, LogType type) { sink?.Invoke(message, type); Application.Logged(message, type); }
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), LogType.Log); }
		/// <summary>
		/// Unity logs the message as given; this stub adds an "Error: " prefix.
		/// </summary>
		public static void LogError(object message) { Write("Error: " + message, LogType.Error); }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static int loadedLevel;
		public static bool isEditor = false;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// Listeners get an empty stack trace here, where Unity passes a real one.
		/// </summary>
		internal static void Logged(string message, LogType type) { logMessageReceived?.Invoke(message, "", type); }
		public static void LoadLevel(string name) { PlayerLoop.LoadLevel(name); }
		public static void Quit() { PlayerLoop.quit = true; Debug.Log("Application.Quit"); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 768 by 1024 here; Unity reports the real screen size.
		/// </summary>
		public static int width = 768, height = 1024;
	}



	public static class Random
	{
		/// <summary>
		/// Starts from seed 1, so runs repeat; Unity seeds itself differently on each run.
		/// </summary>
		static System.Random random = new System.Random(1);
		public static void InitState(int seed) { random = new System.Random(seed); }
		/// <summary>The seed, for repeatable runs.</summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float value { get { return (float)random.NextDouble(); } }
	}

	public static class PlayerPrefs
	{
		/// <summary>The file they persist to; the host sets it.</summary>
		public static string path = Path.Combine(Path.GetTempPath(), "playerprefs.json");
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != path)
				{
					loadedFrom = path;
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}
		/// <summary>
		/// Each set writes the whole file at once, where Unity keeps changes in memory until Save
		/// or quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Values)); }
		public static int GetInt(string key, int def = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : def; }
		public static string GetString(string key, string def = "") { return Values.TryGetValue(key, out string v) ? v : def; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				// Made up once and kept in PlayerPrefs here; Unity reads the identifier from the
				// device.
				string id = PlayerPrefs.GetString("__deviceUniqueIdentifier", "");
				if (id == "") PlayerPrefs.SetString("__deviceUniqueIdentifier", id = Guid.NewGuid().ToString("N"));
				return id;
			}
		}
	}

	public static class Resources
	{
		/// <summary>The folder of text resources (src/Resources, copied beside the game).</summary>
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path)
		{
			string top = path.Contains("/") ? path.Substring(0, path.IndexOf('/')) : "";
			Type type = File(path) != null ? typeof(TextAsset) : top == "Prefabs" ? typeof(GameObject) : top == "Sounds" ? typeof(AudioClip) : top == "Fonts" ? typeof(Font) : typeof(Texture2D);
			return Load(path, type);
		}
		public static Object Load(string path, Type type)
		{
			string file = File(path);
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(TextAsset) || (type == typeof(Object) && file != null)) return file == null ? null : new TextAsset(System.IO.File.ReadAllText(file)) { name = last };
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				// One asset a path, as the engine returns the loaded asset again.
				if (!prefabs.TryGetValue(path, out GameObject prefab))
				{
					PlayerLoop.makingAsset = true;
					try { prefabs[path] = prefab = new GameObject(last); } finally { PlayerLoop.makingAsset = false; }
				}
				return type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
			}
			if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(4, 4) { name = last }, new Rect(0, 0, 4, 4), Vector2.zero, last);
			// Any other path gives a blank object named after its last segment, where Unity
			// returns null for an asset it cannot find.
			Object o = (Object)Activator.CreateInstance(type == typeof(Object) ? typeof(Texture2D) : type, true);
			o.name = last;
			return o;
		}

		static string File(string path)
		{
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor, ambientLight;
		public static float fogDensity, fogStartDistance, fogEndDistance;
		public static FogMode fogMode;
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	/// <summary>
	/// Only logs here; Unity vibrates the device.
	/// </summary>
	public static class Handheld { public static void Vibrate() { Debug.Log("Handheld.Vibrate"); } }
}
