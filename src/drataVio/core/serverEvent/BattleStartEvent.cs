using drataVio.core.actions;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// Another player attacks the player's town: the under-attack popup opens the battle.
	/// </summary>
	public sealed class BattleStartEvent : IServerEvent
	{
		public GetBattleInfo.Result battleStart;

		public void Fire()
		{
			App.instance.feedback.AddEvent(this);
			Feedback.Show();
		}
	}
}
