// Stand-in for the Unity engine's Time, Input, KeyCode, PlayerPrefs, Application, Screen, Debug and Resources (not Unity): clock and input fed by Host frames, prefs in a file, logs to stdout.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class Time
	{
		public static float time => Engine.time;
		public static float deltaTime => Engine.inFixed ? Engine.fixedDelta : Engine.dt;
		public static float fixedDeltaTime { get => Engine.fixedDelta; set => Engine.fixedDelta = value; }
		public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadEnter = 271,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public sealed class Input
	{
		internal static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static void NextFrame()
		{
			down.Clear(); down.UnionWith(queued);
			queued.Clear();
		}
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		/// <summary>
		/// An axis that was never fed gives 0 here, while Unity throws an ArgumentException for an
		/// axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
	}

	public static class PlayerPrefs
	{
		class Data { public Dictionary<string, int> ints { get; set; } = new(); public Dictionary<string, string> strings { get; set; } = new(); }
		internal static string loadedFrom;
		static Data data;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Data D
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					try { data = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(loadedFrom)) : new Data(); }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable, starting empty: " + e.Message); data = new Data(); }
				}
				return data;
			}
		}
		public static bool HasKey(string key) => D.ints.ContainsKey(key) || D.strings.ContainsKey(key);
		public static int GetInt(string key, int defaultValue = 0) => D.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => D.strings.TryGetValue(key, out var v) ? v : defaultValue;
		/// <summary>
		/// Every Set and DeleteKey rewrites the file at once, while Unity keeps changes in memory
		/// until PlayerPrefs.Save or a normal quit.
		/// </summary>
		public static void SetInt(string key, int value) { D.strings.Remove(key); D.ints[key] = value; Save(); }
		public static void SetString(string key, string value) { D.ints.Remove(key); D.strings[key] = value ?? ""; Save(); }
		public static void DeleteKey(string key) { D.ints.Remove(key); D.strings.Remove(key); Save(); }
		internal static void Save()
		{
			var d = D;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(d));
		}
	}

	public static class Application
	{
		static string persistent = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(persistent); return persistent; }
			set { persistent = Path.GetFullPath(value); }
		}
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Only logs the URL, while Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { lock (Debug.gate) Console.Out.WriteLine("OpenURL: " + url); }
	}

	public sealed class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		/// <summary>
		/// The fullscreen argument is ignored here, while Unity applies it along with the size.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Debug
	{
		internal static readonly object gate = new object();
		static void Write(string s) { lock (gate) Console.Out.WriteLine(s); }
		public static void Log(object message) => Write(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Write("[Warning] " + (message?.ToString() ?? "Null"));
		public static void LogError(object message) => Write("[Error] " + (message?.ToString() ?? "Null"));
		public static void LogException(Exception exception) => Write("[Exception] " + exception);
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (prefabs.TryGetValue(path, out var p) && p) return p;
			if (cache.TryGetValue(path, out var o) && o) return o;
			foreach (var folder in Host.ResourceFolders)
				foreach (var ext in new[] { ".txt", ".xml", ".bytes", ".json" })
				{
					var file = Path.Combine(folder, path + ext);
					if (!File.Exists(file)) continue;
					var name = Path.GetFileNameWithoutExtension(file);
					o = ext == ".json" ? LoadJson(file, name) : new TextAsset(File.ReadAllBytes(file), name);
					if (o is not null) cache[path] = o;
					return o;
				}
			return null;
		}
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (var k in cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).Select(kv => kv.Key).ToList()) cache.Remove(k);
		}
		public static AsyncOperation UnloadUnusedAssets()
		{
			// Clears the cache and returns an operation that is already done, while in Unity the
			// unload runs over later frames.
			cache.Clear();
			var op = new AsyncOperation();
			op.Complete();
			return op;
		}
		static Object LoadJson(string file, string name)
		{
			using var doc = JsonDocument.Parse(File.ReadAllText(file));
			var typeName = doc.RootElement.TryGetProperty("type", out var te) ? te.GetString() : null;
			var type = typeName == null ? null : AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type)) { Debug.LogError("Resources: " + file + " names no ScriptableObject type ('" + typeName + "')."); return null; }
			var so = ScriptableObject.CreateInstance(type);
			so._name = name;
			var opts = new JsonSerializerOptions { IncludeFields = true };
			foreach (var prop in doc.RootElement.EnumerateObject())
			{
				if (prop.Name == "type") continue;
				for (var t = type; t != null; t = t.BaseType)
				{
					var f = t.GetField(prop.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
					if (f == null) continue;
					f.SetValue(so, prop.Value.Deserialize(f.FieldType, opts));
					break;
				}
			}
			return so;
		}
	}
}
