namespace drataVio.core.actions
{
    /// <summary>
    /// Claims a reward of the Xmas event once enough tokens are collected; the key names it.
    /// </summary>
    public sealed class ClaimXmasReward : AbstractUserAction<DefaultResult>
    {
        public ClaimXmasReward(ActionButton button, string reward) : base("claimXmasReward", button)
        {
            AddField("reward", reward);
        }
    }
}
