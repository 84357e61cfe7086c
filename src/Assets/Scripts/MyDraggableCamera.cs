using UnityEngine;

// A camera moved by dragging (see MyDragCamera). ConstrainToBounds springs it back so that it shows
// rootForBounds (the widgets under it): centred when they are smaller than the view, else within them.
// Only the axes whose scale is not 0 are dragged and constrained.
[RequireComponent(typeof(Camera))]
public class MyDraggableCamera : MonoBehaviour
{
	public Transform rootForBounds;
	public Vector2 scale = new Vector2(1f, 0f);
	public Vector2 currentMomentum;
	public Vector2 currentSpeed;

	const float springStrength = 13f;
	const float momentumDamping = 9f;

	Transform trans;
	Vector3 lastPosition;
	bool pressed;
	bool springing;
	Vector3 target;
	float speedLimit;		// units a second; 0: no limit
	float speedIncrease;	// units a second, each second
	float springStartTime;

	void Awake()
	{
		trans = transform;
		lastPosition = trans.localPosition;
	}

	public void Press(bool isPressed)
	{
		if (!enabled)
		{
			return;
		}
		pressed = isPressed;
		if (isPressed)
		{
			springing = false;
			currentMomentum = Vector2.zero;
		}
		else
		{
			ConstrainToBounds(false);
		}
	}

	public void Drag(Vector2 delta)
	{
		if (!enabled)
		{
			return;
		}
		float k = UIRoot.GetPixelSizeAdjustment(gameObject);
		Vector2 offset = new Vector2(-delta.x * scale.x * k, -delta.y * scale.y * k);
		trans.localPosition += new Vector3(offset.x, offset.y, 0f);
		currentMomentum = Vector2.Lerp(currentMomentum, currentMomentum + offset, 0.67f);
		springing = false;
	}

	public void ConstrainToBounds(bool immediate)
	{
		ConstrainToBounds(immediate, Vector2.zero, 0f);
	}

	// speed: the most it moves a second at first (0: no limit); it may move faster each second of increaseSpeedSecs
	public void ConstrainToBounds(bool immediate, Vector2 speed, float increaseSpeedSecs)
	{
		if (!pressed)
		{
			ConstrainNow(immediate, speed.magnitude, increaseSpeedSecs);
		}
	}

	public void ConstrainToBoundsForce(bool immediate)
	{
		ConstrainNow(immediate, 0f, 0f);
	}

	void ConstrainNow(bool immediate, float speed, float increaseSpeedSecs)
	{
		if (!rootForBounds)
		{
			return;
		}
		target = BoundsTarget();
		speedLimit = speed;
		speedIncrease = increaseSpeedSecs > 0f ? (target - trans.localPosition).magnitude / increaseSpeedSecs : 0f;
		springStartTime = Time.time;
		springing = !immediate;
		if (immediate)
		{
			trans.localPosition = target;
		}
	}

	// the camera position that shows rootForBounds
	Vector3 BoundsTarget()
	{
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue);
		foreach (UIWidget widget in rootForBounds.GetComponentsInChildren<UIWidget>())
		{
			Vector3 a = ToCameraSpace(widget.transform, new Vector3(-0.5f, -0.5f, 0f));
			Vector3 b = ToCameraSpace(widget.transform, new Vector3(0.5f, 0.5f, 0f));
			min = new Vector3(Mathf.Min(min.x, a.x, b.x), Mathf.Min(min.y, a.y, b.y));
			max = new Vector3(Mathf.Max(max.x, a.x, b.x), Mathf.Max(max.y, a.y, b.y));
		}
		Vector3 position = trans.localPosition;
		if (min.x > max.x)
		{
			return position;
		}
		Camera cam = GetComponent<Camera>();
		float halfHeight = cam.orthographicSize * Screen.height * UIRoot.GetPixelSizeAdjustment(gameObject) / 2f;
		float halfWidth = halfHeight * (cam.rect.width * Screen.width) / (cam.rect.height * Screen.height);
		if (scale.x != 0f)
		{
			position.x = Fit(position.x, min.x, max.x, halfWidth);
		}
		if (scale.y != 0f)
		{
			position.y = Fit(position.y, min.y, max.y, halfHeight);
		}
		return position;
	}

	static float Fit(float position, float min, float max, float half)
	{
		return max - min <= 2f * half ? (min + max) / 2f : Mathf.Clamp(position, min + half, max - half);
	}

	// a point of t's local space in the space of the camera's parent
	Vector3 ToCameraSpace(Transform t, Vector3 point)
	{
		for (; t != null && t != trans.parent; t = t.parent)
		{
			point = new Vector3(point.x * t.localScale.x, point.y * t.localScale.y, point.z * t.localScale.z) + t.localPosition;
		}
		return point;
	}

	void Update()
	{
		if (!pressed)
		{
			currentMomentum = Vector2.Lerp(currentMomentum, Vector2.zero, momentumDamping * Time.deltaTime);
			if (springing)
			{
				Vector3 position = trans.localPosition;
				Vector3 step = (target - position) * (1f - Mathf.Exp(-springStrength * Time.deltaTime));
				if (speedLimit > 0f || speedIncrease > 0f)
				{
					float maxStep = (speedLimit + speedIncrease * (Time.time - springStartTime)) * Time.deltaTime;
					step = step.magnitude > maxStep ? step * (maxStep / step.magnitude) : step;
				}
				springing = (target - position - step).magnitude >= 0.5f;
				trans.localPosition = springing ? position + step : target;
			}
		}
		Vector3 moved = (trans.localPosition - lastPosition) / Time.deltaTime;
		currentSpeed = new Vector2(moved.x, moved.y);
		lastPosition = trans.localPosition;
	}
}
