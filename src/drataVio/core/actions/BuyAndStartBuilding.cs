using drataVio.models;

namespace drataVio.core.actions
{
    /// <summary>
    /// Buys the missing money and the extra job with coins and starts the building's upgrade; the
    /// coins sent are the price the player agreed to.
    /// </summary>
    public sealed class BuyAndStartBuilding : AbstractUserAction<DefaultResult>
    {
        public BuyAndStartBuilding(ActionButton button, Town.Building building, int coins) : base("buyAndStartBuilding", button)
        {
            AddField("type", building.type);
            AddField("coins", coins);
        }
    }
}
