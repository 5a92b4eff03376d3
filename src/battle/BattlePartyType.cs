/*
 * Two battle sides, OWN and OPPONENT; OWN is 0 and is therefore the default.
 */
namespace battle
{
	public enum BattlePartyType
	{
		OWN,
		OPPONENT
	}
}
