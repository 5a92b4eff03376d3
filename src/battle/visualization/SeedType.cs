/*
 * Seed kinds: Default is 0, Fallback is 1, and Own and Opponent carry fixed explicit values.
 */
namespace battle.visualization {
	public enum SeedType {
		Default,
		Fallback,
		Own = 123456789,
		Opponent = 234567891,
	}
}
