using drataVio.models.types.SpecialEventReward;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player claimed an Easter reward; its texts use the "easterEvent" keys.
	/// </summary>
	public sealed class EasterRewardEvent : IServerEvent
	{
		public EventReward reward;

		public void Fire()
		{
			reward.eventType = "easterEvent";
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
