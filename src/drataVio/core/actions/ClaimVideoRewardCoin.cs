namespace drataVio.core.actions
{
    /// <summary>
    /// Claims the coins of a watched video.
    /// </summary>
    public sealed class ClaimVideoRewardCoin : AbstractAction<DefaultResult>
    {
        public ClaimVideoRewardCoin() : base("claimVideoRewardCoin")
        {
        }
    }
}
