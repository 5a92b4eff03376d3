/// <summary>
/// Compile-time string identifiers for achievements and leaderboards, gathered in one static class
/// so callers use member names instead of repeating literals. Because the members are const, each
/// value is inlined into every calling assembly at compile time, so a changed value takes effect
/// only after those callers are rebuilt.
/// </summary>
public static class GooglePlayGamesConstants
{
	public const string achievement_at_eye_level = "ACHIEVEMENT_AT_EYE_LEVEL_ID";

	public const string achievement_the_dragon_boat = "ACHIEVEMENT_THE_DRAGON_BOAT_ID";

	/// <summary>
	/// Leaderboard identifiers are interleaved with achievement ones, and only the leaderboard_ or
	/// achievement_ prefix on the member name tells them apart.
	/// </summary>
	public const string leaderboard_clan = "LEADERBOARD_CLAN_ID";

	public const string achievement_looted_iron = "ACHIEVEMENT_LOOTED_IRON_ID";

	public const string achievement_plague_of_the_world = "ACHIEVEMENT_PLAGUE_OF_THE_WORLD_ID";

	public const string achievement_my_clan = "ACHIEVEMENT_MY_CLAN_ID";

	public const string achievement_hero_of_the_battle = "ACHIEVEMENT_HERO_OF_THE_BATTLE_ID";

	public const string leaderboard_battle_for_wessex = "LEADERBOARD_BATTLE_FOR_WESSEX_ID";

	public const string achievement_looted_silver = "ACHIEVEMENT_LOOTED_SILVER_ID";

	public const string achievement_lunchtime = "ACHIEVEMENT_LUNCHTIME_ID";

	public const string leaderboard_settlement = "LEADERBOARD_SETTLEMENT_ID";

	public const string achievement_rip = "ACHIEVEMENT_RIP_ID";

	public const string achievement_robbery_silver_coins = "ACHIEVEMENT_ROBBERY_SILVER_COINS_ID";

	public const string achievement_looted_cloth = "ACHIEVEMENT_LOOTED_CLOTH_ID";

	public const string achievement_battle_for_wessex_level = "ACHIEVEMENT_BATTLE_FOR_WESSEX_LEVEL_ID";

	public const string achievement_the_training_ground = "ACHIEVEMENT_THE_TRAINING_GROUND_ID";

	public const string achievement_looted_amber = "ACHIEVEMENT_LOOTED_AMBER_ID";

	public const string achievement_last_man_standing = "ACHIEVEMENT_LAST_MAN_STANDING_ID";

	public const string achievement_the_main_house = "ACHIEVEMENT_THE_MAIN_HOUSE_ID";

	public const string achievement_respect = "ACHIEVEMENT_RESPECT_ID";

	public const string achievement_my_heroes = "ACHIEVEMENT_MY_HEROES_ID";

	public const string achievement_builder = "ACHIEVEMENT_BUILDER_ID";

	public const string achievement_loyalty = "ACHIEVEMENT_LOYALTY_ID";

	public const string achievement_at_the_gods_table = "ACHIEVEMENT_AT_THE_GODS_TABLE_ID";

	public const string achievement_battle_for_wessex_rank = "ACHIEVEMENT_BATTLE_FOR_WESSEX_RANK_ID";

	public const string achievement_bigger_better_stronger = "ACHIEVEMENT_BIGGER_BETTER_STRONGER_ID";

	public const string leaderboard_battles = "LEADERBOARD_BATTLES_ID";

}
