/*
 * Scales the target's x between minScaleX and maxScaleX by screen aspect ratio, also in the
 * editor. Update rescales when the settings change, and after a resolution change once
 * Utils.CheckIdle allows.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TransformResizer : MonoBehaviour {
	public Transform target;
	public float minScreenAspect = 4.0f/3.0f;
	public float maxScreenAspect = 1.6f;
	public float minScaleX = 111;
	public float maxScaleX = 222;
	
	private int idleReinitFullScreenCounter = 0;
	private Vector2 savedResolution;
	private float easyHash;
	
	
	void Start () {
	}
	
	private void ApplyScaleX() {
		// Equal or inverted aspect limits would divide by zero or invert the ramp, so they are
		// rejected with an error.
		if (this.target && maxScreenAspect > minScreenAspect) {
			float aspect = (float)Screen.width / Screen.height;
			float newScaleX;

			if (aspect <= minScreenAspect) {
				newScaleX = minScaleX;
			} else if (aspect >= maxScreenAspect) {
				newScaleX = maxScaleX;
			} else {
				// The scale is linear between the limits. With the defaults, aspect 1.5 gives 111
				// + 111 × 0.625 ≈ 180.
				newScaleX = minScaleX + (maxScaleX - minScaleX) * (aspect - minScreenAspect) / (maxScreenAspect - minScreenAspect);
			}
			
			target.localScale = new Vector3(newScaleX, target.localScale.y, target.localScale.z);
		} else {
			Debug.LogError("Invalid arguments for ApplyScaleX()");
		}
	}
	
	float getEasyHash() {
		// A cheap fingerprint of the four settings, so an inspector edit triggers a rescale.
		// Different settings can produce the same value.
		return minScaleX / 512f + maxScaleX + (minScreenAspect + maxScreenAspect * 8f) * 4096f;
	}
	
	void Update () {
		float hash = getEasyHash();
		// easyHash starts at 0, so the first Update rescales unless the settings themselves
		// produce 0.
		if (hash != this.easyHash) {
			this.ApplyScaleX();
		}
		
		this.easyHash = hash;
		
		if (Utils.CheckIdle (ref this.idleReinitFullScreenCounter, 7) && Utils.IsScreenResolutionChanged(ref this.savedResolution)) {
			this.ApplyScaleX();
		}
	}
}
