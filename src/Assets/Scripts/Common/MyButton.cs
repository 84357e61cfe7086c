using UnityEngine;

// A button that fades in and out. A click sends functionName, a press held for longClickSecs (0: never) sends
// functionNameLongClick (a click sends it at once with instantLongClickEvent), to messageTarget (else its own object),
// with the button's object as the argument. A hidden button takes no clicks.
public class MyButton : MonoBehaviour
{
	public GameObject messageTarget;
	public string functionName;
	public string functionNameLongClick;
	public float longClickSecs;
	public bool instantLongClickEvent;
	public GameObject background;
	public float fadeSecs = 0.2f;

	bool visible = true;
	float hideTime = -1f;
	float pressTime = -1f;
	bool longClickSent;

	public bool ButtonVisible
	{
		get { return visible; }
		set
		{
			hideTime = -1f;
			if (visible != value)
			{
				visible = value;
				MyTweenAlpha.Begin(gameObject, fadeSecs, value ? 0f : 1f, value ? 1f : 0f);
			}
		}
	}

	public string text
	{
		get { return GetComponentInChildren<UILabel>().text; }
		set { GetComponentInChildren<UILabel>().text = value; }
	}

	public void HideInstant()
	{
		hideTime = -1f;
		visible = false;
		MyTweenAlpha.Begin(gameObject, 0f, 0f, 0f);
	}

	public void ShowButtonTimeout(float secs)
	{
		ButtonVisible = true;
		hideTime = Time.realtimeSinceStartup + secs;
	}

	void Update()
	{
		if (hideTime >= 0f && Time.realtimeSinceStartup >= hideTime)
		{
			ButtonVisible = false;
		}
		if (pressTime >= 0f && longClickSecs > 0f && !longClickSent && Time.realtimeSinceStartup - pressTime >= longClickSecs)
		{
			longClickSent = true;
			Send(functionNameLongClick);
		}
	}

	void OnPress(bool isPressed)
	{
		pressTime = isPressed && visible ? Time.realtimeSinceStartup : -1f;
		if (isPressed)
		{
			longClickSent = false;
		}
	}

	void OnClick()
	{
		if (visible && !longClickSent)
		{
			Send(instantLongClickEvent ? functionNameLongClick : functionName);
		}
	}

	void Send(string function)
	{
		if (!string.IsNullOrEmpty(function))
		{
			(messageTarget ? messageTarget : gameObject).SendMessage(function, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
