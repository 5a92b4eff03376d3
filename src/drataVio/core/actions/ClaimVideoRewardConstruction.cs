namespace drataVio.core.actions
{
    /// <summary>
    /// Claims a watched video's shortening of the construction with that id.
    /// </summary>
    public sealed class ClaimVideoRewardConstruction : AbstractAction<DefaultResult>
    {
        public ClaimVideoRewardConstruction(int nextID) : base("claimVideoRewardConstruction")
        {
            AddField("nextID", nextID);
        }
    }
}
