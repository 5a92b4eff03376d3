using drataVio.models.profiles;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A happening ended: its winner and the winner's score.
	/// </summary>
	public sealed class HappeningEndEvent : IServerEvent
	{
		public string type;
		public IUserProfile winner;
		public int winnerScore;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
