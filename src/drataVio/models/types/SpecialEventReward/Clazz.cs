/*
 * Special event reward kinds: avatar, booster, coins, decoration or duration.
 */
namespace drataVio.models.types.SpecialEventReward
{
	public enum Clazz
	{
		avatar,
		booster,
		coins,
		decoration,
		duration
	}
}
