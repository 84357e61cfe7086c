// Stand-in for NGUI (Tasharen's UI plug-in): NGUI 2 names; widgets hold state, UIGrid and UIRoot lay out, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1;
	public int depth;
	/// <summary>
	/// This is empty here, while NGUI flags the widget so its panel rebuilds it.
	/// </summary>
	public void MarkAsChanged() { }
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Material material;
	public Rect uvRect = new Rect(0, 0, 1, 1);

	public override void MakePixelPerfect()
	{
		if (mainTexture) transform.localScale = new Vector3(mainTexture.width * uvRect.width, mainTexture.height * uvRect.height, 1);
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UIFilledSprite : UISprite { }

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
	}

	public List<Sprite> spriteList = new List<Sprite>();
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200, cellHeight = 200;

	void Start() => Reposition();

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			var t = transform.GetChild(c);
			if (t.gameObject.activeSelf) t.localPosition = new Vector3(i++ * cellWidth, 0, t.localPosition.z);
		}
	}
}

// scales its transform so that manualHeight pixels fill an orthographic camera of size 1
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public float pixelSizeAdjustment => (float)manualHeight / Screen.height;

	void Awake() => Scale();
	void Update() => Scale();
	void Scale() { float s = 2f / manualHeight; transform.localScale = new Vector3(s, s, s); }

	public static float GetPixelSizeAdjustment(GameObject go)
	{
		UIRoot root = NGUITools.FindInParents<UIRoot>(go);
		return root ? root.pixelSizeAdjustment : 1f;
	}
}

public class UIAnchor : MonoBehaviour
{
	public UIWidget widgetContainer;
}

public class UIButton : MonoBehaviour { }

public static class NGUITools
{
	static AudioListener listener;

	// through the scene's AudioListener (else one added to the main camera, else to a new object)
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (!clip) return null;
		if (!listener) listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		if (!listener)
		{
			Camera cam = Camera.main;
			listener = (cam ? cam.gameObject : new GameObject("NGUI Audio")).AddComponent<AudioListener>();
		}
		AudioSource source = listener.GetComponent<AudioSource>();
		if (!source) source = listener.gameObject.AddComponent<AudioSource>();
		// NGUI plays through PlayOneShot, so its sounds overlap. Here, setting clip and calling
		// Play cuts off whatever this shared source was playing.
		source.clip = clip;
		source.Play();
		return source;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go ? go.transform : null; t; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c) return c;
		}
		return null;
	}
}
