namespace core.billing
{
	/// <summary>
	/// Amazon's part of a store receipt: the store user and the receipt id.
	/// </summary>
	public class AmazonReceipt
	{
		public string userId;
		public string receiptId;
	}
}
