/*
 * Event visibility values numbered from 1, so a zeroed value matches neither member.
 */
namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }
}
