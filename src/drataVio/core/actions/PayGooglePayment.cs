using System.Globalization;

namespace drataVio.core.actions
{
    /// <summary>
    /// Sends a Google store receipt with the local price paid; the server credits its coins.
    /// </summary>
    public sealed class PayGooglePayment : AbstractAction<DefaultResult>
    {
        public PayGooglePayment(string json, string signature, decimal price, string iso) : base("payGooglePayment")
        {
            AddField("json", json);
            AddField("signature", signature);
            AddField("price", price.ToString(CultureInfo.InvariantCulture));
            AddField("iso", iso);
        }
    }
}
