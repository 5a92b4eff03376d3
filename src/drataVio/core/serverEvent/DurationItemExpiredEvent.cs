using System;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A time-limited shop item of the player's ran out.
	/// </summary>
	public sealed class DurationItemExpiredEvent : IServerEvent
	{
		public string type;
		public DateTime dtEnd;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
