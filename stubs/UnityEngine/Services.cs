// Stand-in for Unity's static services: Time (advanced by the Engine's loop), Application,
// Debug (to the console), PlayerPrefs (kept in a file under persistentDataPath), Input (set by
// whoever plays the user), Screen, SystemInfo, Resources (read from the Resources/ folder, blank
// placeholders for missing art and prefabs), ScreenCapture, Handheld and the attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public const float Frame = 1f / 60f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Fixed at 1/60 s in this stub, where Unity measures the real time of each frame.
		/// </summary>
		public static float unscaledDeltaTime { get { return Frame; } }
		/// <summary>
		/// Equals deltaTime here; Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = Frame;
		/// <summary>
		/// Equals time in this stub; Unity gives the time the latest fixed step started.
		/// </summary>
		public static float fixedTime { get { return time; } }
		/// <summary>
		/// Advances by one 1/60 s step per frame here, not with the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;
		internal static void Advance()
		{
			frameCount++;
			deltaTime = Frame * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			unscaledTime += Frame;
			realtimeSinceStartup += Frame;
		}
		internal static void Reset() { time = unscaledTime = deltaTime = realtimeSinceStartup = timeSinceLevelLoad = 0; frameCount = 0; timeScale = 1; fixedDeltaTime = Frame; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static bool isEditor { get; set; }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static string version { get; set; } = "1.0.0";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = 60;
		/// <summary>The folder the environment variable UNITY_PERSISTENT_DATA_PATH names, else one under the user's data.</summary>
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>Addresses handed to OpenURL, newest last: nothing opens.</summary>
		public static readonly List<string> OpenedURLs = new List<string>();
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
		internal static void Clear() { OpenedURLs.Clear(); }
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// The stack trace passed on is always empty here, where Unity passes one.
		/// </summary>
		internal static void Logged(string m, LogType t) { logMessageReceived?.Invoke(m, "", t); }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Engine.Errors.Add(message + ""); Write(message, LogType.Error); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e) { Engine.Errors.Add(e.ToString()); Write(e, LogType.Exception); }
		/// <summary>
		/// Logs a failed assert as LogType.Error through LogError; Unity logs it as LogType.Assert.
		/// </summary>
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
		static void Write(object m, LogType t)
		{
			Console.WriteLine((t == LogType.Log ? "" : t + ": ") + m);
			Application.Logged(m + "", t);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				var path = FilePath;
				if (values == null || loadedFrom != path)
				{
					values = new Dictionary<string, string>();
					loadedFrom = path;
					if (File.Exists(path))
						foreach (var line in File.ReadAllLines(path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
		internal static void Reload() { values = null; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int r; return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v; float r; return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void Save()
		{
			if (values == null) return;
			File.WriteAllLines(FilePath, values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)).ToArray());
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2 }

	/// <summary>Input as the player gives it: a test presses keys, the mouse or touches for the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		public static Vector3 mousePosition { get; set; }
		/// <summary>The key counts as pressed down during the next frame, then released.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); held.Add(key); }
		/// <summary>A click (or tap, on the mouse path) at the given screen point during the next frame.</summary>
		public static void Click(Vector3 position, int button = 0) { mousePosition = position; PressKey(KeyCode.Mouse0 + button); }
		/// <summary>A touch in the given phase during the next frame.</summary>
		public static void AddTouch(Touch t) { touchList.Add(t); }
		internal static void EndFrame()
		{
			up.Clear();
			foreach (var k in held) up.Add(k);
			held.Clear(); down.Clear(); touchList.Clear();
		}
		internal static void Clear() { down.Clear(); held.Clear(); up.Clear(); touchList.Clear(); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public struct Resolution { public int width, height, refreshRate; }
	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static bool fullScreen { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// The same fixed identifier on every run, where Unity reports one per device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "local-device-0001"; } }
	}

	/// <summary>
	/// Counts calls instead of vibrating.
	/// </summary>
	public static class Handheld { public static int Vibrations; public static void Vibrate() { Vibrations++; } }

	public static class ScreenCapture
	{
		/// <summary>Writes a blank 1x1 PNG where Unity would write the screenshot (relative to persistentDataPath).</summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename), Texture2D.BlankPng);
		}
	}

	public static class Resources
	{
		static string root;
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		/// <summary>The Resources folder: UNITY_RESOURCES_PATH, else the nearest "Resources" folder above the program.</summary>
		public static string Root
		{
			get
			{
				if (root != null) return root;
				root = Environment.GetEnvironmentVariable("UNITY_RESOURCES_PATH");
				for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); string.IsNullOrEmpty(root) && d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) root = Path.Combine(d.FullName, "Resources");
				return root = root ?? "Resources";
			}
		}
		internal static void Clear() { cache.Clear(); }
		static readonly string[] textExt = { ".json", ".txt", ".bytes", ".xml", ".csv" };
		static string FindFile(string path)
		{
			var dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			var name = Path.GetFileName(path);
			return Directory.GetFiles(dir).FirstOrDefault(f => textExt.Contains(Path.GetExtension(f).ToLowerInvariant()) && Path.GetFileNameWithoutExtension(f) == name);
		}
		static TextAsset Text(string file)
		{
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			Object o;
			string key = path + "|" + type.Name;
			if (cache.TryGetValue(key, out o) && o) return o;
			var file = FindFile(path);
			var name = Path.GetFileName(path);
			// A GameObject, component or constructible type with no file still gets a placeholder
			// or a new instance here, where Unity's Resources.Load returns null for a missing
			// asset.
			if (file != null && (type == typeof(Object) || type == typeof(TextAsset))) o = Text(file);
			else if (type == typeof(Object) || type == typeof(GameObject)) o = Engine.PlaceholderAsset(name, PrefabClass(path));
			else if (typeof(Component).IsAssignableFrom(type)) o = Engine.PlaceholderAsset(name, type).GetComponent(type);
			else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) { o = (Object)Activator.CreateInstance(type); o.name = name; }
			if (o != null) cache[key] = o;
			return o;
		}
		/// <summary>The game's component a placeholder prefab holds: the class named as the prefab, as this game's prefabs are.</summary>
		static Type PrefabClass(string path)
		{
			var name = Path.GetFileName(path);
			string cls;
			if (Engine.PrefabClasses.TryGetValue(name, out cls)) name = cls;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t;
				try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract); }
				catch (System.Reflection.ReflectionTypeLoadException) { continue; }
				if (t != null) return t;
			}
			return null;
		}
		public static Object[] LoadAll(string path)
		{
			var dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).Where(f => textExt.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f).Select(f => (Object)Text(f)).ToArray();
		}
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path).OfType<T>().ToArray(); }
		/// <summary>
		/// Returns an operation already done and unloads nothing.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type t2) { } }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
}
