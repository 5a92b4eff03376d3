/*
 * Where a leaderboard listing starts, either at the top scores or centered on the player, numbered
 * from 1.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }
}
