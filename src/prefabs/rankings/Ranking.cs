using System.Linq;

namespace prefabs.rankings
{
	/// <summary>
	/// A ranking the server keeps: its type as sent and whether it ranks groups.
	/// </summary>
	public sealed class Ranking
	{
		public static readonly Ranking Happening = new Ranking("happening", false);
		public static readonly Ranking GroupHappening = new Ranking("groupHappening", true);
		/// <summary>
		/// The halls of fame, ranked by month, and the battle ranking of all time.
		/// </summary>
		public static readonly Ranking Hof = new Ranking("hof", false);
		public static readonly Ranking GroupHof = new Ranking("groupHof", true);
		public static readonly Ranking Battle = new Ranking("battle", false);

		private static readonly Ranking[] All = { Happening, GroupHappening, Hof, GroupHof, Battle };

		public readonly string typeString;
		public readonly bool isGroup;

		private Ranking(string typeString, bool isGroup)
		{
			this.typeString = typeString;
			this.isGroup = isGroup;
		}

		public static Ranking Of(string typeString)
		{
			return All.First(r => r.typeString == typeString);
		}
	}
}
