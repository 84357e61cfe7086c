// Stand-in for the Unity engine (UnityEngine): the player loop (levels, messages, coroutines, Invoke), driven through Host (not Unity's API) by a console host or tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine { internal bool done; }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Host
	{
		public static float frameTime = 1 / 30f;
		public static string resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string prefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/torvotor/HumanWorld/prefs");
		public static HashSet<string> installedPackages = new HashSet<string>();
		public static bool quit;
		public static int exceptionCount;
		public static int level = -1;

		class Routine { internal MonoBehaviour m; internal IEnumerator e; internal Coroutine h = new Coroutine(), wait; internal double wake; internal int frame; }

		internal static double now;
		internal static float delta;
		internal static int frames, pending = -1;
		internal static bool building;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(double t, MonoBehaviour m, string name)> invokes = new List<(double, MonoBehaviour, string)>();
		internal static List<(double t, Object o)> destroys = new List<(double, Object)>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
		static List<Routine> routines = new List<Routine>();
		static List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		public static IEnumerable<GameObject> Objects => objects.Where(g => !g.IsPrefab).ToArray();
		public static void Register(int level, Action build) => levels[level] = build;
		public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };
		public static void KeyDown(KeyCode key) => keys.Add(key);

		public static void LoadLevel(int level)
		{
			if (!levels.TryGetValue(level, out var build)) throw new ArgumentException("Level " + level + " is not registered");
			foreach (var g in objects.ToArray()) if (g.transform.p is null && !g.keep && !g.prefab) Object.Destroy(g);
			Host.level = level;
			building = true;
			try { build(); }
			finally
			{
				building = false;
				var d = deferred.ToArray();
				deferred.Clear();
				foreach (var m in d) if (m && !m.awoken && m.go.activeInHierarchy && !m.go.IsPrefab) Awake(m);
			}
		}

		public static void Frame()
		{
			frames++;
			now += frameTime;
			delta = frameTime;
			keysNow = keys;
			keys = new HashSet<KeyCode>();
			// Unity's Invoke calls only a method without parameters. Through Send, this stub also
			// calls a one-parameter method of reference type, passing null, when no parameterless
			// one exists.
			foreach (var i in invokes.ToArray()) if (i.t <= now + 1e-6) { invokes.Remove(i); if (i.m) Send(i.m, i.name, null); }
			foreach (var d in destroys.ToArray()) if (d.t <= now + 1e-6) { destroys.Remove(d); Object.Destroy(d.o); }
			// Unlike Unity, this loop sends no OnEnable, OnDisable or FixedUpdate messages.
			foreach (var m in Scripts()) if (!m.started && Ok(m)) { m.started = true; Call(m, "Start"); }
			foreach (var m in Scripts()) if (m.started && Ok(m)) Call(m, "Update");
			foreach (var r in routines.ToArray())
				if (r.h.done) continue;
				else if (!r.m || !r.m.go.activeInHierarchy) r.h.done = true;
				else if (r.frame < frames && now + 1e-6 >= r.wake && (r.wait == null || r.wait.done)) Step(r);
			routines.RemoveAll(r => r.h.done);
			foreach (var m in Scripts()) if (m.started && Ok(m)) Call(m, "LateUpdate");
			keysNow = new HashSet<KeyCode>();
			if (pending >= 0)
			{
				int n = pending;
				pending = -1;
				try { LoadLevel(n); } catch (Exception e) { Report(e); }
			}
		}

		public static void Run(float seconds)
		{
			double end = now + seconds - 1e-6;
			while (now < end) Frame();
		}

		public static void Reset()
		{
			foreach (var g in objects.ToArray()) if (g.transform.p is null) Object.Destroy(g);
			routines.Clear(); invokes.Clear(); destroys.Clear(); deferred.Clear(); keys.Clear(); keysNow.Clear();
			pending = level = -1;
			building = quit = false;
			exceptionCount = 0;
		}

		internal static IEnumerable<GameObject> Scene() => objects.Where(g => !g.IsPrefab && g.activeInHierarchy);
		static MonoBehaviour[] Scripts() => objects.Where(g => !g.IsPrefab).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToArray();
		static bool Ok(MonoBehaviour m) => m && m.enabled && m.awoken && m.go.activeInHierarchy;

		internal static void Report(Exception e)
		{
			exceptionCount++;
			Debug.LogException(e);
		}

		// a script was added (or copied): Awake now, after the level's builder, or when its object becomes active
		internal static void Born(MonoBehaviour m)
		{
			if (m.go.IsPrefab) return;
			if (building) deferred.Add(m);
			else if (m.go.activeInHierarchy) Awake(m);
		}

		static void Awake(MonoBehaviour m)
		{
			m.awoken = true;
			Call(m, "Awake");
		}

		internal static void Activated(GameObject g)
		{
			if (g.activeInHierarchy) AwakeTree(g);
			else foreach (var r in routines) if (!r.m.go.activeInHierarchy) r.h.done = true;
		}

		static void AwakeTree(GameObject g)
		{
			if (building || g.IsPrefab || !g.activeInHierarchy) return;
			foreach (var m in g.comps.OfType<MonoBehaviour>().ToArray()) if (m && !m.awoken) Awake(m);
			foreach (var t in g.transform.kids.ToArray()) AwakeTree(t.go);
		}

		internal static void Died(Component c)
		{
			if (c is MonoBehaviour m && m.awoken && !m.destroyed) Call(m, "OnDestroy");
			c.destroyed = true;
		}

		static MethodInfo[] Find(Type t, string name)
		{
			if (!methods.TryGetValue((t, name), out var r))
			{
				var l = new List<MethodInfo>();
				for (var b = t; b != null; b = b.BaseType)
					l.AddRange(b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1));
				methods[(t, name)] = r = l.ToArray();
			}
			return r;
		}

		static void Call(MonoBehaviour m, string name)
		{
			var x = Find(m.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (x != null) Invoke(m, x, null);
		}

		// SendMessage and Invoke: a method taking the value if it fits, else one taking nothing
		internal static void Send(MonoBehaviour m, string name, object value)
		{
			var ms = Find(m.GetType(), name);
			var one = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
			var zero = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
			var pick = value != null ? one ?? zero : zero ?? one;
			if (pick != null) Invoke(m, pick, pick.GetParameters().Length == 1 ? new[] { value } : null);
		}

		static void Invoke(MonoBehaviour m, MethodInfo x, object[] args)
		{
			try { if (x.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e) m.StartCoroutine(e); }
			catch (Exception e) { Report(e); }
		}

		internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e)
		{
			var r = new Routine { m = m, e = e };
			if (!m.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started: '" + m.name + "' is inactive");
				r.h.done = true;
			}
			else Step(r);
			if (!r.h.done) routines.Add(r);
			return r.h;
		}

		static void Step(Routine r)
		{
			try
			{
				if (!r.e.MoveNext()) { r.h.done = true; return; }
				var c = r.e.Current;
				r.frame = frames;
				r.wake = c is WaitForSeconds w ? now + w.seconds : 0;
				r.wait = c is IEnumerator sub ? r.m.StartCoroutine(sub) : c as Coroutine;
			}
			catch (Exception x)
			{
				r.h.done = true;
				Report(x);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) => Host.pending = sceneBuildIndex;
	}
}
