using System;

namespace GooglePlayGames.BasicApi.Video
{
	/// <summary>
	///  Provides methods for querying the capabilities of video capture including
	///  supported video quality levels, capturing modes and the state of video
	///  capture.
	///
	///  This class also provides methods to launch and manage the video capture overlay UI.
	///
	///  It is possible for the UI to show the user stopped the capture session but
	///  the service did not receive the event. The service will re-sync the
	///  status the next it gets queried.
	///
	///
	///  The video capability of the device is changed if the user:
	///  <ul>
	///    <li>changes GmsCore version
	///    <li>locks/unlocks the device
	///    <li>launches another app that's using video recording
	///  </ul>
	///
	///  Methods in this class may return with <code>RESPONSE_STATUS_TIMEOUT</code> or
	///  <code>RESPONSE_STATUS_INTERNAL_ERROR</code> before the <code>Task</code>
	///  finishes its <code>CompleteListener</code> callback.
	/// </summary>
	public interface IVideoClient
	{
		/// <summary>
		/// Gets the capture capabilities of the device.
		/// <code>VideoCapabilities</code> of the supported video capture modes
		/// and supported <code>VideoQualityLevel<code> settings.
		///
		/// Returns a <code>Task</code> object which can be used to register
		/// callbacks.
		/// </summary>
		void GetCaptureCapabilities(Action<ResponseStatus, VideoCapabilities> callback);

		/// <summary>
		/// Sets the video overlay UI views to a default two-column
		/// layout to include the following controls:
		///   * pause/resume capture
		///   * stop capturing video
		///   * cancel capture
		///   * view captured video
		///   * preview captured video
		/// It is not intended for clients to change this layout.
		///
		/// This method no-ops if
		/// it is not supported on this device as determined by
		/// {@link GetCaptureCapabilities} or if the user is not currently capturing video.
		/// </summary>
		void ShowCaptureOverlay();

		/// <summary>
		/// Returns metadata associated with the video currently recording
		/// or metadata associated with the last video stored on the device.
		///
		/// Returns a <code>Task</code> object which can be used to register
		/// callbacks.
		/// </summary>
		void GetCaptureState(Action<ResponseStatus, VideoCaptureState> callback);

		/// <summary>
		/// Determines if a video capture session can be started given the
		/// current device state.
		/// </summary>
		void IsCaptureAvailable(VideoCaptureMode captureMode,
				Action<ResponseStatus, bool> callback);

		/// <summary>
		/// Indicates whether or not the device supports video capture.
		/// </summary>
		bool IsCaptureSupported();

		/// <summary>
		/// Registers a listener to receive updates about the state of video
		/// capture.
		/// </summary>
		/// <param name="listener">is the callback interface to receive the
		/// <code>VideoCaptureOverlayState</code> updates.</param>
		void RegisterCaptureOverlayStateChangedListener(CaptureOverlayStateListener listener);

		/// <summary>
		/// Unregisters all registered listeners
		/// </summary>
		void UnregisterCaptureOverlayStateChangedListener();
	}
}
