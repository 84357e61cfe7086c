/*
 * Prepares the main menu screen. It frees unused assets, returns the sleep timeout to the system
 * setting, and moves the camera to the x position saved under CameraPosX. Two frames later, it
 * constrains the draggable camera to its bounds. LateUpdate handles Escape in two presses: the
 * first arms startTime, and a second press while armed quits. Once Utils.IsTimeoutReached reports
 * 0.5 s, the timer is disarmed and the hint button is shown instead. Both button handlers save the
 * camera x before switching level.
 */
using System.Collections;
using UnityEngine;

public class MainScreenInit : MonoBehaviour {
    public UIGrid itemGrid;
    public MyButton hintMessageSun;
    private MyDraggableCamera cam;
    private UIRoot mRoot;
    private float startTime = -1f;
	
	void Start () {
		Debug.Log("*** MainScreenInit.Start() ***");
        Resources.UnloadUnusedAssets();
		
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
        Debug.Log("Screen.sleepTimeout = SleepTimeout.SystemSetting;");
		
		cam = GetComponent<MyDraggableCamera>();
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		
		float cameraPosX = Params.Get<float>("CameraPosX");
		// A value of 0 leaves the camera where the scene placed it.
		if (cameraPosX != 0) {
			Debug.Log("*** GetComponent<Camera>().transform.localPosition = " + cameraPosX);
			GetComponent<Camera>().transform.localPosition = 
				new Vector3(cameraPosX, GetComponent<Camera>().transform.position.y, GetComponent<Camera>().transform.position.z);
		}
        StartCoroutine(ConstrainToBounds());
	}
	
	private IEnumerator ConstrainToBounds() {
        // The bounds are applied after two frames so that UIGrid has positioned every item first.
        yield return 0;         // 2do frame, when all items are set and re-aligned by UIGrid
        yield return 0;
        Debug.Log("IEnumerator ConstrainToBounds()");
        cam.ConstrainToBounds(true);
	}
    
    void LateUpdate () {
        if(startTime > 0 && Utils.IsTimeoutReached(ref startTime, 0.5f)) {
            startTime = -1f;
            if (hintMessageSun) {
                hintMessageSun.ShowButtonTimeout(1.8f);
            }
        }
        
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Debug.Log("Input.GetKeyDown(KeyCode.Escape), Application.platform: " + Application.platform + "/" + (int)Application.platform);
            // A second Escape while the timer is armed quits. Otherwise this press arms the timer.
            if(startTime > 0) {
                Application.Quit();
            } else {
                startTime = Time.realtimeSinceStartup;
            }
        }
    }
	
	void OnButtonAboutLongClick() {
		if (cam && cam.GetComponent<Camera>()) {
			// The camera x is saved so the menu reopens at the same scroll position on return.
			Params.Put("CameraPosX", cam.GetComponent<Camera>().transform.localPosition.x);
		}
		Levels.SelectLevel (Levels.About);
	}
	
	void OnButtonLanguageClick() {
		if (cam && cam.GetComponent<Camera>()) {
			Params.Put("CameraPosX", cam.GetComponent<Camera>().transform.localPosition.x);
		}
		Levels.SelectLevel (Levels.Settings);
	}
}
