/*
 * Builds the "setDevicePush" action, sending providerName and registrationId as two fields and
 * expecting a DefaultResult.
 */
namespace drataVio.core.actions
{
    public sealed class SetDevicePush : AbstractAction<DefaultResult>
    {
        public SetDevicePush(string providerName, string registrationId) : base("setDevicePush")
        {
            AddField("providerName", providerName);
            AddField("registrationId", registrationId);
        }
    }
}
