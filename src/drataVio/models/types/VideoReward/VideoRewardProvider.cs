/*
 * Video reward ad providers: Unity Ads at 0 and Google AdMob at 1.
 */
namespace drataVio.models.types.VideoReward
{
	public enum VideoRewardProvider
	{
		unityAds,
		googleAdmob
	}
}
