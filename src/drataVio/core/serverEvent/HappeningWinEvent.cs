using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A happening ended with the player among its best: type, place, coins won and score.
	/// </summary>
	public sealed class HappeningWinEvent : IServerEvent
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
