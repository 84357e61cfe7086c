// Stand-in for the Unity engine (UnityEngine): Time, Screen, Debug, Input, Application, PlayerPrefs (a text file), Resources (.txt/.png/.wav files), a tiny Android.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Both time and realtimeSinceStartup read the same Host.now here, whereas Unity gives the
		/// frame's start time for time and the wall-clock time since launch for
		/// realtimeSinceStartup.
		/// </summary>
		public static float time => (float)Host.now;
		public static float deltaTime => Host.delta;
		public static float realtimeSinceStartup => (float)Host.now;
		public static int frameCount => Host.frames;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		/// <summary>
		/// A fixed 160 here, whereas Unity reports the device's DPI, or 0 when it is unknown.
		/// </summary>
		public static float dpi => 160;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		/// <summary>
		/// The fullscreen argument is ignored and the new size applies at once, whereas Unity
		/// switches the window mode and applies the change on a later frame.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class Debug
	{
		/// <summary>
		/// Always false here, whereas Unity returns true in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild => false;
		public static void Log(object message) => Console.Out.WriteLine(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Log("Warning: " + message);
		public static void LogError(object message) => Log("Error: " + message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogException(Exception exception) => Log("Exception: " + exception);
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => Host.keysNow.Contains(key);
	}

	public enum RuntimePlatform { WindowsPlayer = 2, Android = 11 }
	public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }

	public static class Application
	{
		/// <summary>
		/// Always Android here, whereas Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		/// <summary>
		/// Only logs the URL, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit()
		{
			// Logs and sets Host.quit instead of closing the application as Unity does.
			Debug.Log("Application.Quit");
			Host.quit = true;
		}
	}

	public static class SystemInfo
	{
		public static OperatingSystemFamily operatingSystemFamily => OperatingSystemFamily.Other;
		public static string operatingSystem => "Android OS";
	}

	// one "key<TAB>type:value" line a key, with \ escapes
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;
		static string file;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (file != Host.prefsFile)
				{
					file = Host.prefsFile;
					prefs = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (var line in File.ReadAllLines(file).Where(l => l.Contains('\t')))
							prefs[Regex.Unescape(line.Substring(0, line.IndexOf('\t')))] = Regex.Unescape(line.Substring(line.IndexOf('\t') + 1));
				}
				return prefs;
			}
		}

		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Get(string key, string type) => Prefs.TryGetValue(key, out var v) && v.StartsWith(type) ? v.Substring(2) : null;
		/// <summary>
		/// Each setter writes the whole file at once, whereas Unity keeps changes in memory until
		/// Save or a normal quit.
		/// </summary>
		static void Set(string key, string type, string value) { Prefs[key] = type + value; Save(); }
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;

		public static int GetInt(string key, int defaultValue = 0) => Get(key, "i:") is string s ? int.Parse(s, inv) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Get(key, "f:") is string s ? float.Parse(s, inv) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
		public static void SetInt(string key, int value) => Set(key, "i:", value.ToString(inv));
		public static void SetFloat(string key, float value) => Set(key, "f:", value.ToString("R", inv));
		public static void SetString(string key, string value) => Set(key, "s:", value);
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteAll() { Prefs.Clear(); Save(); }
		public static void Save()
		{
			var p = Prefs;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, p.Select(e => Esc(e.Key) + "\t" + Esc(e.Value)));
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type> { [".txt"] = typeof(TextAsset), [".png"] = typeof(Texture2D), [".wav"] = typeof(AudioClip) };

		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (var k in kinds)
				if (systemTypeInstance.IsAssignableFrom(k.Value) && Open(Path.Combine(Host.resourcesFolder, path + k.Key), path) is Object o) return o;
			return null;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			var dir = Path.Combine(Host.resourcesFolder, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Where(f => kinds.TryGetValue(Path.GetExtension(f), out var t) && systemTypeInstance.IsAssignableFrom(t))
				.Select(f => Open(f, Path.ChangeExtension(Path.Combine(path, Path.GetRelativePath(dir, f)), null).Replace('\\', '/'))).Where(o => o != null).ToArray();
		}

		/// <summary>
		/// Does nothing and returns void, whereas Unity frees unreferenced assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static Object Open(string file, string path)
		{
			if (cache.TryGetValue(file, out var o)) return o;
			if (!File.Exists(file)) return null;
			var b = File.ReadAllBytes(file);
			switch (Path.GetExtension(file))
			{
				case ".txt": o = new TextAsset { text = new StreamReader(new MemoryStream(b), true).ReadToEnd() }; break;
				case ".png": o = new Texture2D(BE(b, 16), BE(b, 20)) { path = path }; break;
				default: o = new AudioClip { length = WavLength(b), path = path }; break;
			}
			o.name = Path.GetFileNameWithoutExtension(file);
			return cache[file] = o;
		}

		static int BE(byte[] b, int i) => b.Length < i + 4 ? 0 : b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];

		static float WavLength(byte[] b)
		{
			int rate = 0, size = 0;
			for (int i = 12, n; i + 8 <= b.Length; i += 8 + ((n + 1) & ~1))
			{
				n = BitConverter.ToInt32(b, i + 4);
				var id = Encoding.ASCII.GetString(b, i, 4);
				if (id == "fmt " && i + 20 <= b.Length) rate = BitConverter.ToInt32(b, i + 16);
				if (id == "data") size = n;
				if (n < 0) break;
			}
			return rate > 0 ? (float)size / rate : 0;
		}
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	// the activity, its package manager and launch intents, as far as AppInfo asks them
	public class AndroidJavaObject
	{
		internal string kind, package;
		internal AndroidJavaObject(string kind, string package = null) { this.kind = kind; this.package = package; }

		public T GetStatic<T>(string fieldName)
		{
			if (kind == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("activity");
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + kind + "." + fieldName);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (kind == "activity" && methodName == "getPackageManager") return (T)(object)new AndroidJavaObject("packageManager");
			if (kind == "packageManager" && methodName == "getLaunchIntentForPackage")
				return Host.installedPackages.Contains(args[0] as string) ? (T)(object)new AndroidJavaObject("intent", (string)args[0]) : default;
			throw new AndroidJavaException("java.lang.NoSuchMethodError: " + kind + "." + methodName);
		}

		public void Call(string methodName, params object[] args)
		{
			if (kind != "activity" || methodName != "startActivity") throw new AndroidJavaException("java.lang.NoSuchMethodError: " + kind + "." + methodName);
			if (!(args.FirstOrDefault() is AndroidJavaObject intent)) throw new AndroidJavaException("java.lang.NullPointerException");
			Debug.Log("startActivity: " + intent.package);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
