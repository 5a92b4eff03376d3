using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player's clan made the hall of fame: place, coins and the text key of the message.
	/// </summary>
	public sealed class GroupHofEvent : IServerEvent
	{
		public int place;
		public int coins;
		public string messageID;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
