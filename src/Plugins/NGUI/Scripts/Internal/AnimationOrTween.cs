using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Type of condition to check to determine if the animation can be stopped.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The sign encodes direction: -1 reverse, 0 none or toggle, 1 forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// What to do when OnEnable is called when PlayTween is active.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Direction to play the animation in.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
