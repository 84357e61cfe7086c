using UnityEngine;
using System;

public class DebugInfo : MonoBehaviour {

	public UILabel debugLabel;

	static DebugInfo my = null;

	public static void Write(String str) {
		if(my && my.debugLabel) {
			my.debugLabel.text = str; 
		}
		Debug.Log(str);
	}

	// Use this for initialization
	void Start () {
		// Only the first instance to start becomes the target of Write.
		if(my == null) { my = this; }
	}
	
	// Update is called once per frame
	void Update () {

	}
}
