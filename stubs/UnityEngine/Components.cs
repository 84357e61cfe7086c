// Stand-in for the Unity engine (UnityEngine): cameras, audio (printed, not heard), animation, textures and other components and assets; attributes, exceptions, UnityEvent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 1;
		/// <summary>
		/// Unity's Camera.main is the first enabled camera tagged MainCamera. Here it is the first
		/// enabled camera in the active scene, whatever its tag.
		/// </summary>
		public static Camera main => Host.Scene().SelectMany(g => g.comps).OfType<Camera>().FirstOrDefault(c => c.enabled);

		/// <summary>
		/// Only the orthographic projection is worked out here, and the camera's rotation is
		/// ignored. Unity also handles perspective cameras.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float w = Screen.width, h = Screen.height, aspect = rect.width * w / (rect.height * h);
			var c = transform.position;
			float vx = ((position.x - c.x) / (orthographicSize * aspect) + 1) / 2, vy = ((position.y - c.y) / orthographicSize + 1) / 2;
			return new Vector3((rect.x + vx * rect.width) * w, (rect.y + vy * rect.height) * h, position.z - c.z);
		}
	}

	public class AudioClip : Object
	{
		internal string path;
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, spatialBlend;
		double end = -1;
		public bool isPlaying => Host.now < end;
		public void Stop() => end = -1;
		public void Play()
		{
			if (!clip) return;
			Debug.Log("sound: " + (clip.path ?? clip.name));
			end = Host.now + clip.length;
		}
	}

	public class AudioListener : Behaviour { }

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	// plays lazily: Play records the game time, the state's time and speed; time is worked out when read
	[Serializable]
	public class AnimationState
	{
		public string name;
		public float speed = 1;
		internal AnimationClip clip;
		internal float t, sp;
		internal double start;
		internal bool on;
		public float length => clip ? clip.length : 0;
		public float time
		{
			get => on ? Mathf.Clamp(t + (float)(Host.now - start) * sp, 0, length) : t;
			set { t = value; start = Host.now; }
		}
		internal bool playing => on && (sp > 0 ? time < length : sp == 0 || time > 0);
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();
		public AnimationState this[string name] => states.Find(s => s.name == name);
		public bool isPlaying => states.Exists(s => s.playing);

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
			if (!this.clip) this.clip = clip;
		}

		public bool Play(string animation)
		{
			var s = this[animation];
			if (s == null) return false;
			foreach (var o in states) if (o != s) o.on = false;
			s.t = s.time;
			s.start = Host.now;
			s.sp = s.speed;
			s.on = true;
			return true;
		}

		public void Rewind(string animation)
		{
			var s = this[animation];
			if (s != null) s.time = 0;
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// This does nothing here, while in Unity it sets the trigger parameter of the animator's
		/// controller.
		/// </summary>
		public void SetTrigger(string name) { }
	}

	public class Canvas : Behaviour { public float scaleFactor = 1; }
	public class Light : Behaviour { public float range = 10; }
	public class BoxCollider : Component { public Vector3 size = Vector3.one; }
	public class ParticleSystem : Component { public float duration = 1, startSize = 1, startSpeed = 5, gravityModifier; }
	public class Material : Object { }

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public enum TextureFormat { RGBA32 = 4 }

	// real pixels, row by row from the bottom, allocated when first used
	public class Texture2D : Texture
	{
		internal string path;
		Color[][] mips;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			mips = new Color[mipmapCount][];
		}
		public TextureFormat format => TextureFormat.RGBA32;
		public int mipmapCount => BitOperations.Log2((uint)Math.Max(1, Math.Max(width, height))) + 1;
		Color[] Mip(int m) => mips[m] ??= new Color[Math.Max(1, width >> m) * Math.Max(1, height >> m)];
		public Color[] GetPixels(int miplevel = 0) => (Color[])Mip(miplevel).Clone();
		public void SetPixels(Color[] colors, int miplevel = 0) => Array.Copy(colors, Mip(miplevel), Mip(miplevel).Length);
		public Color GetPixel(int x, int y) => Mip(0)[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) Mip(0)[y * width + x] = color;
		}
		/// <summary>
		/// This is empty because the pixels stay in arrays here, while Unity uploads them to the
		/// GPU on Apply.
		/// </summary>
		public void Apply() { }
	}

	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }
	public class UnassignedReferenceException : Exception { public UnassignedReferenceException(string message) : base(message) { } }
	public class MissingComponentException : Exception { public MissingComponentException(string message) : base(message) { } }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
		public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) l(arg0); }
	}
}
