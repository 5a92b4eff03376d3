using UnityEngine;

namespace drataVio.core
{
	/// <summary>
	/// The device's play platform (achievements UI), through Unity's Social API.
	/// </summary>
	public static class PlayPlatformHelper
	{
		public interface IPlayPlatform
		{
			void ShowAchievements();
		}

		private sealed class SocialPlatform : IPlayPlatform
		{
			public void ShowAchievements()
			{
				Social.ShowAchievementsUI();
			}
		}

		public static readonly IPlayPlatform PlayPlatform = new SocialPlatform();
	}
}
