using System;

namespace scene
{
	/// <summary>
	/// One state of a view with its camera state; entering shows the view, leaving it for another
	/// view hides it. The enter action, if set, runs once after the next enter.
	/// </summary>
	public abstract class AViewState : IViewState
	{
		protected readonly AView view;
		protected readonly CameraState cameraState;
		private Action _enterAction;

		public IViewState Updated { get; set; }

		protected AViewState(AView view, CameraState cameraState)
		{
			this.view = view;
			this.cameraState = cameraState;
		}

		public IView GetView()
		{
			return view;
		}

		public CameraState GetCameraState()
		{
			return cameraState;
		}

		public ACameraController GetViewCamera()
		{
			return view.GetCamera();
		}

		public IViewState MakeSnapshot()
		{
			return (IViewState) MemberwiseClone();
		}

		public void OnEnter(IViewState origin)
		{
			if (!view.IsActive())
				view.SetActive(true);

			DoEnter(origin);

			var enter = _enterAction;
			_enterAction = null;
			enter?.Invoke();
		}

		public void OnLeave(IViewState target)
		{
			DoLeave(target);

			if (target.GetView() != (IView) view)
				view.SetActive(false);
		}

		public void SetEnterAction(Action enter)
		{
			_enterAction = enter;
		}

		protected abstract void DoEnter(IViewState origin);

		protected abstract void DoLeave(IViewState target);
	}
}
