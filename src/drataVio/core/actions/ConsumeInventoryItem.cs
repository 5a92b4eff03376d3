using drataVio.models;
using models.types;

namespace drataVio.core.actions
{
    /// <summary>
    /// Uses one charge of an inventory item; the result says what it gave.
    /// </summary>
    public sealed class ConsumeInventoryItem : AbstractUserAction<ConsumeInventoryItem.Result>
    {
        public sealed class Result : AResult
        {
            /// <summary>
            /// Charges the use took from the item; 0 when it had no effect.
            /// </summary>
            public int deltaCharges;
            public Reward[] received;
            public InventoryItem item;
        }

        public ConsumeInventoryItem(ActionButton button, InventoryItem item, string param) : base("consumeInventoryItem", button)
        {
            AddField("itemID", item.itemID);
            AddField("param", param);
        }
    }
}
