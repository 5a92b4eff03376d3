namespace drataVio.core.actions
{
    /// <summary>
    /// Claims a watched video's finishing of the transport of that ware type.
    /// </summary>
    public sealed class ClaimVideoRewardFinishTransport : AbstractAction<DefaultResult>
    {
        public ClaimVideoRewardFinishTransport(string wareType) : base("claimVideoRewardFinishTransport")
        {
            AddField("wareType", wareType);
        }
    }
}
