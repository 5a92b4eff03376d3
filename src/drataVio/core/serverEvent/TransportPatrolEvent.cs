using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A patrol stopped the player's transport and took an amount of its ware.
	/// </summary>
	public sealed class TransportPatrolEvent : IServerEvent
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
