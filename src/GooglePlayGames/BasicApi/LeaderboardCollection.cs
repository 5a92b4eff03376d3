/*
 * Leaderboard collection choice, Public or Social, numbered from 1 rather than 0.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }
}
