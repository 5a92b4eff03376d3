using drataVio.models;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player got a new daily quest, which ends at its dtEnd.
	/// </summary>
	public sealed class QuestDailyEvent : IServerEvent
	{
		public User.UserQuest quest;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
