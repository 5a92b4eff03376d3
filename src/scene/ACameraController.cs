using RSG;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// The camera of one view; transitions fade it and move it between camera states.
	/// </summary>
	public abstract class ACameraController : MonoBehaviour
	{
		public abstract IPromise FadeOut();

		public abstract IPromise FadeIn();

		/// <summary>
		/// Moves to the state over time; the promise settles when the pan ends.
		/// </summary>
		public abstract IPromise PanTo(CameraState state);

		/// <summary>
		/// Snaps to the state without animation.
		/// </summary>
		public abstract void SetState(CameraState state);
	}
}
