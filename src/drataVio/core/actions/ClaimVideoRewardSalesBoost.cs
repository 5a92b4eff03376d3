namespace drataVio.core.actions
{
    /// <summary>
    /// Claims a watched video's sales boost.
    /// </summary>
    public sealed class ClaimVideoRewardSalesBoost : AbstractAction<DefaultResult>
    {
        public ClaimVideoRewardSalesBoost() : base("claimVideoRewardSalesBoost")
        {
        }
    }
}
