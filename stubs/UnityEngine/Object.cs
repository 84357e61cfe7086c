// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms; Unity's null, Destroy, Instantiate and serializer defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; } = "";

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object other) => ReferenceEquals(this, other);
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public static void Destroy(Object obj, float t = 0)
		{
			if (!obj) return;
			if (t > 0) Host.destroys.Add((Host.now + t, obj));
			else if (obj is GameObject g) { g.transform.Attach(null); g.Kill(); }
			else if (obj is Component c) { if (c is Transform) return; c.go.comps.Remove(c); Host.Died(c); }
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.go;
			// Unity applies DontDestroyOnLoad only to root objects and warns for others. Here the
			// root of the given object is kept, children included.
			if (g) g.Root.keep = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			IEnumerable<Object> r = type == typeof(GameObject) ? Host.Scene() : Host.Scene().SelectMany(g => g.comps).Where(type.IsInstanceOfType);
			return r.ToArray();
		}
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static T Instantiate<T>(T original) where T : Object
		{
			var src = original as GameObject ?? ((Component)(object)original).go;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var made = new List<Component>();
			var copy = Copy(src, null, map, made);
			copy.name = src.name + "(Clone)";
			foreach (var c in made) FixFields(c, map);
			foreach (var m in made.OfType<MonoBehaviour>()) Host.Born(m);
			return (T)map[original];
		}

		static GameObject Copy(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> made)
		{
			var g = new GameObject(s.name) { self = s.self };
			map[s] = g;
			foreach (var c in s.comps)
			{
				var k = (Component)c.MemberwiseClone();
				k.go = g;
				if (k is Transform t) { t.kids = new List<Transform>(); t.p = null; t.Attach(parent); g.comps[0] = t; }
				else { g.comps.Add(k); made.Add(k); }
				if (k is MonoBehaviour m) m.awoken = m.started = false;
				map[c] = k;
			}
			foreach (var ch in s.transform.kids) Copy(ch.go, g.transform, map, made);
			return g;
		}

		static readonly Func<object, object> clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).CreateDelegate<Func<object, object>>();
		static readonly Type[] stops = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(object) };

		static void FixFields(object o, Dictionary<object, object> map)
		{
			for (var t = o.GetType(); t != null && !stops.Contains(t); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(o);
					var n = Remap(v, map);
					if (!ReferenceEquals(v, n)) f.SetValue(o, n);
				}
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string) return v;
			if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
			var t = v.GetType();
			if (v is Array a && a.Rank == 1)
			{
				var b = (Array)a.Clone();
				if (!t.GetElementType().IsPrimitive) for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) l.Add(Remap(x, map));
				return l;
			}
			if (!Serial(t) || t.IsPrimitive || t.IsEnum) return v;
			if (map.TryGetValue(v, out var done)) return done;
			var c = clone(v);
			if (!t.IsValueType) map[v] = c;
			FixFields(c, map);
			return c;
		}

		internal static bool Serial(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);

		// what Unity's serializer gives the public fields of a new component
		internal static void Defaults(object o, int depth)
		{
			foreach (var f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(o) != null) continue;
				var t = f.FieldType;
				object v = null;
				if (t == typeof(string)) v = "";
				else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(t);
				else if (depth < 3 && t.IsClass && Serial(t))
				{
					v = t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
					Defaults(v, depth + 1);
				}
				if (v != null) f.SetValue(o, v);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool self = true, prefab, keep;

		public GameObject(string name)
		{
			this.name = name;
			comps.Add(new Transform { go = this });
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)comps[0];
		internal GameObject Root { get { var t = transform; while (t.p is not null) t = t.p; return t.go; } }
		internal bool IsPrefab => Root.prefab;
		public bool activeSelf => self;
		public bool active => self;
		public bool activeInHierarchy => self && (transform.p is null || transform.p.go.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			Host.Activated(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!r.type.IsAbstract && !GetComponent(r.type)) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(componentType);
			Defaults(c, 0);
			c.go = this;
			comps.Add(c);
			if (c is MonoBehaviour m) Host.Born(m);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool all)
		{
			if (!all && !activeInHierarchy) return;
			l.AddRange(comps.OfType<T>());
			foreach (var k in transform.kids) k.go.Collect(l, all);
		}

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var m in comps.OfType<MonoBehaviour>().ToArray()) if (m) Host.Send(m, methodName, value);
		}
		/// <summary>
		/// The options are dropped. With RequireReceiver, Unity logs an error when no method
		/// answers, which this stub never does.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => SendMessage(methodName, value);

		public static GameObject Find(string name) => Host.Scene().FirstOrDefault(g => g.name == name);

		internal void Kill()
		{
			foreach (var k in transform.kids.ToArray()) k.go.Kill();
			foreach (var c in comps.ToArray()) Host.Died(c);
			destroyed = true;
			Host.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine);
		public void Invoke(string methodName, float time) => Host.invokes.Add((Host.now + time, this, methodName));
	}

	public class Transform : Component
	{
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];

		public Transform parent
		{
			get => p;
			// Unity's parent setter keeps the world position by changing the local values. Here
			// the local position and scale stay the same, so the world position moves with the new
			// parent.
			set { if (!ReferenceEquals(p, value)) { Attach(value); Host.Activated(go); } }
		}
		internal void Attach(Transform t)
		{
			p?.kids.Remove(this);
			p = t;
			t?.kids.Add(this);
		}

		public Vector3 lossyScale => p is null ? localScale : Vector3.Mul(p.lossyScale, localScale);
		public Vector3 position
		{
			// Rotation is ignored in both scale and position, unlike Unity's transform hierarchy.
			get => p is null ? localPosition : p.position + Vector3.Mul(p.lossyScale, localPosition);
			set => localPosition = p is null ? value : Vector3.Div(value - p.position, p.lossyScale);
		}
	}

	public class RectTransform : Transform
	{
		public Rect rect { get; set; }
	}
}
