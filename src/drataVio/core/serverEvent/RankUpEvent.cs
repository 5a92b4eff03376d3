using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player's rank went up.
	/// </summary>
	public sealed class RankUpEvent : IServerEvent
	{
		public int newRank;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
