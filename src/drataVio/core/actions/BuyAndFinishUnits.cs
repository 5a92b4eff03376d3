using drataVio.models;

namespace drataVio.core.actions
{
    /// <summary>
    /// Pays coins to recruit and finish the given number of units of a class at once.
    /// </summary>
    public sealed class BuyAndFinishUnits : AbstractUserAction<DefaultResult>
    {
        public BuyAndFinishUnits(ActionButton button, UnitClass unitClass, int amount, int coins) : base("buyAndFinishUnits", button)
        {
            AddField("clazz", unitClass.clazz);
            AddField("amount", amount);
            AddField("coins", coins);
        }
    }
}
