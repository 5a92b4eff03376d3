namespace prefabs.rankings
{
	/// <summary>
	/// A ranking the server keeps: its type as sent and whether it ranks groups.
	/// </summary>
	public sealed class Ranking
	{
		public static readonly Ranking Happening = new Ranking("happening", false);
		public static readonly Ranking GroupHappening = new Ranking("groupHappening", true);

		public readonly string typeString;
		public readonly bool isGroup;

		private Ranking(string typeString, bool isGroup)
		{
			this.typeString = typeString;
			this.isGroup = isGroup;
		}
	}
}
