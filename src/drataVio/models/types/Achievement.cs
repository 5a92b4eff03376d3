namespace drataVio.models.types
{
	/// <summary>
	/// A stage reached in an achievement of the constants.
	/// </summary>
	public sealed class Achievement
	{
		public int acvID;
		public int stage;

		public Constants.Achievement GetCon()
		{
			return Models.con.achievements[acvID];
		}
	}
}
