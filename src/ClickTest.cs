using UnityEngine;

/// <summary>
/// The long-click label counts up from 1, and each long click adds one.
/// </summary>
public class ClickTest : MonoBehaviour {
	public MyButton button;
	public UILabel label;
	private int cnt = 1;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	// demonstrates how to add a button timeout
	void OnMyBtnClick()
	{
		// Either field may be left unassigned in the inspector, so both handlers check for it
		// first.
		if (button)
			button.ShowButtonTimeout(3.0f);
	}

	void OnMyBtnLongClick()
	{
		if (label)
			label.text = "Yes! " + cnt++;
	}
}
