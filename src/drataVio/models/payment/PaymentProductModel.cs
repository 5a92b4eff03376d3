namespace drataVio.models.payment
{
	/// <summary>
	/// A product the server sells this player: the store's product id, the offer it belongs to and
	/// the coins it brings.
	/// </summary>
	public class PaymentProductModel
	{
		public string productID;
		public int offerID;
		public int coin;
	}
}
