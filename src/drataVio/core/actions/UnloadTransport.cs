/*
 * Builds the "unloadTransport" action, which sends the ware type as its only field.
 */
namespace drataVio.core.actions
{
    public sealed class UnloadTransport : AbstractAction<DefaultResult>
    {
        public UnloadTransport(string wareType) : base("unloadTransport")
        {
            AddField("wareType", wareType);
        }
    }
}
