namespace drataVio.models {
    /// <summary>
    /// The shop's products for this player and whether the player has ever paid.
    /// </summary>
    public sealed class Payment : ChangeEventSource<Payment> {

        public sealed class Product {
            public string productID;
            public int coin;
        }

        public override Models.Types type => Models.Types.payment;

        public bool aPayer;
        public Product[] products = new Product[0];
    }
}
