/*
 * Sets the alpha of every widget under an object, inactive ones included, either at once or over a
 * duration.
 */
using UnityEngine;

// Fades the alpha of the widgets of an object (and its children) from one value to another
public class MyTweenAlpha : MonoBehaviour
{
	public float duration;
	public float from;
	public float to;
	float startTime;

	public static MyTweenAlpha Begin(GameObject go, float duration, float from, float to)
	{
		// An existing tween is reused, so a new Begin replaces any fade still running.
		MyTweenAlpha tween = go.GetComponent<MyTweenAlpha>();
		if (!tween)
		{
			tween = go.AddComponent<MyTweenAlpha>();
		}
		tween.duration = duration;
		tween.from = from;
		tween.to = to;
		tween.startTime = Time.realtimeSinceStartup;
		// A zero duration sets to at once and leaves the tween disabled, so Update never divides
		// by it.
		tween.enabled = duration > 0f;
		tween.SetAlpha(duration > 0f ? from : to);
		return tween;
	}

	void Update()
	{
		float t = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / duration);
		SetAlpha(Mathf.Lerp(from, to, t));
		if (t >= 1f)
		{
			enabled = false;
		}
	}

	void SetAlpha(float alpha)
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.alpha = alpha;
		}
	}
}
