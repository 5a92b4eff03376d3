using System.Linq;

namespace drataVio.models {
    /// <summary>
    /// The player's inventory items.
    /// </summary>
    public sealed class Inventory {
        public InventoryItem[] items = new InventoryItem[0];

        /// <summary>
        /// The troop refill item with charges left, null if none.
        /// </summary>
        public InventoryItem GetUnitsItem()
            => items.FirstOrDefault( i => i.type == "units" && i.charges > 0 );
    }
}
