using drataVio.models.types;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player reached a new stage of an achievement.
	/// </summary>
	public sealed class AchievementEvent : IServerEvent
	{
		public Achievement achievement;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
