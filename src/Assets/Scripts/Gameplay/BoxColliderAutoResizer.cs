/*
 * Resizes this object's BoxCollider each frame to a fraction of either a master object's local
 * scale or the screen size in pixels.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class BoxColliderAutoResizer : MonoBehaviour 
{
	public Transform masterObject;
	public Vector2 relativeScale = new Vector2(0.0f, 0.0f);

	private Transform masterTrans;
	private BoxCollider targetCollider;

	void Start () 
	{
		if(masterObject) {
			masterTrans = masterObject.transform;
		}

		targetCollider = GetComponent<BoxCollider>();
		if(!targetCollider) {
			throw new MissingComponentException("Error: targetCollider must not be NULL");
		}
	}

	void Update () 
	{
		if(!targetCollider) {
			return;
		}

		Vector2 screenScale = new Vector2(0.0f, 0.0f);
		if(masterTrans) {
			screenScale.x = masterTrans.localScale.x;
			screenScale.y = masterTrans.localScale.y;
		} else {
			screenScale.x = Screen.width;
			screenScale.y = Screen.height;
		}
		
		// An axis whose relativeScale is at or below 0.001 keeps its current size; for example,
		// relativeScale.x of 0.5 on a 1280-pixel-wide screen gives a width of 640.
		targetCollider.size = new Vector2(relativeScale.x > 0.001f ? (screenScale.x * relativeScale.x) : (targetCollider.size.x), 
		                                  relativeScale.y > 0.001f ? (screenScale.y * relativeScale.y) : (targetCollider.size.y));
	}
}
