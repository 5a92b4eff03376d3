namespace drataVio.core.actions
{
    /// <summary>
    /// Claims a watched video's rank boost.
    /// </summary>
    public sealed class ClaimVideoRewardRankBoost : AbstractAction<DefaultResult>
    {
        public ClaimVideoRewardRankBoost() : base("claimVideoRewardRankBoost")
        {
        }
    }
}
