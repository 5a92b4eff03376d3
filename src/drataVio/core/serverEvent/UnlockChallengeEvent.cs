using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The challenge is open to the player now.
	/// </summary>
	public sealed class UnlockChallengeEvent : IServerEvent
	{
		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
