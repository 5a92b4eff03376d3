namespace GooglePlayGames.BasicApi.Nearby {
	/// <summary>
	/// Status returned when INearbyConnectionClient is initialized.
	/// </summary>
	public enum InitializationStatus {
		/// <summary>
		/// The client is successfully initialized (or was already initialized).
		/// This is equivalent to <a
		/// href="http://developer.android.com/reference/com/google/android/gms/common/ConnectionResult.html#SUCCESS">SUCCESS</a>
		/// in the Android API.
		/// </summary>
		Success = 0,
		/// <summary>
		/// The device’s current Google Play services version
		/// is not compatible with the versions used during development. Direct the user
		/// to their app store to get a compatible version of Google Play services.
		/// This is equivalent to <a
		/// href="http://developer.android.com/reference/com/google/android/gms/common/ConnectionResult.html#SERVICE_VERSION_UPDATE_REQUIRED">SERVICE_VERSION_UPDATE_REQUIRED</a>
		/// in the Android API.
		/// </summary>
		VersionUpdateRequired = 1,
		/// <summary>
		/// The initialization failed due to an internal error.
		/// This is equivalent to <a
		/// href="http://developer.android.com/reference/com/google/android/gms/common/ConnectionResult.html#INTERNAL_ERROR">INTERNAL_ERROR</a>
		/// in the Android API.
		/// </summary>
		InternalError = 2 /** An internal error occurred */
	}
}
