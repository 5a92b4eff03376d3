using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A raid stopped the player's transport and took an amount of its ware.
	/// </summary>
	public sealed class TransportRazziaEvent : IServerEvent
	{
		public string wareType;
		public int amount;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
