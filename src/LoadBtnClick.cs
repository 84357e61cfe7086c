/*
 * On click, loads the texture named by a label from Resources/images, shows its size, format and
 * mip count, and assigns it to a UI texture. If that load fails, it shows the first texture found
 * in the folder instead.
 */
using UnityEngine;

public class LoadBtnClick : MonoBehaviour {

	public UITexture plane;
	public UILabel label_fname;
	public UILabel label_info;

	/// <summary>
	/// Holds the results of the fallback LoadAll.
	/// </summary>
	Object[] textures;

	// Use this for initialization
	void Start () 
	{
		if (label_info)
			label_info.text = "Screen:" + Screen.width + "x" + Screen.height + " DPI:" + Screen.dpi;
	}
	
	void OnClick() {
		Utils.Log_t ("Loading res: " + label_fname.text);

		// The as cast gives null for a missing asset and for an asset of another type, so both
		// lead to the fallback branch.
		Texture2D tex = Resources.Load("images/" + label_fname.text) as Texture2D;
		if (tex)
		{
			Utils.Log_t("Done");
			if (label_info)
				label_info.text = "size:" + tex.width + "x" + tex.height + " fmt:" + tex.format + " mip:" + tex.mipmapCount;
		} else 
		{
			Debug.Log("ERROR! LOAD ALL");
			textures = Resources.LoadAll("images", typeof(Texture2D));
			// If the folder holds no textures, plane keeps its current texture.
			if (textures.Length > 0)
				plane.mainTexture = textures[0] as Texture2D;
			return;
		}

		Utils.Log_t("test2");
		plane.mainTexture = tex;
	}

	/// <summary>
	/// Tints at most the first three mip levels red, green and blue at 33%. It changes the passed
	/// texture in place and returns that same texture.
	/// </summary>
	Texture2D colorizeMipmaps(Texture2D texture) {
		Color[] colors = new Color[] { Color.red, Color.green, Color.blue };
		int mipCount = Mathf.Min( 3, texture.mipmapCount );
		
		// for each mipmap level...
		for( int mip = 0; mip < mipCount; ++mip) {
			Color[] cols = texture.GetPixels( mip );
			for( int i = 0; i < cols.Length; ++i ) {
				cols[i] = Color.Lerp( cols[i], colors[mip], 0.33f ); // replace color of all textures
			}
			// set modified pixels
			texture.SetPixels( cols, mip );
		}
		
		return texture;
	}
	
}
