namespace drataVio.models.payment
{
	/// <summary>
	/// A server product joined with its store's price; the store decides whether it can be bought.
	/// </summary>
	public abstract class ASealPaymentProductModel
	{
		public readonly PaymentProductModel product;

		protected ASealPaymentProductModel(PaymentProductModel product)
		{
			this.product = product;
		}

		public abstract string GetLocalizedPriceString();

		protected abstract double GetLocalizedPrice();

		public abstract bool IsPurchasable();
	}
}
