using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player found Christmas stars.
	/// </summary>
	public sealed class XmasTokenEvent : IServerEvent
	{
		public int xmasStars;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
