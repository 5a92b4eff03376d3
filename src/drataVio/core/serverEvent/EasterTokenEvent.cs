using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player found Easter eggs.
	/// </summary>
	public sealed class EasterTokenEvent : IServerEvent
	{
		public int easterEggs;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
