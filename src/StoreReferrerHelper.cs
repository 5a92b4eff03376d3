using UnityEngine;

/// <summary>
/// Chooses a referrer handler by Application.platform for Android, iOS and WebGL, and any other
/// platform falls through the switch with no effect. The experimental entry differs only on
/// Android, where it passes firstInstall on. Every handler, and
/// CheckForFirstInstallAndHandleReferrer, has an empty body, so none of these calls changes
/// anything.
/// </summary>
public static class StoreReferrerHelper {
	public static void HandleReferrer() {
		switch (Application.platform) {
			case RuntimePlatform.Android:
				HandleAndroidReferrer();
				break;
			case RuntimePlatform.IPhonePlayer:
				HandleIOSReferrer();
				break;
			case RuntimePlatform.WebGLPlayer:
				HandleWebGLReferrer();
				break;
		}
	}

	public static void HandleExperimentalReferrer(bool firstInstall) {
		switch (Application.platform) {
			case RuntimePlatform.Android:
				HandleExperimentalAndroidReferrer(firstInstall);
				break;
			case RuntimePlatform.IPhonePlayer:
				HandleIOSReferrer();
				break;
			case RuntimePlatform.WebGLPlayer:
				HandleWebGLReferrer();
				break;
		}
	}

	public static void CheckForFirstInstallAndHandleReferrer() { }

	private static void HandleIOSReferrer() { }

	private static void HandleWebGLReferrer() { }

	private static void HandleAndroidReferrer() { }

	private static void HandleExperimentalAndroidReferrer(bool firstInstall) { }
}
