using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// Utilities class with some usefull methods that will be included in the build,
/// and wil let us dynamically load resources and play sounds without
/// hard linking to specific assets.

public static class Utils {
	// outputs a console message with current frame number
	public static void Log_f(string str) {
		Debug.Log("(" + Time.frameCount + ") " + str);
	}

	// outputs a console message with time since the game started
	public static void Log_t(string str) {
		Debug.Log("(" + Time.realtimeSinceStartup + ") " + str);
	}

	// counts down till it reaches zero, once that happens returns true and resets the counter
	public static bool CheckIdle(ref int idleVar, int idleFrameCount) {
		// The post-decrement means true comes every idleFrameCount+1 calls. For example, with 3,
		// starting at 0: true, false, false, false, true.
		if (idleVar-- <= 0) {
			idleVar = idleFrameCount;
			return true;
		}
		return false;
	}

	// returns true if more than TimeoutSecs secondas has passed since last call
	public static bool IsTimeoutReached(ref float startTime, float TimeoutSecs) {
		// The comparison is strict, and startTime is reset only when it returns true, so it can
		// serve as a repeating timer.
		if ((Time.realtimeSinceStartup - startTime) > TimeoutSecs)
		{
			startTime = Time.realtimeSinceStartup;
			return true;
		}
		return false;
	}

	// returns the number of miliseconds passed since startTime, used in conjuction with Log_t for debugging and timings
	public static int MS(float startTime) {
		// For example, startTime 1.5 with the time now at 2.25 gives 750.
		return Mathf.RoundToInt((Time.realtimeSinceStartup - startTime) * 1000f);
	}

	// destorys all childs of the given GameObject, used mostly in clean upts
	public static void DestroyAllChilds(GameObject o) {
		DestroyAllChilds(o.transform);
	}

	// destorys all childs of the given gameObject transform, alos used int clean ups
	public static void DestroyAllChilds(Transform t) {
		// Runs from the last child down. Destroy is deferred to the end of the frame, so the
		// children stay in place while the loop runs.
		for (int i = t.childCount-1; i >= 0; i--) {
			Object.Destroy(t.GetChild(i).gameObject);
		}
	}

	// Fisher-Yates random shuffle ist List elements
	public static void Shuffle<T>(this IList<T> list) {  
		int n = list.Count;  
		while (n > 1) {
			// The integer Range excludes its max, so k falls in [0,n) and may pick the current
			// last slot, which leaves that element where it is.
			int k = Random.Range(0, n);
			n--;
			if (k != n) {
				T tmp = list[k];
				list[k] = list[n];
				list[n] = tmp;
			}
		}  
	}

	public static void Shuffle_OLD<T>(this IList<T> list) {  
		int n = list.Count;  
		while (n > 1) {
			n--;
			int k = Random.Range(0, n);
			T tmp = list[k];
			list[k] = list[n];
			list[n] = tmp;
		}  
	}

	public static bool IsSpaceOrEmpty(string s) {
		// Null, empty and whitespace-only strings all count as empty.
		return (null == s || s.Trim() == string.Empty);
	}

	// calculates distance between v1 y v2 ignoring Y axes (from the top)
	public static float HorizontalDistance(Vector3 v1, Vector3 v2)
	{
		return Mathf.Sqrt(sqrHorizontalDistance(v1, v2));
	}

	// calculates square distance between v1 y v2 ignoring Y axes (from the top)
	public static float sqrHorizontalDistance(Vector3 v1, Vector3 v2)
	{
		// For example, (0,5,0) and (3,9,4) give 9+16=25, so the distance is 5. Y plays no part.
		return Mathf.Pow(Mathf.Abs(v1.x - v2.x),2) +
				Mathf.Pow(Mathf.Abs(v1.z - v2.z),2);
	}

	/// Edidted AudioUtility version 

	static float mGlobalVolume = 1f;
	
	/// <summary>
	/// Global volume used for sound effects.
	/// </summary>
	
