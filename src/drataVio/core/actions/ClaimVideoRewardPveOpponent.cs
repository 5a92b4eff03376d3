namespace drataVio.core.actions
{
    /// <summary>
    /// Claims a watched video's new opponent for that sector.
    /// </summary>
    public sealed class ClaimVideoRewardPveOpponent : AbstractAction<DefaultResult>
    {
        public ClaimVideoRewardPveOpponent(int sectorID) : base("claimVideoRewardPveOpponent")
        {
            AddField("sectorID", sectorID);
        }
    }
}
