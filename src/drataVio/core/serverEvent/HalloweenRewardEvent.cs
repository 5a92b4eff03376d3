using drataVio.models.types.SpecialEventReward;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player claimed a Halloween reward; its texts use the "halloweenEvent" keys.
	/// </summary>
	public sealed class HalloweenRewardEvent : IServerEvent
	{
		public EventReward reward;

		public void Fire()
		{
			reward.eventType = "halloweenEvent";
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
