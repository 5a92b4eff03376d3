namespace drataVio.core.actions
{
    /// <summary>
    /// Buys charges of a booster for coins (its price times the number).
    /// </summary>
    public sealed class BuyBooster : AbstractUserAction<DefaultResult>
    {
        public BuyBooster(ActionButton button, string type, int num) : base("buyBooster", button)
        {
            AddField("type", type);
            AddField("num", num);
        }
    }
}
