namespace drataVio.core.actions
{
    /// <summary>
    /// Claims a watched video's doubling of that battle's loot.
    /// </summary>
    public sealed class ClaimVideoRewardDoubleLoot : AbstractAction<ClaimVideoRewardDoubleLoot.Result>
    {
        /// <summary>
        /// The battle's loot is doubled on the server; the changed models carry it.
        /// </summary>
        public sealed class Result : AResult
        {
        }

        public ClaimVideoRewardDoubleLoot(int battleID) : base("claimVideoRewardDoubleLoot")
        {
            AddField("battleID", battleID);
        }
    }
}
