using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player got an outpost of that ware.
	/// </summary>
	public sealed class OutpostAssignedEvent : IServerEvent
	{
		public string wareType;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