	static public float soundVolume
	{
		get {
			if (!mLoaded) {
				mLoaded = true;
				mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f);
			}
			return mGlobalVolume;
		}
		set {
			// Reading through the getter loads the saved value first, so setting the same value as
			// stored skips the PlayerPrefs write.
			if (soundVolume != value) {
				mLoaded = true;
				mGlobalVolume = value;
				PlayerPrefs.SetFloat("Sound", value);
			}
		}
	}
	
	/// <summary>
	/// Helper function that plays the specified resource AudioClip
	/// </summary>
	static public float PlayClipFromResource(string resPath) {
		AudioClip ac = Resources.Load(resPath) as AudioClip;
		if (ac) {
			PlayClip(ac, 1f, 1f);
			return ac.length;
		}
		return 0f;
	}
	
	/// <summary>
	/// Helper function that plays the specified AudioClip.
	/// </summary>
	
	static public float PlayClip(AudioClip ac) {
		if (ac) {
			PlayClip(ac, 1f, 1f);
			return ac.length;
		}
		return 0f;
	}
	
	/// <summary>
	/// Helper function that plays the specified AudioClip.
	/// </summary>
	static public AudioSource PlayClip (AudioClip clip, float volume, float pitch)
	{
		if (clip) {
			GameObject go = new GameObject("PlayClip: " + clip.name );
			go.transform.position = Vector3.zero;
			
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.pitch = pitch;
			source.spatialBlend = 0f;
			source.Play();

			// The temporary object removes itself after the clip's length in seconds.
			Object.Destroy(go, clip.length);
			return source;
		}
		return null;
	}
	
	// used by PlaySound to preserve the AudioListener instance between calls, also prevents duplicated audio listeners :)
	static AudioListener mListener;
	static bool mLoaded = false;
	
	static public AudioSource PlaySound (AudioClip clip) {
		return PlaySound(clip, 1f, 1f);
	}
	
	static public AudioSource PlaySound (AudioClip clip, float volume) {
		return PlaySound(clip, volume, 1f);
	}

	// creates an AudioListener and AudioSource if needed and plays the given ammound globally to hear it from any part in the scene
	static public AudioSource PlaySound (AudioClip clip, float volume, float pitch) {
		return PlaySound (clip, volume, pitch, null);
	}
	
	// overloaded version for calls that will be played from predefined AudioSource object
	static public AudioSource PlaySound (AudioClip clip, float volume, float pitch, AudioSource audioSource) {
		// The global volume scales every request, and results at or below 0.01 play nothing and
		// return null.
		volume *= soundVolume;
		
		if (clip != null && volume > 0.01f) {
			if (mListener == null) {
				// The lookup order is any AudioListener, then the main camera, then any camera.
				// The result is cached so later calls skip the search.
				mListener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
				
				if (mListener == null) {
					Camera cam = Camera.main;
					
					if (cam == null) cam = Object.FindObjectOfType(typeof(Camera)) as Camera;
					if (cam != null) mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}
			
			if (mListener != null) {
				// Without an explicit source, one AudioSource on the listener object is reused, so
				// a new sound replaces the clip still playing there.
				AudioSource ac = audioSource != null ? audioSource : mListener.GetComponent<AudioSource>();
				if (ac == null) ac = mListener.gameObject.AddComponent<AudioSource>();
				ac.clip = clip;
				ac.pitch = pitch;
				ac.volume = volume;
				ac.spatialBlend = 0f;
				ac.Play();
				return ac;
			}
		}
		return null;
	}

	// Animation playback helper
	static public Animation PlayAnimation(Animation animation, string animationName, bool forward) 
	{
		if (!animation)
			return null;
			
		animation.enabled = true;
		
		// An empty name means the default clip, so animation.clip must then be set.
		if(animationName == string.Empty)
			 animationName = animation.clip.name;   
		 
		animation[animationName].speed = forward ? 1 : -1;
		
		// Backward playback starts at the end with speed -1.
		if (forward)
			animation.Rewind(animationName);
		else
			animation[animationName].time = animation[animationName].length;
				 
		animation.Play(animationName);
		return animation;
	}

	// go up the hierarchy to find asked component
	static public T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null ) return null;

		// The object itself is checked before its parents, and the nearest match wins. It returns
		// null when there is none.
		var comp = go.GetComponent<T>();
		
		if (comp != null)
			return comp;
		
		Transform t = go.transform.parent;
		while (t != null && comp == null)
		{
			comp = t.gameObject.GetComponent<T>();
			t = t.parent;
		}
		return comp;
	}

	static public float GetParentCanvasScaleFactor(GameObject go)
	{
		// Falls back to 1 when there is no parent Canvas.
		float scale = 1f;
		Canvas c = FindInParents<Canvas>(go);
		if (c) 
			scale = c.scaleFactor;
		return scale;
	}

	static public Rect GetParentCanvasRect(GameObject go)
	{
		// Gives an empty rect when there is no parent Canvas.
		Rect mRect = new Rect();
		Canvas c = FindInParents<Canvas>(go);
		if (c) {
			RectTransform rt = c.transform as RectTransform;
			mRect = rt.rect;
		}
		return mRect;
	}

	// destroy any component on specified gameObject
	static public void RemoveComponents<T>(GameObject go) where T : Component
	{
		T[] components = go.GetComponents<T>();
		foreach (T comp in components)
			Object.Destroy(comp);
	}

	// enable camera
	static public void EnableCamera(Camera cam, bool mEnable = true)
	{
		if (cam)
		{
			Camera cameraToUse = cam.GetComponent<Camera>();
			
			if (cameraToUse)
				cameraToUse.enabled = mEnable;
		}
	}

	// activates or deactivates the game object of the given component
	static public void SetActiveObj(Component comp, bool mEnable = true) {
		if (comp && comp.gameObject) {
			/*
			  https://forum.unity3d.com/threads/switching-off-and-reparenting-menus-to-improve-performance.478101/
			 Disabling Game Objects triggers a forced graphic rebuild so disabling menus that are not in use would speed the game up (when multiple canvases overlap, those below are blocked by a graphic raycaster so disabling it does not save any performance))).
			 */
			comp.gameObject.SetActive(mEnable);
		}
	}

	// Image aspect ratio lookup
	public static class ImageAspects
	{
		private const string aspectTableFileName = "jpg_aspects";
		private static Dictionary<string,float> imageAspectTable;

		public static float Get(string imageName)
		{
			// lazy-loading 
			if (imageAspectTable == null)
			{
				TextAsset aspectTableFile = Resources.Load(aspectTableFileName) as TextAsset;
				// A missing file leaves an empty table, so there is no retry and every lookup
				// returns 1.
				if (aspectTableFile)
				{
					DictionaryReader atr = new DictionaryReader(aspectTableFile);
					imageAspectTable = atr.ReadDictionaryFloat();
					Debug.Log("Loaded imageAspectTable. Count:"+imageAspectTable.Count);
				}
				else
				{
					imageAspectTable = new Dictionary<string,float>();
					Debug.LogError("ERROR: Can't load imageAspectTable: "+aspectTableFileName);
				}
			}

			float aspect;
			if (!imageAspectTable.TryGetValue(imageName, out aspect))
			{
				// Unknown names default to an aspect of 1.
				aspect = 1f;	
				Debug.LogWarning("ERROR: Can't find aspect for: "+imageName);
			}
			Debug.Log("ImageAspects.Get("+imageName+")="+aspect);
			return aspect;
		}
	}
	
	// true once after the screen size differs from the saved one, which it then updates
	public static bool IsScreenResolutionChanged(ref Vector2 savedResolution) {
		Vector2 resolution = new Vector2(Screen.width, Screen.height);
		if (resolution == savedResolution) {
			return false;
		}
		savedResolution = resolution;
		return true;
	}

	public static float StrToFloat(string value, float defaultValue = 0f)
	{
		float result;
		// The invariant culture reads "1.5" the same on any device locale. A null or unparsable
		// value returns the default.
		if (!float.TryParse(value, NumberStyles.Any,
			System.Globalization.CultureInfo.InvariantCulture, out result))
			result = defaultValue;
		
		return result;
	}
}
