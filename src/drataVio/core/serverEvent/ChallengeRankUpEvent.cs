using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player's challenge rank went up.
	/// </summary>
	public sealed class ChallengeRankUpEvent : IServerEvent
	{
		public int newRank;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
