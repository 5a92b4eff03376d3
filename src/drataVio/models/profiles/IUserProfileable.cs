/*
 * Extends a user profile with settable detail data: latest achievements, friend status, iteration,
 * an int array of town decorations, and a string-to-int map of built buildings.
 */
namespace drataVio.models.profiles
{
	public interface IUserProfileable : IUserProfile, IProfile
	{
		types.Achievement[] latestAchievements
		{
			get;
			set;
		}

		types.UserProfile.FriendStatus friendStatus
		{
			get;
			set;
		}

		int iteration
		{
			get;
			set;
		}

		int[] townDecorations
		{
			get;
			set;
		}

		System.Collections.Generic.Dictionary<string, int> builtBuildings
		{
			get;
			set;
		}
	}
}
