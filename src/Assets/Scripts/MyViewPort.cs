/*
 * Fits this camera's viewport to the screen area between two marker transforms, as seen by
 * sourceCamera. The main camera is used when sourceCamera is unset. It runs every LateUpdate, also
 * in the editor. The orthographic size follows the rectangle's height times fullSize unless
 * fixedSize is set. Otherwise the drag camera's horizontal scale is matched to the UIRoot's manual
 * height.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class MyViewPort : MonoBehaviour {
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
	public float fullSize = 1f;
	public bool fixedSize = false;
	private MyDraggableCamera dragCam;
        
    
	private UIRoot mRoot;
    private Camera mCam;
	
    void Start() {
        mCam = GetComponent<Camera>();
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        if (sourceCamera == null) {
            sourceCamera = Camera.main;
        }
		
		if(mCam) {
			dragCam = mCam.GetComponent<MyDraggableCamera>();
		}
    }

    void LateUpdate () {
        if(topLeft != null && bottomRight != null) {
            Vector3 topLeftScreenPos = sourceCamera.WorldToScreenPoint(topLeft.position),
            bottomRightScreenPos = sourceCamera.WorldToScreenPoint(bottomRight.position);
            
            // Screen y grows upward, so bottomRight supplies the rect's bottom edge. For example,
            // on a 1000x500 screen with markers at (100,400) and (600,150), the rect is (0.1, 0.3,
            // 0.5, 0.5).
            Rect newRect = new Rect(
                topLeftScreenPos.x / Screen.width, 
                bottomRightScreenPos.y / Screen.height,
                (bottomRightScreenPos.x - topLeftScreenPos.x) / Screen.width,
                (topLeftScreenPos.y - bottomRightScreenPos.y) / Screen.height
            );
			
			float newHeight = fullSize * newRect.height;
  
            if (newRect != mCam.rect) {
                mCam.rect = newRect;
            }
            // The else branch runs both when fixedSize is set and when the size already matches,
            // so the drag scale is refreshed in either case.
            if (mCam.orthographicSize != newHeight && !fixedSize)
			{
               mCam.orthographicSize = newHeight;
            } else {
				float newManualHeight = topLeftScreenPos.y - bottomRightScreenPos.y;
				if (dragCam && mRoot && newManualHeight > 0) {
					// For example, manualHeight 768 over a viewport 384 pixels tall, with
					// pixelSizeAdjustment 1, gives scale.x 2.
					dragCam.scale.x = (mRoot.manualHeight / newManualHeight) / mRoot.pixelSizeAdjustment;
				}
			}
		}
	}
}
