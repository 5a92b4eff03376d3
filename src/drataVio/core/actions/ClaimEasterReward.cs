namespace drataVio.core.actions
{
    /// <summary>
    /// Claims a reward of the Easter event once enough tokens are collected; the key names it.
    /// </summary>
    public sealed class ClaimEasterReward : AbstractUserAction<DefaultResult>
    {
        public ClaimEasterReward(ActionButton button, string reward) : base("claimEasterReward", button)
        {
            AddField("reward", reward);
        }
    }
}
