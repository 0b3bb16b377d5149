// Stand-in for the Unity engine: Time, Application, Screen, Debug, PlayerPrefs, Resources, SystemInfo,
// TextAsset and the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Game time a frame, in seconds, before timeScale; set by the host.</summary>
		public static float frameDelta = 1f / 30f;
		static float dt;
		internal static bool inFixed;
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } internal set { dt = value; } }
		/// <summary>
		/// Unity smooths this value over recent frames; this stub gives the raw frame delta.
		/// </summary>
		public static float smoothDeltaTime { get { return dt; } }
		public static float time { get; internal set; }
		/// <summary>
		/// This stub gives time itself, where Unity counts from the most recent level load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static float fixedTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get { return frameDelta; } }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return Engine.FrameCount; } }
		internal static void ResetClock () {
			time = fixedTime = unscaledTime = realtimeSinceStartup = 0; timeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// This stub always reports Android, unlike Unity, which reports the platform that is
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get { return Engine.CurrentScene; } }
		public static int loadedLevel { get { return Engine.CurrentSceneIndex; } }
		public static int targetFrameRate { get; set; } = 30;
		/// <summary>
		/// This stub gives the working directory, where Unity gives a data folder of its own for
		/// each app.
		/// </summary>
		public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }
		/// <summary>Set when a script calls Quit; the host ends the run.</summary>
		public static bool quitRequested;

		public static void LoadLevel (string name) { Engine.RequestLoad(name); }
		public static void LoadLevel (int index) { Engine.RequestLoad(Engine.SceneNames[index]); }
		public static void OpenURL (string url) { Debug.Log("[open url] " + url); }
		public static void Quit () { quitRequested = true; Debug.Log("[quit]"); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get { return 160f; } }
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Debug
	{
		/// <summary>Where logs go; the host prints them.</summary>
		public static Action<string> Sink = Console.WriteLine;
		public static void Log (object message) { Sink(message == null ? "Null" : message.ToString()); }
		public static void Log (object message, Object context) { Log(message); }
		/// <summary>
		/// Warnings and errors go through Log with no level mark in this stub, unlike Unity, which
		/// logs them as warnings and errors.
		/// </summary>
		public static void LogWarning (object message) { Log(message); }
		public static void LogWarning (object message, Object context) { Log(message); }
		public static void LogError (object message) { Log(message); }
		public static void LogError (object message, Object context) { Log(message); }
		public static void LogException (Exception e) { Log(e); }
		public static void DrawLine (Vector3 start, Vector3 end) {}
		public static void DrawLine (Vector3 start, Vector3 end, Color color) {}
		public static void DrawRay (Vector3 start, Vector3 dir) {}
		public static void DrawRay (Vector3 start, Vector3 dir, Color color) {}
		public static void Break () {}
	}

	/// <summary>Key-value settings kept in a text file (one "key=type:value" a line) that the host names.</summary>
	public static class PlayerPrefs
	{
		public static string FilePath = "prefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath)) {
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				return values;
			}
		}
		/// <summary>Drops what was read, so the file is read again (a new run).</summary>
		public static void Reload () { values = null; }

		/// <summary>
		/// Each change writes the whole file at once in this stub, where Unity writes to disk on
		/// Save or when the app quits.
		/// </summary>
		static void Set (string key, string v) { Values[key] = v; Save(); }
		static string Get (string key, char type) {
			return Values.TryGetValue(key, out string v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null;
		}
		public static void SetInt (string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString (string key, string value) { Set(key, "s:" + (value ?? "").Replace("\\", "\\\\").Replace("\n", "\\n")); }
		public static int GetInt (string key) { return GetInt(key, 0); }
		public static int GetInt (string key, int defaultValue) {
			string v = Get(key, 'i');
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static float GetFloat (string key) { return GetFloat(key, 0f); }
		public static float GetFloat (string key, float defaultValue) {
			string v = Get(key, 'f');
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}
		public static string GetString (string key) { return GetString(key, ""); }
		public static string GetString (string key, string defaultValue) {
			string v = Get(key, 's');
			return v == null ? defaultValue : v.Replace("\\n", "\n").Replace("\\\\", "\\");
		}
		public static bool HasKey (string key) { return Values.ContainsKey(key); }
		public static void DeleteKey (string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll () { Values.Clear(); Save(); }
		public static void Save () {
			List<string> lines = new List<string>();
			foreach (var kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset (string text) { content = text; }
		public string text { get { return content; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
	}

	/// <summary>Loads text files from the Resources folder beside the program, and assets the host registers.</summary>
	public static class Resources
	{
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();

		public static Object Load (string path) { return Load(path, typeof(Object)); }
		public static Object Load (string path, Type type) {
			if (Registered.TryGetValue(path, out Object o) && type.IsInstanceOfType(o)) return o;
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new[] { ".csv", ".txt", ".json", ".bytes", "" }) {
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
			// Any texture request gives a blank 1 by 1 texture, even with no such asset, where
			// Unity returns null.
			if (type.IsAssignableFrom(typeof(Texture2D))) return new Texture2D(1, 1) { name = Path.GetFileName(path) };
			return null;
		}
		public static T Load<T> (string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static void UnloadUnusedAssets () {}
	}

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string deviceModel { get { return "Host stand-in"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceUniqueIdentifier { get { return "host-" + Environment.MachineName.ToLowerInvariant(); } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string graphicsDeviceName { get { return "None"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static bool supportsAccelerometer { get { return true; } }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
	/// <summary>
	/// These attributes drop their arguments in this stub, where Unity's RangeAttribute keeps min
	/// and max as fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) {} }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute (string t) {} }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute (string t) {} }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute () {} public MultilineAttribute (int lines) {} }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute () {} public TextAreaAttribute (int min, int max) {} }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu (string menu) {} }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute {}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent (Type t) {} }
}
