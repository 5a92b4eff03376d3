using drataVio.models.types;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player reached an achievement's next stage; its popup is queued.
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
