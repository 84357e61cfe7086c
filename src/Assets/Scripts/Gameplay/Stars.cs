using UnityEngine;

// The exam's result: its star textures (children) show count filled stars, the rest empty
public class Stars : MonoBehaviour {

	public Texture2D imageStarEmpty;
	public Texture2D imageStarFilled;
	public float fadeSecs = 0.5f;

	void Awake() {
		HideStars(false);
	}

	public void ShowStars(int count, bool animate) {
		UITexture[] stars = GetComponentsInChildren<UITexture>(true);
		for(int i = 0; i < stars.Length; ++i) {
			stars[i].mainTexture = i < count ? imageStarFilled : imageStarEmpty;
		}
		MyTweenAlpha.Begin(gameObject, animate ? fadeSecs : 0f, 0f, 1f);
	}

	public void HideStars(bool animate) {
		MyTweenAlpha.Begin(gameObject, animate ? fadeSecs : 0f, 1f, 0f);
	}
}
