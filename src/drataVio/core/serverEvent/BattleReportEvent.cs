using System;
using drataVio.core.actions;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A battle of the player's has ended; the running playback listens to get the final result, and
	/// its report popup is queued unless the player watched the battle to its report.
	/// </summary>
	public sealed class BattleReportEvent : IServerEvent
	{
		public static event Action<BattleReportEvent> On;

		public GetBattleInfo.Result battle;

		public void Fire()
		{
			On?.Invoke(this);
			App.instance.feedback.AddEvent(this, battle.battleID);
			Feedback.Show();
		}
	}
}
