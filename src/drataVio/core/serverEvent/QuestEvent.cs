using drataVio.models;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player got a new quest.
	/// </summary>
	public sealed class QuestEvent : IServerEvent
	{
		public User.UserQuest quest;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
