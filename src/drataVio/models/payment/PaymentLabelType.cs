/*
 * Payment label kinds, with None as the zero default.
 */
namespace drataVio.models.payment
{
	public enum PaymentLabelType {
		None,
		Best,
		Hot,
		Famous,
		Collection,
		Expire
	}
}
