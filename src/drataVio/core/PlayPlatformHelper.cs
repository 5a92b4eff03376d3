using UnityEngine;

namespace drataVio.core
{
	/// <summary>
	/// The device's play platform (achievements UI); a device without one logs the call.
	/// </summary>
	public static class PlayPlatformHelper
	{
		public interface IPlayPlatform
		{
			void ShowAchievements();
		}

		private sealed class NoPlatform : IPlayPlatform
		{
			public void ShowAchievements()
			{
				Debug.Log("no play platform on this device");
			}
		}

		public static readonly IPlayPlatform PlayPlatform = new NoPlatform();
	}
}
