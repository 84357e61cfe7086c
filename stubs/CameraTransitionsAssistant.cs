// Stand-in for the Camera Transitions plug-in (a renderer effect): a transition just switches the cameras after transitionTime.
using UnityEngine;

namespace CameraTransitions
{
	public class CameraTransitionsAssistant : MonoBehaviour
	{
		public Camera cameraA, cameraB;
		public float transitionTime = 1f;
		float end;
		bool running;

		public bool IsRunning { get { Check(); return running; } }

		public void ExecuteTransition()
		{
			if (cameraA) cameraA.enabled = true;
			if (cameraB) cameraB.enabled = true;
			end = Time.time + transitionTime;
			running = true;
		}

		void Update() => Check();

		void Check()
		{
			if (!running || Time.time < end) return;
			running = false;
			if (cameraA) cameraA.enabled = false;
			if (cameraB) cameraB.enabled = true;
		}
	}
}
