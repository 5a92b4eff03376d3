namespace drataVio.core.actions
{
    /// <summary>
    /// Claims a watched video's duel opponent, found as GetDuelOpponent finds one.
    /// </summary>
    public sealed class ClaimVideoRewardPvpOpponent : AbstractAction<GetDuelOpponent.Result>
    {
        public ClaimVideoRewardPvpOpponent() : base("claimVideoRewardPvpOpponent")
        {
        }
    }
}
