using System.Globalization;

namespace drataVio.core.actions
{
    /// <summary>
    /// Sends a Apple store receipt with the local price paid; the server credits its coins.
    /// </summary>
    public sealed class PayApplePayment : AbstractAction<DefaultResult>
    {
        public PayApplePayment(string payload, decimal price, string iso) : base("payApplePayment")
        {
            AddField("payload", payload);
            AddField("price", price.ToString(CultureInfo.InvariantCulture));
            AddField("iso", iso);
        }
    }
}
