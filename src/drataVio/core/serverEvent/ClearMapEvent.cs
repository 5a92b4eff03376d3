using models.types;
using prefabs;

namespace drataVio.core.serverEvent
{
	/// <summary>
	/// The player freed every sector of their region: the region's figures and the rewards.
	/// </summary>
	public sealed class ClearMapEvent : IServerEvent
	{
		public sealed class TownMapStats
		{
			public int iteration;
			/// <summary>
			/// Seconds the liberation took.
			/// </summary>
			public int duration;
			public int ops;
			public int killed;
			public int lost;
			public Reward[] rewards;
		}

		public TownMapStats townMapStats;

		public void Fire()
		{
			App.instance.feedback.AddWindow<SectorLiberation>(p => p.OnClearMapEvent(this));
			Feedback.Show();
		}
	}
}
