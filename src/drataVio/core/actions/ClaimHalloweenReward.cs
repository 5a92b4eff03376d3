namespace drataVio.core.actions
{
    /// <summary>
    /// Claims a reward of the Halloween event once enough tokens are collected; the key names it.
    /// </summary>
    public sealed class ClaimHalloweenReward : AbstractUserAction<DefaultResult>
    {
        public ClaimHalloweenReward(ActionButton button, string reward) : base("claimHalloweenReward", button)
        {
            AddField("reward", reward);
        }
    }
}
