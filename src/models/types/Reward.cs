namespace models.types
{
	/// <summary>
	/// Something given to the player, e.g. clazz "resource", type "money", amount 50.
	/// </summary>
	public sealed class Reward
	{
		public string clazz;
		public string type;
		public int amount;
	}
}
