/*
 * Leaderboard score windows (daily, weekly or all time) numbered 1 to 3, so 0 names no member.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }
}
