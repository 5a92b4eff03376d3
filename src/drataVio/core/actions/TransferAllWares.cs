/*
 * Builds the "transferAllWares" action, which sends no fields.
 */
namespace drataVio.core.actions
{
    public sealed class TransferAllWares : AbstractAction<DefaultResult>
    {
        public TransferAllWares() : base("transferAllWares")
        {
        }
    }
}
