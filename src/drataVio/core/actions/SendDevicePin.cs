namespace drataVio.core.actions
{
    /// <summary>
    /// Has the server mail a PIN to the account of that name or e-mail; entering it moves this
    /// device to the account (AddDeviceWithPin).
    /// </summary>
    public sealed class SendDevicePin : AbstractUserAction<DefaultResult>
    {
        public SendDevicePin(ActionButton button, string usernameOrEmail) : base("sendDevicePin", button)
        {
            AddField("usernameOrEmail", usernameOrEmail);
        }
    }
}
