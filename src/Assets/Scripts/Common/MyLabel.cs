/*
 * Shows or hides a label by fading the alpha of its widgets through MyTweenAlpha.
 */
using UnityEngine;

// A label that fades in and out
[RequireComponent(typeof(UILabel))]
public class MyLabel : MonoBehaviour
{
	public float fadeSecs = 0.2f;
	bool visible = true;

	public string text
	{
		get { return GetComponent<UILabel>().text; }
		set { GetComponent<UILabel>().text = value; }
	}

	public bool Visible
	{
		get { return visible; }
		set
		{
			if (visible != value)
			{
				visible = value;
				// The fade starts from the current alpha, so one reversed midway continues from
				// where the last stopped.
				MyTweenAlpha.Begin(gameObject, fadeSecs, GetComponent<UILabel>().alpha, value ? 1f : 0f);
			}
		}
	}

	public void HideInstant()
	{
		visible = false;
		MyTweenAlpha.Begin(gameObject, 0f, 0f, 0f);
	}
}
