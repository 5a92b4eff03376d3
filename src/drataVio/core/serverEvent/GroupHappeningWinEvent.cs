using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A clan happening ended with the player's clan among its best: type, place, coins won and score.
	/// </summary>
	public sealed class GroupHappeningWinEvent : IServerEvent
	{
		public string type;
		public int pos;
		public int coins;
		public int score;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
