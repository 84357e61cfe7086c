using UnityEngine;

// A checkbox: a click ticks or clears it; its check mark shows the state
public class MyUICheckbox : MonoBehaviour
{
	public UIWidget checkMark;
	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			mChecked = value;
			if (checkMark)
			{
				checkMark.alpha = value ? 1f : 0f;
			}
		}
	}

	void OnClick()
	{
		isChecked = !isChecked;
	}
}
