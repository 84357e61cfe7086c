/*
 * Sizes a UI balloon sprite as a share of screen height and, when moveAndDie is set, floats it
 * upward and destroys it once it is past the top of the screen; it also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]

public class Balloon : MonoBehaviour {
    
	public UIFilledSprite sprite;
	/// <summary>
	/// Rise speed in percent of screen height per second; with height 1000 and speed 10 that is 100
	/// units per second.
	/// </summary>
	public float speed = 10f;
	/// <summary>
	/// Balloon height as a percent of screen height; it also sets draw depth and z offset.
	/// </summary>
	public float size = 10f;
	public bool changeSprite;
	public bool moveAndDie;

	Vector2 screenRes;
    private float _balloonSize = 0;	// for detect changes in balloonScale
    private float adjust = 1f;

    Transform trans;
    Transform spriteTrans;

	void Start() {
        if (!sprite) {
            sprite = GetComponentInChildren<UIFilledSprite>();
            if (!sprite) {
                // Disabling before the throw keeps Update from running against a null sprite.
                enabled = false;
				throw new MissingReferenceException("Sprite must not be empty!");
            }
        }

		trans = transform;
        spriteTrans = sprite.transform;
        SetRandomBalloonColor();
    }
    
    void Update() {
        sprite.depth = (int)size;
        if (changeSprite) { SetRandomBalloonColor(); changeSprite = false; }

        // Rescales only on resolution or size change. With height 1000, adjust 1 and size 10, the
        // target height is 100, so a sprite of local height 50 gets scale 2; a z of -size/100 puts
        // larger balloons nearer.
        if (Utils.IsScreenResolutionChanged(ref screenRes) || size != _balloonSize) {
            _balloonSize = size;
            adjust = UIRoot.GetPixelSizeAdjustment(gameObject);
            // A near-zero adjustment would shrink the balloon to nothing, so it falls back to 1.
            if (adjust < 0.1) adjust = 1;


            float scale = (Screen.height * adjust * size / 100) / spriteTrans.localScale.y;
            trans.localScale = new Vector3(scale, scale, 1);
            trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, -size / 100);
        }

        if (moveAndDie) {
            trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y + Screen.height * speed * adjust / 100 * Time.deltaTime, trans.localPosition.z);

            float adjust1 = UIRoot.GetPixelSizeAdjustment(gameObject);
            // Distance of the balloon's bottom above the screen's bottom edge; past 110% of screen
            // height the balloon is fully off-screen.
            float dMaxY = (Screen.height * adjust1 / 2 + trans.localPosition.y) - spriteTrans.localScale.y * trans.localScale.y;	// Bottom point

            if (dMaxY > Screen.height * adjust1 * 1.1f)
                Destroy(gameObject);
        }
	}

	public void SetRandomBalloonColor() {
		if (sprite) {
			int count = sprite.atlas.spriteList.Count;
			// Random.Range with ints excludes the upper bound, so val runs from 0 to count-1.
			int val = Random.Range(0, count );
			sprite.spriteName = sprite.atlas.spriteList[val].name;
			spriteTrans = sprite.transform;
		}
	}

	public void ShowHide(bool doShow) {
		if (sprite) {
			sprite.gameObject.SetActive(doShow);
		}
	}
}
