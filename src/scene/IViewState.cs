/*
 * View state contract that links a view with its camera state and camera, and adds an Updated
 * link, snapshots, enter and leave hooks, and a settable enter action.
 */
using System;

namespace scene
{
	public interface IViewState
	{
		IView GetView();

		CameraState GetCameraState();

		ACameraController GetViewCamera();

		IViewState Updated { get; set; }

		IViewState MakeSnapshot();

		void OnEnter(IViewState origin);

		void OnLeave(IViewState target);

		void SetEnterAction(Action enter);
	}
}
