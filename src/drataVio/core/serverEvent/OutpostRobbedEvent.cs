using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player's outpost was robbed of an amount of its ware.
	/// </summary>
	public sealed class OutpostRobbedEvent : IServerEvent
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
