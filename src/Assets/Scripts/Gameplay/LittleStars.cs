/*
 * Shows a row of star textures for a card set, using the star count saved in PlayerPrefs for the
 * current language. Child UITextures are gathered once in Awake; DisplayStars positions them,
 * hides them all when no count is saved, and otherwise fills the first starCount and shows the
 * rest empty. Setting updateNow redraws them on the next Update.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class LittleStars : MonoBehaviour {

	public Texture2D imageStarEmpty;
	public Texture2D imageStarFilled;

	public float starHeight = 55f;
	public float starY = -100f;
	public float starDeltaX = 65f;

	public MainMenuItem mainMenuItem;
	public string cardSetId;
	public bool showZeroStars = false;

	UITexture[] stars;

	public int starCount;

	public bool updateNow = false;

	void Awake () {
		stars = GetComponentsInChildren<UITexture>();
		if(mainMenuItem) {
			cardSetId = mainMenuItem.cardSetId;
		}
		DisplayStars();
	}

	public void DisplayStars(string cardSetId) {
		this.cardSetId = cardSetId;
		DisplayStars();
	}

	public void DisplayStars() {
		if(cardSetId != string.Empty) {
			starCount = PlayerPrefs.GetInt("stars:" + cardSetId + "-" + Language.CurrentLanguage(), -1);
		} else {
			starCount = -1;
		}

		if(showZeroStars && starCount < 0) {
			starCount = 0;
		}

		for(int i = 0; i < stars.Length; ++i) {
			Transform trans = stars[i].transform;
			// Spacing is centred on the second child: with starDeltaX at 65, children 0, 1 and 2
			// sit at x = -65, 0 and 65.
			trans.localPosition = new Vector3((starDeltaX * (i-1)), starY, 0);
			stars[i].material = null;
			if(starCount < 0) {
				stars[i].enabled = false;
				stars[i].mainTexture = null;
			} else {
				stars[i].enabled = true;
				Texture2D image = i >= starCount?imageStarEmpty:imageStarFilled;
				stars[i].mainTexture = image;

				float k = starHeight / image.height;
				trans.localScale = new Vector3(image.width * k, starHeight, 1);
			}
			stars[i].MarkAsChanged();
		}
	}

	void Update () {
		if(updateNow) {
			updateNow = false;
			DisplayStars();
		}
	}

}
