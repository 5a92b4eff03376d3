using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player may train a new unit type now.
	/// </summary>
	public sealed class UnlockUnitEvent : IServerEvent
	{
		public string unitType;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
