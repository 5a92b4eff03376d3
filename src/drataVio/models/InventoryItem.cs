namespace drataVio.models {
    /// <summary>
    /// One item of the player's inventory with the charges left; "units" refills the troops.
    /// </summary>
    public sealed class InventoryItem {
        public int itemID;
        public string type;
        public int charges;

        public string GetCaption()
            => Models.i18n.Get( "inventory_" + type + "_title" );

        public string GetDescription()
            => Models.i18n.Get( "inventory_" + type + "_description" );
    }
}
