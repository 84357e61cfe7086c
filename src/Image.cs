/*
 * Resizes a texture by bilinear sampling. For each destination pixel, scaleTexture finds a
 * fractional source position, blends the four neighbouring source pixels with colorLerpUnclamped,
 * and uploads the result into a new texture.
 */
using UnityEngine;

public class Image : MonoBehaviour {

	public static Texture2D scaleTexture(Texture2D oldTexture, int width, int height) {
		Color[] oldColors = oldTexture.GetPixels();
		Color[] newColors = new Color[width*height];
		
		// The step is (source width - 1) / width, so the last column stays inside the source. For
		// example, 5 source columns scaled to 2 gives a step of 2, so wi is at most 2 and wi+1 at
		// most 3.
		float scaleWidth = 1.0f / ((float)width / (oldTexture.width-1));
		float scaleHeight = 1.0f / ((float)height / (oldTexture.height-1));
		int pixelsOldRowOffset = oldTexture.width;
		int pixelsRowOffset = width;
		
		for(int hIdx = 0; hIdx < height; ++hIdx) {
			int hi = Mathf.FloorToInt(hIdx*scaleHeight);
			int pixelsOldRowCurrentOffset = hi * pixelsOldRowOffset;
			int pixelsOldRowOffsetH1 = (hi + 1) * pixelsOldRowOffset;
			int pixelsRowCurrentOffset = hIdx * pixelsRowOffset;
			
			for(int wIdx = 0; wIdx < width; wIdx++) {
				int wi = Mathf.FloorToInt(wIdx*scaleWidth);
				// The fractional part of the source position is the horizontal blend weight, in
				// the range [0,1).
				float w = (wIdx*scaleWidth) - wi;
				
				// Blends horizontally in rows hi and hi+1, then blends those two results
				// vertically by the row fraction.
				newColors[pixelsRowCurrentOffset+wIdx] = colorLerpUnclamped(
					colorLerpUnclamped(oldColors[pixelsOldRowCurrentOffset+wi], oldColors[pixelsOldRowCurrentOffset+wi+1], w), 
					colorLerpUnclamped(oldColors[pixelsOldRowOffsetH1+wi], oldColors[pixelsOldRowOffsetH1+wi+1], w), 
					(hIdx*scaleHeight)-hi);
			}
		}
		
		Texture2D tex = new Texture2D(width, height);
		tex.SetPixels(newColors);
		tex.Apply();
		return tex;
	}

	//unclamped version
	private static Color colorLerpUnclamped(Color color1, Color color2, float v) {
		// Interpolates all four channels, alpha included, without clamping v.
		return new Color(color1.r + (color2.r - color1.r)*v, color1.g + (color2.g - color1.g)*v, color1.b + (color2.b - color1.b)*v, color1.a + (color2.a - color1.a)*v);
	}

}
