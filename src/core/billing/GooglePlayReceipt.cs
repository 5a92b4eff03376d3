namespace core.billing
{
	/// <summary>
	/// Google Play's part of a store receipt: the signed purchase data and its signature.
	/// </summary>
	public class GooglePlayReceipt
	{
		public string json;
		public string signature;
	}
}
