/*
 * Keeps an object's local position tied to a percentage of the screen size, offset from a zero
 * point, and feeds moves made to the transform back into that percentage. Each Update either
 * pushes a changed relativePos into localPosition or, when the transform was moved elsewhere,
 * recomputes relativePos from it.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class FullScreenRelativeMove : MonoBehaviour {

	public Transform zeroObject = null;

	public Vector3 zeroPoint;
	Vector3 relativePosSaved = new Vector3(-1f, -1f, 0f);
	public Vector3 relativePos;
	public bool mirrorHorizontal;
	public bool mirrorVertical;
	public bool flipXY;

	Vector3 localPosSaved;

	Transform trans;

	void Start () {
		trans = transform;
		localPosSaved = trans.localPosition;
	}

	public void ForceUpdatePosition() {
		// 12345 lies outside the range of -3 to 11 that the flag encoding can give z, so the next
		// Update always recomputes the position.
		relativePosSaved.z = 12345f;
	}

	// Update is called once per frame
	void Update () {
		int mh = mirrorHorizontal ? -1 : 1;
		int mv = mirrorVertical ? -1 : 1;
		// Packs the flags into z so that toggling any of them makes relativePos differ from the
		// saved copy; with no mirroring and no flip, z is 1 + 2 + 8 = 11.
		relativePos.z = mh + (mv << 1) + ((flipXY ? 0 : 1) << 3);
		if(relativePos != relativePosSaved) {
			relativePosSaved = relativePos;

			float pixelSizeAdjustment = UIRoot.GetPixelSizeAdjustment(gameObject);
		
			// Converts percent of screen to UI units: relativePos.x of 75 on a 1000-pixel-wide
			// screen with adjustment 1 gives x = 750 before the zero point is added.
			localPosSaved.x = (mh * ((flipXY ? relativePos.y : relativePos.x) * Screen.width * pixelSizeAdjustment) / 100);
			localPosSaved.y = (mv * ((flipXY ? relativePos.x : relativePos.y) * Screen.height * pixelSizeAdjustment) / 100);

			localPosSaved.z = trans.localPosition.z;

			if(zeroObject) {
				zeroPoint = zeroObject.localPosition;
			}

			localPosSaved += zeroPoint;
			trans.localPosition = localPosSaved;
		} else {
			// update target position
			if(localPosSaved != trans.localPosition) {
				localPosSaved = trans.localPosition;
				Vector3 value = localPosSaved;

				if(zeroObject) {
					zeroPoint = zeroObject.localPosition;
				}

				value -= zeroPoint;

				float pixelSizeAdjustment = UIRoot.GetPixelSizeAdjustment(gameObject);
				relativePosSaved.x = mh * ((flipXY ? value.y : value.x) * 100f / Screen.width / pixelSizeAdjustment);
				relativePosSaved.y = mv * ((flipXY ? value.x : value.y) * 100f / Screen.height / pixelSizeAdjustment);

				relativePos = relativePosSaved;
			}
		}
	}
}
