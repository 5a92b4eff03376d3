using System.Globalization;

namespace drataVio.core.actions
{
    /// <summary>
    /// Sends a Amazon store receipt with the local price paid; the server credits its coins.
    /// </summary>
    public sealed class PayAmazonPayment : AbstractAction<DefaultResult>
    {
        public PayAmazonPayment(string userId, string receiptId, decimal price, string iso) : base("payAmazonPayment")
        {
            AddField("userId", userId);
            AddField("receiptId", receiptId);
            AddField("price", price.ToString(CultureInfo.InvariantCulture));
            AddField("iso", iso);
        }
    }
}
