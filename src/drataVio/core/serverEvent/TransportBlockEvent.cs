using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player's transport of that ware was blocked.
	/// </summary>
	public sealed class TransportBlockEvent : IServerEvent
	{
		public string wareType;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
