using drataVio.models;

namespace prefabs
{
	/// <summary>
	/// The group happening before it starts, shown as the solo one.
	/// </summary>
	public class GroupHappeningWarmupPage : HappeningWarmupPage
	{
		protected override All.Happening GetHappening()
		{
			return Models.all.groupHappening;
		}
	}
}
