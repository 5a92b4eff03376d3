namespace drataVio.models {
    /// <summary>
    /// The shop's products for this player and whether the player has ever paid.
    /// </summary>
    public sealed class Payment : ChangeEventSource<Payment> {

        public override Models.Types type => Models.Types.payment;

        public bool aPayer;
        public payment.PaymentProductModel[] products = new payment.PaymentProductModel[0];
    }
}
