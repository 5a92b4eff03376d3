namespace GooglePlayGames.BasicApi.Video
{
	/// <summary>
	/// Callback interface for <code>VideoCaptureOverlayState</code>.  Register this listener
	/// with <code>RegisterCaptureOverlayStateChangedListener</code> method to receive state
	/// changes of the video capture UI.
	/// </summary>
	public interface CaptureOverlayStateListener
	{
			/// <summary>
			/// Called when there is a change of the video capture UI <code>VideoCaptureOverlayState</code>.
			/// </summary>
			/// <param name="overlayState"> is one of the
			/// <code>VideoCaptureOverlayState</code> constants.
			/// </param>
			 void OnCaptureOverlayStateChanged(VideoCaptureOverlayState overlayState);
	}

}
