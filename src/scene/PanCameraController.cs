using drataVio;
using RSG;
using scene.ui;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// A view camera on its rig: fades run through the screen fader, a pan moves the rig and the
	/// camera's field of view (the state's zoom) to a camera state over 1 / animationSpeed seconds of
	/// game time. A newer pan or SetState stops a running pan where it stands and settles it.
	/// </summary>
	public abstract class PanCameraController : ACameraController
	{
		public Camera camera;
		public ScreenFader fader;

		private int _pans;

		public override IPromise FadeOut()
		{
			return fader.FadeOut();
		}

		public override IPromise FadeIn()
		{
			return fader.FadeIn();
		}

		public override IPromise PanTo(CameraState state)
		{
			var pan = ++_pans;
			var fromPosition = transform.position;
			var fromRotation = transform.eulerAngles;
			var fromZoom = camera.fieldOfView;

			return App.promiseTimer.WaitUntil(t =>
			{
				if (pan != _pans)
					return true;

				var progress = (float) (t.elapsedTime * state.animationSpeed);
				transform.position = Vector3.Lerp(fromPosition, state.position, progress);
				transform.eulerAngles = Vector3.Lerp(fromRotation, state.rotation, progress);
				camera.fieldOfView = Mathf.Lerp(fromZoom, state.zoom, progress);
				return progress >= 1f;
			});
		}

		public override void SetState(CameraState state)
		{
			_pans++;
			transform.position = state.position;
			transform.eulerAngles = state.rotation;
			camera.fieldOfView = state.zoom;
		}
	}
}
