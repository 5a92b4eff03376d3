using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player gathered Halloween tokens.
	/// </summary>
	public sealed class HalloweenTokenEvent : IServerEvent
	{
		public int halloweenSpider;
		public int halloweenBat;
		public int halloweenPumpkin;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
