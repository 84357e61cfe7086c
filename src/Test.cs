/*
 * On start, resizes the assigned texture to 300x169 and copies it into a square power-of-two
 * texture at pixel (0,0). It then sets the UI texture's uvRect width and height to the copied
 * fraction.
 */
using UnityEngine;

public class Test : MonoBehaviour {
	public UITexture uiTexture;
	public Texture2D texture;

	// Use this for initialization
	void Start () {
		// Scale it our 
		texture = Image.scaleTexture(texture, 300,169);
		uiTexture.mainTexture = texture;
		uiTextureScalingPatch(uiTexture);
	}

	void uiTextureScalingPatch(UITexture uiTexture)
	{
	// Make the final texture POT
		Texture2D original = (Texture2D)uiTexture.mainTexture;
		int width = original.width;
		int height = original.height;
		int max = width > height ? width : height;
		// Doubles from 2 until reaching at least the larger side, so 300 gives 512.
		int pt = 2;
		while (max > pt)
			pt += pt;
		
		Texture2D newTexture = new Texture2D(pt, pt);
		for (int x = 0; x < original.width; ++x)
		{
			for (int y = 0; y < original.height; ++y)
			{
				newTexture.SetPixel(x, y, original.GetPixel(x, y));
			}
		}
		newTexture.Apply();
		uiTexture.mainTexture = newTexture;
		// For 300x169 in 512, the fractions are about 0.586 by 0.330.
		uiTexture.uvRect = new Rect(1, 1, (float)width / pt, (float)height / pt);
		uiTexture.MakePixelPerfect();
	}
}
