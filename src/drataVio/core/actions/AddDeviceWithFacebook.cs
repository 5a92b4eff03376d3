namespace drataVio.core.actions
{
    /// <summary>
    /// Moves this device to the player of that Facebook login; the answer brings its models.
    /// </summary>
    public sealed class AddDeviceWithFacebook : AbstractAction<DefaultResult>
    {
        public AddDeviceWithFacebook(string accessToken) : base("addDeviceWithFacebook")
        {
            AddField("accessToken", accessToken);
        }
    }
}
