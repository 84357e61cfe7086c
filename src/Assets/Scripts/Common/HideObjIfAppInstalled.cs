/*
 * Deactivates its game object at start when the configured app is installed.
 */
using UnityEngine;

public class HideObjIfAppInstalled : MonoBehaviour {

	public AppInfo.ID AppId = AppInfo.ID.NOT_DEFINED;

	void Start () {
		if(AppInfo.Get(AppId).isAppInstalled) {
			gameObject.SetActive(false);
		}
	}
}
