using drataVio.models.types.SpecialEventReward;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player claimed a Christmas reward; its texts use the "xmasEvent" keys.
	/// </summary>
	public sealed class XmasRewardEvent : IServerEvent
	{
		public EventReward reward;

		public void Fire()
		{
			reward.eventType = "xmasEvent";
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
