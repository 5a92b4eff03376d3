using System;
using drataVio.core.actions;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// A battle of the player's has ended; the running playback listens to get the final result.
	/// </summary>
	public sealed class BattleReportEvent : IServerEvent
	{
		public static event Action<BattleReportEvent> On;

		public GetBattleInfo.Result battle;

		public void Fire()
		{
			On?.Invoke(this);
		}
	}
}
