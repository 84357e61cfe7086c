using UnityEngine;

// Hands the touches of its object to a MyDraggableCamera: the press and click reach every script on the camera's object, drags move it
public class MyDragCamera : MonoBehaviour
{
	public MyDraggableCamera draggableCamera;

	void OnPress(bool isPressed)
	{
		if (enabled && draggableCamera)
		{
			draggableCamera.gameObject.SendMessage("Press", isPressed, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggableCamera)
		{
			draggableCamera.Drag(delta);
		}
	}

	void OnClick()
	{
		if (enabled && draggableCamera)
		{
			draggableCamera.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
}
