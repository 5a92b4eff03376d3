/*
 * Payment controller contract: an initialization check, purchasing a product model, and listing
 * ASealPaymentProductModel products.
 */
using System.Collections.Generic;
using drataVio.models.payment;

namespace merc.core.payment
{
	public interface IPaymentController {
		bool IsInitialized();

		void PurchaseProduct(PaymentProductModel product);

		List<ASealPaymentProductModel> GetProducts();
	}
}
