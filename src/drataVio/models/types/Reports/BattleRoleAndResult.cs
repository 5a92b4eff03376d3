/*
 * The alias members share values: ATTACKER equals attacker, DEFENDER equals defender (1), WON
 * equals win, and LOST equals lose.
 */
namespace drataVio.models.types.Reports
{
	public enum BattleRole
	{
		attacker,
		defender
		, ATTACKER = attacker, DEFENDER
	}

	public enum BattleResult
	{
		active,
		lose,
		win
		, WON = win, LOST = lose
	}
}
