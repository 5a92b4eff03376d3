/*
 * Builds the "startTransport" user action for one ware type, tied to the pressed button.
 */
namespace drataVio.core.actions
{
    public sealed class StartTransport : AbstractUserAction<DefaultResult>
    {
        public StartTransport(ActionButton button, string wareType) : base("startTransport", button)
        {
            AddField("wareType", wareType);
        }
    }
}
