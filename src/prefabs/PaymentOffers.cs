using drataVio.models;

namespace prefabs
{
	/// <summary>
	/// Offers of the shop: when the player's products include an offer, its popup is queued.
	/// </summary>
	public static class PaymentOffers
	{
		public static void HandleOfferPopup()
		{
			foreach (var product in Models.payment.products)
			{
				if (product.offerID > 0)
				{
					Feedback.AddPaymentOffer();
					return;
				}
			}
		}
	}
}
