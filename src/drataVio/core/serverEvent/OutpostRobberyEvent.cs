using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A robbery on the player's outpost of that ware started.
	/// </summary>
	public sealed class OutpostRobberyEvent : IServerEvent
	{
		public string wareType;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
