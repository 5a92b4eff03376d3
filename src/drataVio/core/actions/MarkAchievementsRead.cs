namespace drataVio.core.actions
{
    /// <summary>
    /// The player has seen the achievements: the unread count goes back to 0.
    /// </summary>
    public sealed class MarkAchievementsRead : AbstractAction<DefaultResult>
    {
        public MarkAchievementsRead() : base("markAchievementsRead")
        {
        }
    }
}
