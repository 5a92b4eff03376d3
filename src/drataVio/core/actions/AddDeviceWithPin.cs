namespace drataVio.core.actions
{
    /// <summary>
    /// Moves this device to the account whose mailed PIN it is; the answer brings that account's
    /// models.
    /// </summary>
    public sealed class AddDeviceWithPin : AbstractUserAction<DefaultResult>
    {
        public AddDeviceWithPin(ActionButton button, string pin) : base("addDeviceWithPin", button)
        {
            AddField("pin", pin);
        }
    }
}
